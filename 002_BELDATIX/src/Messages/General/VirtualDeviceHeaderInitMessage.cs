using BELDATIX.Common.Device;
using BELDATIX.Devices;

namespace BELDATIX.Messages.General;

/// <summary>
/// Message which initialize virtual product header to default state.
/// </summary>
internal class VirtualDeviceHeaderInitMessage
{
    /// <summary>
    /// Required, so the header is always reset for a named device.
    /// </summary>
    public required Device Device;
}
