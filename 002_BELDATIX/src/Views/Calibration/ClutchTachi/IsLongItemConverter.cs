using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace BELDATIX.Views.Calibration.ClutchTachi;

/// <summary>
/// Returns whether a mark sits at a labelled position (every 0.2), which is drawn long.
/// </summary>
public class IsLongItemConverter : IValueConverter
{
    public static readonly IsLongItemConverter Instance = new();

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is not double mark)
            return false;
        var steps = mark / 0.2;
        return Math.Abs(steps - Math.Round(steps)) < 1e-6;
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
