/*
 * Gives the Width of a bound Rect, such as a thumb's Bounds, as a double.
 */
using System;
using System.Globalization;
using Avalonia;
using Avalonia.Data.Converters;

namespace BELDATIX.Controls.Composed.Audio.Converters;

/// <summary>
/// The width of a thumb from its bounds.
/// </summary>
internal class ThumbBoundsToWidthConverter : IValueConverter
{
    public static readonly ThumbBoundsToWidthConverter Instance = new();

    /// <summary>
    /// Anything that is not a Rect, null included, gives 0d so the target still gets a number.
    /// </summary>
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is Rect bounds ? bounds.Width : 0d;

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
