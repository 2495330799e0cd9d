using System;
using System.Globalization;
using Avalonia.Data.Converters;
using BELDATIX.Common.ClutchTachi;

namespace BELDATIX.Views.Calibration.ClutchTachi;

/// <summary>
/// Returns whether the selected calibration action is the one named by the converter parameter.
/// </summary>
public class IsButtonHighlightedConverter : IValueConverter
{
    public static readonly IsButtonHighlightedConverter Instance = new();

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return value is CalibrationSelectionAction action
               && Enum.TryParse<CalibrationSelectionAction>(parameter as string, out var button)
               && action == button;
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
