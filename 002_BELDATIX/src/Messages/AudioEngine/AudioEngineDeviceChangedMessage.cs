using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Messages.AudioEngine;

/// <summary>
/// The value pairs the base ids of the engine's current output and input devices.
/// </summary>
public class AudioEngineDeviceChangedMessage : ValueChangedMessage<(ulong outputDeviceBaseId, ulong inputDeviceBaseId)>
{
    public AudioEngineDeviceChangedMessage((ulong, ulong) value) : base(value)
    {
    }
}
