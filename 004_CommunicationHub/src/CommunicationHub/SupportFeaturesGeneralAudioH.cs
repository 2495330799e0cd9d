/*
 * Flags byte that uses only the two low bits: onboard playback EQ and reverse mute lighting.
 */
namespace CommunicationHub;

using System;

[Flags]
public enum SupportFeaturesGeneralAudioH : byte
{
    OnboardPlaybackEQ               = 0x01, // 0x01
    ReverseMuteUnmuteLighting       = 0x02, // 0x02
}
