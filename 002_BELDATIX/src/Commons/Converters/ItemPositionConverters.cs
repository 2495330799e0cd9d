using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Avalonia.Data.Converters;

namespace BELDATIX.Commons.Converters;

/// <summary>
/// Takes the item and then the list that holds it; true when the item is the list's last one.
/// </summary>
public class IsLastItemConverter : IMultiValueConverter
{
    public static readonly IsLastItemConverter Instance = new();

    public object? Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
    {
        if (values.Count < 2 || values[1] is not IEnumerable items)
        {
            return false;
        }

        var list = items.Cast<object?>().ToList();
        return list.Count > 0 && Equals(list[^1], values[0]);
    }
}

/// <summary>
/// Takes the list and then an item of it; true when the item is not the list's first one.
/// </summary>
public class IsNotFirstItemConverter : IMultiValueConverter
{
    public object? Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
    {
        if (values.Count < 2 || values[0] is not IEnumerable items)
        {
            return false;
        }

        var first = items.Cast<object?>().FirstOrDefault();
        return !Equals(first, values[1]);
    }
}
