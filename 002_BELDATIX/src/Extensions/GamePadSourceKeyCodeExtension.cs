using BELDATIX.Controls.Previews.Models;

namespace BELDATIX.Extensions;

/// <summary>
/// Text labels for gamepad source keys.
/// </summary>
internal static class GamePadSourceKeyCodeExtension
{
    /// <summary>
    /// Only P2 (RP) and P3 (LP) have a label. Every other key returns null.
    /// </summary>
    internal static string ToNormalString(this CommunicationHub.GamePadSourceKeyCode button)
    {
        return button switch
        {
            CommunicationHub.GamePadSourceKeyCode.P2 => "RP",
            CommunicationHub.GamePadSourceKeyCode.P3 => "LP",
            _ => null
        };
    }
}
