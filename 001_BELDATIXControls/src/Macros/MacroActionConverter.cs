/*
 * Turns a macro action value into a bool that is true only when its enum name matches the binding
 * parameter's text, so one converter can drive a control for each action; ConvertBack always
 * throws.
 */
using Avalonia.Data.Converters;
using System;
using System.Globalization;

namespace BELDATIX.Controls.Macros;

internal class MacroActionConverter : IValueConverter
{
    public static readonly MacroActionConverter Instance = new MacroActionConverter();

    #region IValueConverter
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is MacroActionType)
        {
            return ((MacroActionType)value).ToString() == parameter?.ToString();
        }
        return false;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
    #endregion
}
