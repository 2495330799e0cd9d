using Avalonia.Styling;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Models.Apps;

/// <summary>
/// Thumbnail info model which contains assigned thumbnail and origin thumbnail to use in customizing wallpaper.
/// </summary>
public partial class ThumbnailInfo : ObservableObject
{
    /// <summary>
    /// Origin thumbnail which comes from system default value.
    /// </summary>
    [ObservableProperty]
    public WallPaperInfo _origin = WallPaperInfo.GetDefaultWallpaper(ThemeVariant.Dark, false);

    /// <summary>
    /// Assigned thumbnail which will use for wallpaper.
    /// </summary>
    [ObservableProperty]
    public WallPaperInfo _assign;

    /// <summary>
    /// Get default thumbnail info.
    /// </summary>
    /// <param name="currentThemeVariant">current theme variant.</param>
    /// <returns><see cref="ThumbnailInfo"/></returns>
    public static ThumbnailInfo GetDefaultThumbnail(ThemeVariant currentThemeVariant)
    {
        // Only Origin is set, so Assign stays null and GetThumbnailPath falls back to the origin
        // path.
        return new()
        {
            Origin = WallPaperInfo.GetDefaultWallpaper(currentThemeVariant, false),
        };
    }

    /// <summary>
    /// Get thumbnail path.
    /// </summary>
    /// <param name="info"><see cref="ThumbnailInfo"/></param>
    /// <returns>Path of the assigned thumbnail, or of the origin thumbnail if none is assigned.</returns>
    public static string GetThumbnailPath(ThumbnailInfo info)
    {
        // An assigned thumbnail always wins over the origin one.
        return info.Assign == null
            ? info.Origin.Path
            : info.Assign.Path;
    }
}
