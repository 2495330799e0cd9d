using Avalonia.Data.Converters;

namespace BELDATIX.Controls.Composed.GameProfile.Converters;

/// <summary>
/// Converters of the game link views.
/// </summary>
public static class GameLinkConverters
{
    /// <summary>
    /// A game whose link is broken is drawn dimmed.
    /// </summary>
    public static readonly IValueConverter IsBrokenToOpacity =
        new FuncValueConverter<bool, double>(isBroken => isBroken ? 0.4 : 1.0);
}
