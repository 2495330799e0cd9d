/*
 * Internal firmware-update status enum; None, the first member, is the default value.
 */
namespace BELDATIX.Models.General;

internal enum FirmwareStatus
{
    None,
    UpdateAvailable,
    Updating,
    Updated,
    UpdateFailed,
}
