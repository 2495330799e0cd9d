using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Messages.AudioEngine;

/// <summary>
/// The value pairs the device id with its serial number, both unsigned 64-bit.
/// </summary>
public class AudioEngineDeviceChangedMessage : ValueChangedMessage<(ulong deviceId, ulong serialNumber)>
{
    public AudioEngineDeviceChangedMessage((ulong, ulong) value) : base(value)
    {
    }
}
