using BELDATIX.Common.Device;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Messages;

/// <summary>
/// Message for navigating the virtual product's shell header based on the specified <see cref="DeviceInfo"/>.
/// </summary>
public class NavigationShellVirtualProductMessage
{
    /// <summary>
    /// Required, so a sender must always supply device information.
    /// </summary>
    public required DeviceInformation DeviceInfo;
}
