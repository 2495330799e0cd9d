/*
 * Tells whether a bound Color has any non-zero red, green or blue channel, for one-way visibility
 * bindings.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using Avalonia.Media;

namespace BELDATIX.Controls.Previews.Converters;

internal class ColorToVisibleConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // Alpha is not checked, so transparent black gives false, and so does any input that is
        // not a Color.
        return value is Color c && (c.R != 0 || c.G != 0 || c.B != 0);
    }
    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
