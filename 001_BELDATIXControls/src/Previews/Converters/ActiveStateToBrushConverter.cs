/*
 * Maps a bool to a white brush for one-way bindings, brighter when true; any non-bool input yields
 * null.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using Avalonia.Media;

namespace BELDATIX.Controls.Previews.Converters;

internal class ActiveStateToBrushConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return value switch
        {
            bool b => b ? new SolidColorBrush(0xCCFFFFFF) : new SolidColorBrush(0x66FFFFFF),
            _ => null
        };
    }
    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
