using System;
using System.Globalization;
using Avalonia.Data.Converters;
using Avalonia.Media.Imaging;
using BELDATIX.Controls.Commons;

namespace BELDATIX.Controls.Converters
{
    /// <summary>
    /// Turns an image path (an avares:// URI or a file path) into the bitmap it names; null when
    /// there is no path or the image cannot be loaded.
    /// </summary>
    public class ImagePathToBitmapConverter : IValueConverter
    {
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            if (value is not string path || string.IsNullOrEmpty(path))
                return null;
            if (path.StartsWith("avares://", StringComparison.OrdinalIgnoreCase))
                return Extension.GetBitmap(new Uri(path));
            return System.IO.File.Exists(path) ? new Bitmap(path) : null;
        }

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
