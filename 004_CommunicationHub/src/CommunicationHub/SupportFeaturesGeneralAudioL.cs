namespace CommunicationHub;

using System;

/// <summary>
/// Each bit flags one audio feature. For example, 0x41 means microphone plus playback.
/// </summary>
[Flags]
public enum SupportFeaturesGeneralAudioL : byte
{
    Microphone      = 0x01, // 0x01
    PolarPattern    = 0x02, // 0x02
    GlobalFilters   = 0x04, // 0x04
    Sidetone        = 0x08, // 0x08
    Balance         = 0x10, // 0x10
    ChatMix         = 0x20, // 0x20
    Playback        = 0x40, // 0x40
    OnboardMicrophoneEQ = 0x80, // 0x80
}
