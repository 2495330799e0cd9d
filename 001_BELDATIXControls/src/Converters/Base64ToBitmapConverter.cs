using System;
using System.Globalization;
using System.IO;
using Avalonia.Data.Converters;
using Avalonia.Media.Imaging;

namespace BELDATIX.Controls.Converters;

/// <summary>
/// Decodes a base64-encoded image into a bitmap; null for no text or text that is not an image.
/// </summary>
public class Base64ToBitmapConverter : IValueConverter
{
    public static readonly Base64ToBitmapConverter Instance = new();

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is not string text || string.IsNullOrEmpty(text))
            return null;
        try
        {
            using var stream = new MemoryStream(System.Convert.FromBase64String(text));
            return new Bitmap(stream);
        }
        catch (Exception)
        {
            return null;
        }
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
