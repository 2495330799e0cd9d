using BELDATIX.Devices;

namespace BELDATIX.Messages;

/// <summary>
/// Message for updating the navigation shell layout for the specified device.
/// </summary>
public class UpdateNavigationShellLayoutMessage
{
    /// <summary>
    /// Required, so the layout update always names a device.
    /// </summary>
    public required Device Device { get; set; }
}
