using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace BELDATIX.Views.Calibration.ClutchTachi;

/// <summary>
/// Returns whether a slider mark sits on one of the slider ticks (every 0.2 above 0), which is
/// drawn long.
/// </summary>
public class IsSliderLongItemConverter : IValueConverter
{
    public static readonly IsSliderLongItemConverter Instance = new();

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return value is double mark && mark > 0 && (bool)IsLongItemConverter.Instance.Convert(mark, targetType, parameter, culture)!;
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
