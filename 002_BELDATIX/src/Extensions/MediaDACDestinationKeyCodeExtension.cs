using CommunicationHub;

namespace BELDATIX.Extensions;

/// <summary>
/// Maps destination codes of a media DAC key to the icons shown for them. Codes without an entry
/// get no icon rather than an error.
/// </summary>
internal static class MediaDACDestinationKeyCodeExtension
{
    internal static string? GetIconPath(this MediaDACDestinationKeyCode value)
    {
        // Several destinations share icon files with the source codes in
        // MediaDACSourceKeyCodeExtension; renaming an asset affects both maps.
        return value switch
        {
            MediaDACDestinationKeyCode.MediaDACDestination_MIC_GAIN_PAGE => "avares://BELDATIX/Assets/Icons/icon-key-dac-mic-gain-page.svg",
            MediaDACDestinationKeyCode.MediaDACDestination_GAME_CHAT => "avares://BELDATIX/Assets/Icons/icon-audio-game-chat.svg",
            MediaDACDestinationKeyCode.MediaDACDestination_SIDETONE_PAGE => "avares://BELDATIX/Assets/Icons/icon-key-dac-sidetone-page.svg",
            MediaDACDestinationKeyCode.MediaDACDestination_PLAYBACK_MUTE => "avares://BELDATIX/Assets/Icons/icon-key-dac-playback-mute.svg",
            MediaDACDestinationKeyCode.MediaDACDestination_EQ_PAGE => "avares://BELDATIX/Assets/Icons/icon-key-dac-eq-page.svg",
            MediaDACDestinationKeyCode.MediaDACDestination_BLUETOOTH_PAGE => "avares://BELDATIX/Assets/Icons/icon-key-dac-bluetooth-page.svg",
            
            _ => null
        };
    }
}
