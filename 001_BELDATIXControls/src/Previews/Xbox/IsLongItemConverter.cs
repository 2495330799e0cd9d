using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace BELDATIX.Controls.Previews.Xbox;

/// <summary>
/// Marks every fifth scale mark (0, 5, 10 ...) as a long one.
/// </summary>
internal class IsLongItemConverter : IValueConverter
{
    public static readonly IsLongItemConverter Instance = new();

    /// <summary>
    /// Non-int values are never long. A negative multiple of five such as -5 also counts, since its
    /// remainder is 0.
    /// </summary>
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is int index && index % 5 == 0;

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
