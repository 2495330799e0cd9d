/*
 * Maps each destination key code of the media DAC to the Avalonia resource URI of its icon, so a
 * view can load the SVG from the application's embedded assets.
 */
using CommunicationHub;

namespace BELDATIX.Extensions;

internal static class MediaDACDestinationKeyCodeExtension
{
    /// <summary>
    /// Six members have an icon. Every other value, including an integer cast to the enum with no
    /// named member, falls to the discard arm and yields null, so callers must check the result
    /// before loading it.
    /// </summary>
    internal static string? GetIconPath(this MediaDACDestinationKeyCode value)
    {
        return value switch
        {
            MediaDACDestinationKeyCode.Microphone_Gain_Setting_Page => "avares://BELDATIX/Assets/Icons/icon-key-dac-mic-gain-page.svg",
            MediaDACDestinationKeyCode.ChatMix_Balance_Setting_Page => "avares://BELDATIX/Assets/Icons/icon-audio-game-chat.svg",
            MediaDACDestinationKeyCode.Sidetone_Level_Setting_Page => "avares://BELDATIX/Assets/Icons/icon-key-dac-sidetone-page.svg",
            MediaDACDestinationKeyCode.Playback_Streaming_Mute => "avares://BELDATIX/Assets/Icons/icon-key-dac-playback-mute.svg",
            MediaDACDestinationKeyCode.EQ_Setting_Page => "avares://BELDATIX/Assets/Icons/icon-key-dac-eq-page.svg",
            MediaDACDestinationKeyCode.Bluetooth_Volume_Setting_Page => "avares://BELDATIX/Assets/Icons/icon-key-dac-bluetooth-page.svg",
            
            _ => null
        };
    }
}
