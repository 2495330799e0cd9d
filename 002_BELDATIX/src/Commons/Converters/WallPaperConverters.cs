using System;
using System.Globalization;
using System.IO;
using Avalonia.Data.Converters;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using BELDATIX.Models.Apps;

namespace BELDATIX.Commons.Converters;

/// <summary>
/// The image of a wallpaper: its uploaded picture when it has one, else the asset or file its
/// path names. Null when neither can be read.
/// </summary>
public class WallPaperInfoConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is WallPaperInfo info ? LoadBitmap(info) : null;

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }

    internal static Bitmap? LoadBitmap(WallPaperInfo info)
    {
        try
        {
            if (!string.IsNullOrEmpty(info.UploadImageBase64))
            {
                using var uploaded = new MemoryStream(System.Convert.FromBase64String(info.UploadImageBase64));
                return new Bitmap(uploaded);
            }

            if (string.IsNullOrEmpty(info.Path))
            {
                return null;
            }

            if (info.Path.StartsWith("avares://", StringComparison.OrdinalIgnoreCase))
            {
                using var asset = AssetLoader.Open(new Uri(info.Path));
                return new Bitmap(asset);
            }

            return File.Exists(info.Path) ? new Bitmap(info.Path) : null;
        }
        catch (Exception ex)
        {
            Serilog.Log.Warning(ex, "Failed to load wallpaper image: {Path}", info.Path);
            return null;
        }
    }
}

/// <summary>
/// One look of a profile thumbnail, chosen by the parameter: "Bitmap" gives the image of the
/// assigned thumbnail (else the original one), "Blur" its blur radius (16 when blurred, else 0)
/// and "Dim" whether it is dimmed.
/// </summary>
public class ThumbnailInfoConverter : IValueConverter
{
    private const double BLUR_RADIUS = 16;

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is not ThumbnailInfo thumbnail)
        {
            return null;
        }

        var shown = thumbnail.Assign ?? thumbnail.Origin;
        return parameter as string switch
        {
            "Bitmap" => shown == null ? null : WallPaperInfoConverter.LoadBitmap(shown),
            "Blur" => shown?.Blur == true ? BLUR_RADIUS : 0d,
            "Dim" => shown?.Dim == true,
            _ => null
        };
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
