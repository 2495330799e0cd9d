/*
 * Declares four battery states. Unknown comes first, so it is the default value.
 */
namespace BELDATIX.Controls.Status;

public enum BatteryStatusType
{
    Unknown,
    NotCharging,
    Charging,
    Disconnected
}
