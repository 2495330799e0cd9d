using Avalonia.Styling;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Models.Apps;

/// <summary>
/// This class is defined for mapping storage's wallpaper and Wallpaper controller's initial state.
/// </summary>
public partial class WallPaperInfo : ObservableObject
{
    /// <summary>
    /// Wallpaper path which to show wallpaper.
    /// (device will reference path)
    /// </summary>
    [ObservableProperty]
    private string _path = """avares://BELDATIX.Assets/Images/Wallpapers/dark-01.png""";

    /// <summary>
    /// Wallpaper blur effect.
    /// </summary>
    [ObservableProperty]
    private bool _blur;

    /// <summary>
    /// Wallpaper dim effect.
    /// </summary>
    [ObservableProperty]
    private bool _dim;

    /// <summary>
    /// Image base64 for upload at the time render effect
    /// </summary>
    [ObservableProperty]
    private string _uploadImageBase64;

    /// <summary>
    /// Create default wallpaper object.
    /// </summary>
    /// <param name="currentThemeVariant">current app's theme variant.</param>
    /// <param name="isWallpaper">determine asset path.</param>
    /// <returns>Default <see cref="WallPaperInfo"/> for the theme variant.</returns>
    public static WallPaperInfo GetDefaultWallpaper(ThemeVariant currentThemeVariant, bool isWallpaper = true)
    {
        // Wallpapers and thumbnails share file names and differ only by folder, for example the
        // dark thumbnail is Thumbnails/dark-01.png.
        string assetPath = isWallpaper ? "Wallpapers" : "Thumbnails";
        // Any variant other than Dark, including Default, gets the light image.
        if (currentThemeVariant == ThemeVariant.Dark)
        {
            // Defaults always have blur on and dim off.
            return new()
            {
                Path = $"avares://BELDATIX.Assets/Images/{assetPath}/dark-01.png",
                Blur = true,
            };
        }
        else
        {
            return new()
            {
                Path = $"avares://BELDATIX.Assets/Images/{assetPath}/light-01.png",
                Blur = true,
            };
        }
    }
}
