using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace BELDATIX.Commons.Converters;

/// <summary>
/// Shows (true) when a count says there is something to show: more than zero by default and for
/// "Greater", more than one for "KeepOne" (so the last remaining item can't be removed).
/// </summary>
public class CountToVisibilityConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is not int count)
        {
            return false;
        }

        return parameter as string == "KeepOne" ? count > 1 : count > 0;
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
