/*
 * Gives each of the six custom source key codes of the media DAC an icon URI and a fixed display
 * colour. Both switches cover the same six members and treat any other value as having neither.
 */
using Avalonia.Media;
using CommunicationHub;

namespace BELDATIX.Extensions;

internal static class MediaDACSourceKeyCodeExtension
{
    /// <summary>
    /// Custom1 through Custom5 reuse the icon files of the first five destination keys in
    /// MediaDACDestinationKeyCodeExtension, in the same order. Custom6 has its own play-pause icon,
    /// and unlisted values return null.
    /// </summary>
    internal static string? GetIconPath(this MediaDACSourceKeyCode value)
    {
        return value switch
        {
            MediaDACSourceKeyCode.Custom1 => "avares://BELDATIX/Assets/Icons/icon-key-dac-mic-gain-page.svg",
            MediaDACSourceKeyCode.Custom2 => "avares://BELDATIX/Assets/Icons/icon-audio-game-chat.svg",
            MediaDACSourceKeyCode.Custom3 => "avares://BELDATIX/Assets/Icons/icon-key-dac-sidetone-page.svg",
            MediaDACSourceKeyCode.Custom4 => "avares://BELDATIX/Assets/Icons/icon-key-dac-playback-mute.svg",
            MediaDACSourceKeyCode.Custom5 => "avares://BELDATIX/Assets/Icons/icon-key-dac-eq-page.svg",
            MediaDACSourceKeyCode.Custom6 => "avares://BELDATIX/Assets/Icons/icon-key-dac-play-pause.svg",
            _ => null
        };
    }

    /// <summary>
    /// Avalonia's Color constructor takes alpha first, so every mapped colour has alpha 0xFF and is
    /// fully opaque. The fallback of all zero bytes is fully transparent, so an unmapped key's
    /// colour is invisible when drawn.
    /// </summary>
    internal static Color GetOriginColor(this MediaDACSourceKeyCode value)
    {
        return value switch
        {
            MediaDACSourceKeyCode.Custom1 => new Color(0xFF, 0x3C, 0x0A, 0x5A),
            MediaDACSourceKeyCode.Custom2 => new Color(0xFF, 0x00, 0x1E, 0xC8),
            MediaDACSourceKeyCode.Custom3 => new Color(0xFF, 0x18, 0xFF, 0xF0),
            MediaDACSourceKeyCode.Custom4 => new Color(0xFF, 0xC8, 0x14, 0x00),
            MediaDACSourceKeyCode.Custom5 => new Color(0xFF, 0xF7, 0xAD, 0x00),
            MediaDACSourceKeyCode.Custom6 => new Color(0xFF, 0x3C, 0xDC, 0x14),
            _ => new Color(0, 0, 0, 0)
        };
    }
}
