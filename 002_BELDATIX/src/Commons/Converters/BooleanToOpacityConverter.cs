using System;
using System.Globalization;
using Avalonia.Data;
using Avalonia.Data.Converters;

namespace BELDATIX.Commons.Converters;

/// <summary>
/// Converts a boolean value to an opacity value.
/// </summary>
public class BooleanToOpacityConverter : IValueConverter
{
    /// <summary>Returns 1 for true, 0 for false</summary>
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // The value must be a boolean; null or any other type throws. Both branches are double, so
        // false gives 0d.
        return (bool)value! ? 1d : 0;
    }

    /// <summary>Not implemented.</summary>
    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
