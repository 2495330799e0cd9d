using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Common.Messages.General;

/// <summary>
/// Message indicating a wireless device's charging state has changed.
/// Value object is the device id, and whether it is charging (null when unknown).
/// </summary>
public class WirelessDeviceChargingMessage((ulong deviceId, bool? isCharging) value) : ValueChangedMessage<(ulong deviceId, bool? isCharging)>(value);
