using CommunityToolkit.Mvvm.Messaging.Messages;
using BELDATIX.Devices;

namespace BELDATIX.Messages;

/// <summary>
/// Message class for sending altogether existing devices.
/// </summary>
internal class DeviceMessage : RequestMessage<Device>;
