using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace BELDATIX.Commons.Converters;

/// <summary>
/// Shows a number with the digits after the point that the parameter gives (one by default), and
/// reads such a text back as a float.
/// </summary>
public class FloatPrecisionConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        var digits = parameter is string text && int.TryParse(text, out var d) ? d : 1;
        return value switch
        {
            float f => Math.Round(f, digits).ToString("F" + digits, culture),
            double v => Math.Round(v, digits).ToString("F" + digits, culture),
            _ => value?.ToString()
        };
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return value is string text && float.TryParse(text, NumberStyles.Float, culture, out var result) ? result : 0f;
    }
}
