/*
 * Turns gamepad destination buttons into either short text labels or D-pad icon paths. The two
 * methods cover separate sets of buttons, and any button outside both gets null from each.
 */
using BELDATIX.Controls.Previews.Models;

namespace BELDATIX.Extensions;

internal static class GamepadButtonExtension
{
    /// <summary>
    /// Covers the four face buttons, the bumpers and the triggers; for example RightBumper gives
    /// "RB".
    /// </summary>
    internal static string ToNormalString(this CommunicationHub.GamePadDestinationKeyCode button)
    {
        return button switch
        {
            CommunicationHub.GamePadDestinationKeyCode.A => "A",
            CommunicationHub.GamePadDestinationKeyCode.B => "B",
            CommunicationHub.GamePadDestinationKeyCode.X => "X",
            CommunicationHub.GamePadDestinationKeyCode.Y => "Y",
            CommunicationHub.GamePadDestinationKeyCode.RightBumper => "RB",
            CommunicationHub.GamePadDestinationKeyCode.LeftBumper => "LB",
            CommunicationHub.GamePadDestinationKeyCode.RightTrigger => "RT",
            CommunicationHub.GamePadDestinationKeyCode.LeftTrigger => "LT",
            _ => null
        };
    }
    /// <summary>
    /// Covers only the four D-pad directions, which are none of the buttons that ToNormalString
    /// labels.
    /// </summary>
    internal static string GetIconPath(this CommunicationHub.GamePadDestinationKeyCode button)
    {
        return button switch
        {
            CommunicationHub.GamePadDestinationKeyCode.DPadUp => "avares://BELDATIX/Assets/Icons/icon-button-up.svg",
            CommunicationHub.GamePadDestinationKeyCode.DPadDown => "avares://BELDATIX/Assets/Icons/icon-button-down.svg",
            CommunicationHub.GamePadDestinationKeyCode.DPadLeft => "avares://BELDATIX/Assets/Icons/icon-button-left.svg",
            CommunicationHub.GamePadDestinationKeyCode.DPadRight => "avares://BELDATIX/Assets/Icons/icon-button-right.svg",
            _ => null
        };
    }
   
}
