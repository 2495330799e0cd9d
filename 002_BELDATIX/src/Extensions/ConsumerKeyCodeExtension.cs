/*
 * Maps seven media and volume consumer key codes to avares SVG icon URIs in this assembly.
 */
using CommunicationHub;

namespace BELDATIX.Extensions;

internal static class ConsumerKeyCodeExtension
{
    internal static string GetIconPath(this ConsumerKeyCode value)
    {
        switch (value)
        {
            case ConsumerKeyCode.MediaPlay:
                return "avares://BELDATIX/Assets/Icons/icon-key-media-play.svg";
            case ConsumerKeyCode.MediaPrev:
                return "avares://BELDATIX/Assets/Icons/icon-key-media-prev.svg";
            case ConsumerKeyCode.MediaNext:
                return "avares://BELDATIX/Assets/Icons/icon-key-media-next.svg";
            case ConsumerKeyCode.MediaStop:
                return "avares://BELDATIX/Assets/Icons/icon-key-media-stop.svg";
            case ConsumerKeyCode.VolumeAdd:
                return "avares://BELDATIX/Assets/Icons/icon-key-volume-add.svg";
            case ConsumerKeyCode.VolumeSub:
                return "avares://BELDATIX/Assets/Icons/icon-key-volume-sub.svg";
            case ConsumerKeyCode.VolumeMute:
                return "avares://BELDATIX/Assets/Icons/icon-key-volume-mute.svg";
            // Any other code gets null instead of an exception, unlike the ConfigFeature mappings,
            // so a caller has to treat null as having no icon.
            default:
                return null;
        }
    }
    
}
