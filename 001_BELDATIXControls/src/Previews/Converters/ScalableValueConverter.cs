using System;
using System.Globalization;
using System.Linq;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Data.Converters;

namespace BELDATIX.Controls.Previews.Converters;

/// <summary>
/// Scales design sizes by a preview element's scale: the bound value is the scale (null counts as
/// 1), the parameter the size or sizes at scale 1, such as "12", "4,0" or "5,*,5". Each number is
/// multiplied; "*" and "Auto" entries stay as they are. The result takes the target's type
/// (number, thickness, corner radius, dash array, column definitions or text).
/// </summary>
internal class ScalableValueConverter : IValueConverter
{
    public static readonly ScalableValueConverter Instance = new();

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        double scale = value switch
        {
            double d => d,
            float f => f,
            int i => i,
            _ => 1,
        };

        var tokens = (System.Convert.ToString(parameter, CultureInfo.InvariantCulture) ?? "1")
            .Split(',', StringSplitOptions.TrimEntries);
        var scaled = tokens.Select(t => double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out var n)
            ? (n * scale).ToString(CultureInfo.InvariantCulture)
            : t).ToArray();
        var text = string.Join(",", scaled);

        if (targetType == typeof(double) || targetType == typeof(double?))
            return double.Parse(scaled[0], CultureInfo.InvariantCulture);
        if (targetType == typeof(float))
            return float.Parse(scaled[0], CultureInfo.InvariantCulture);
        if (targetType == typeof(Thickness))
            return Thickness.Parse(text);
        if (targetType == typeof(CornerRadius))
            return CornerRadius.Parse(text);
        if (targetType == typeof(ColumnDefinitions))
            return new ColumnDefinitions(text);
        if (typeof(AvaloniaList<double>).IsAssignableFrom(targetType))
            return new AvaloniaList<double>(scaled.Select(s => double.Parse(s, CultureInfo.InvariantCulture)));
        return text;
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}

/// <summary>
/// Vibration strength to opacity: the strength over the parameter (the strength at full opacity),
/// so 50 of 100 gives 0.5.
/// </summary>
internal class ViberationToOpacityConverter : IValueConverter
{
    public static readonly ViberationToOpacityConverter Instance = new();

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        double strength = value is null ? 0 : System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
        double full = double.TryParse(System.Convert.ToString(parameter, CultureInfo.InvariantCulture), NumberStyles.Float,
            CultureInfo.InvariantCulture, out var p) && p > 0 ? p : 100;
        return Math.Clamp(strength / full, 0, 1);
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
