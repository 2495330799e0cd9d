using System;
using System.Globalization;
using Avalonia.Data.Converters;
using Avalonia.Media;

namespace BELDATIX.Controls.Converters;

/// <summary>
/// Paints an HSL colour: the solid brush of the colour it stands for.
/// </summary>
public class HslColorToSolidColorBrushConverter : IValueConverter
{
    public static readonly HslColorToSolidColorBrushConverter Instance = new();

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is HslColor color ? new SolidColorBrush(color.ToRgb()) : null;

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
