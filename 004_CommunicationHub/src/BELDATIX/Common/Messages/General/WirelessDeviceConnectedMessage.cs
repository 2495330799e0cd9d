using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Common.Messages.General;

/// <summary>
/// Message indicating a wireless device's connection state has changed.
/// Value object is the device id, and whether it is connected.
/// </summary>
public class WirelessDeviceConnectedMessage((ulong deviceId, bool isConnected) value) : ValueChangedMessage<(ulong deviceId, bool isConnected)>(value);
