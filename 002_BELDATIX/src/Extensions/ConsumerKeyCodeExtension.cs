using CommunicationHub;

namespace BELDATIX.Extensions;

internal static class ConsumerKeyCodeExtension
{
    /// <summary>
    /// Icon for a media or volume consumer key. Any other code returns null, so callers must treat
    /// null as "no icon" and not as an error.
    /// </summary>
    internal static string GetIconPath(this ConsumerKeyCode value)
    {
        switch (value)
        {
            case ConsumerKeyCode.SEL_MEDPLAY:
                return "avares://BELDATIX/Assets/Icons/icon-key-media-play.svg";
            case ConsumerKeyCode.SEL_MEDBACK:
                return "avares://BELDATIX/Assets/Icons/icon-key-media-prev.svg";
            case ConsumerKeyCode.SEL_MEDNEXT:
                return "avares://BELDATIX/Assets/Icons/icon-key-media-next.svg";
            case ConsumerKeyCode.SEL_MEDSTOP:
                return "avares://BELDATIX/Assets/Icons/icon-key-media-stop.svg";
            case ConsumerKeyCode.SEL_VOLUP:
                return "avares://BELDATIX/Assets/Icons/icon-key-volume-add.svg";
            case ConsumerKeyCode.SEL_VOLDWN:
                return "avares://BELDATIX/Assets/Icons/icon-key-volume-sub.svg";
            case ConsumerKeyCode.SEL_MUTE:
                return "avares://BELDATIX/Assets/Icons/icon-key-volume-mute.svg";
            default:
                return null;
        }
    }
    
}
