using CommunityToolkit.Mvvm.Messaging.Messages;
using BELDATIX.Devices;


namespace BELDATIX.Messages.General;

/// <summary>
/// Message indicating device has removed.
/// Value object is removed device.
/// </summary>
internal class DeviceRemovedMessage(Device value) : ValueChangedMessage<Device>(value);
