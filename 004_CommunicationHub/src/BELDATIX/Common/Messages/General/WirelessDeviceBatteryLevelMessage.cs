using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Common.Messages.General;

/// <summary>
/// Message indicating a wireless device's battery level has changed.
/// Value object is the device id, and the battery level.
/// </summary>
public class WirelessDeviceBatteryLevelMessage((ulong deviceId, int batteryLevel) value) : ValueChangedMessage<(ulong deviceId, int batteryLevel)>(value);
