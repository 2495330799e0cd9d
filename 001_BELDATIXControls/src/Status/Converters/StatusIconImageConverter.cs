/*
 * Maps a StatusIconType to the asset path of its status icon for one-way bindings. Any other
 * input, including null, yields null.
 */
using System;
using Avalonia.Data;
using Avalonia.Data.Converters;

namespace BELDATIX.Controls.Status.Converters;

internal class StatusIconImageConverter : IValueConverter
{
    /// <summary>
    /// A single shared instance is enough because the converter keeps no state.
    /// </summary>
    public static readonly StatusIconImageConverter Instance = new StatusIconImageConverter();

    public object? Convert(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
    {
        if (value is StatusIconType type)
        {
            switch (type)
            {
                // Unchanged falls through to Success, so both show the same icon.
                case StatusIconType.Unchanged:
                case StatusIconType.Success:
                    return "avares://BELDATIX.Controls/Assets/Icons/Status/icon-status-success.svg";
                case StatusIconType.Warning:
                    return "avares://BELDATIX.Controls/Assets/Icons/Status/icon-status-warning.svg";
                case StatusIconType.Busy:
                    return "avares://BELDATIX.Controls/Assets/Icons/Status/icon-status-busy.svg";
                case StatusIconType.Fail:
                    return "avares://BELDATIX.Controls/Assets/Icons/Status/icon-status-fail.svg";
            }
        }

        // This is reached for input that is not a StatusIconType and for enum values with no case
        // above.
        return null;
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
    {
        // Converting back is not supported, so any binding that uses this converter must be
        // one-way.
        throw new NotSupportedException();
    }
}
