using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Avalonia.Data.Converters;

namespace BELDATIX.Controls.Composed.Audio;

/// <summary>
/// The range of a gain slider from the gain scale: the highest gain for the parameter 1, the lowest
/// for 0.
/// </summary>
internal class GainToMaxMinValueConverter : IValueConverter
{
    public static readonly GainToMaxMinValueConverter Instance = new();

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is not IEnumerable<int> gains || !gains.Any())
            return 0d;
        return System.Convert.ToString(parameter, CultureInfo.InvariantCulture) == "1"
            ? (double)gains.Max()
            : (double)gains.Min();
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
