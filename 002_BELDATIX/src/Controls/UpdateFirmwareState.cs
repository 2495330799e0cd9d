/*
 * Enumerates firmware-update UI states; Unkown is the first member, so it is the default value.
 */
namespace BELDATIX.Controls;

public enum UpdateFirmwareState
{
    Unkown,
    FirmwareAvailable,
    PlugInDongle,
    PlugInWirelessProduct,
    RequiresElevation,
    UpdatingDongle,
    UpdatingWirelessProduct,
    UpdatingWiredProduct,
    UpdateComplete,
    UpdateFailed,
}
