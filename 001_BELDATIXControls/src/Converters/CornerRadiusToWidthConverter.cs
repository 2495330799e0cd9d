using System;
using System.Globalization;
using Avalonia;
using Avalonia.Data.Converters;

namespace BELDATIX.Controls.Converters;

/// <summary>
/// The size of a circle with the given corner radius: twice the top-left radius.
/// </summary>
public class CornerRadiusToWidthConverter : IValueConverter
{
    public static readonly CornerRadiusToWidthConverter Instance = new();

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is CornerRadius radius ? radius.TopLeft * 2 : 0d;

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
