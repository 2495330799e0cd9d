using BELDATIX.Controls.Previews.Models;

namespace BELDATIX.Extensions;

/// <summary>
/// Text labels for gamepad source keys.
/// </summary>
internal static class GamePadSourceKeyCodeExtension
{
    /// <summary>
    /// Only Rp and Lp have a label. Every other key returns null.
    /// </summary>
    internal static string ToNormalString(this CommunicationHub.GamePadSourceKeyCode button)
    {
        return button switch
        {
            CommunicationHub.GamePadSourceKeyCode.Rp => "RP",
            CommunicationHub.GamePadSourceKeyCode.Lp => "LP",
            _ => null
        };
    }
}
