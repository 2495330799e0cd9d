using System;
using System.Globalization;
using Avalonia.Data.Converters;
using Avalonia.Media;

namespace BELDATIX.Controls.Status.Converters;

/// <summary>
/// Progress in percent (0 to 100) to the sweep of the progress arc in degrees (0 to 360).
/// </summary>
internal class StatusIconProgressConverter : IValueConverter
{
    public static readonly StatusIconProgressConverter Instance = new();

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is double progress ? Math.Clamp(progress, 0, 100) * 3.6 : 0d;

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}

/// <summary>
/// The ring colour of a status icon: green for success or no change, amber for a warning, red for
/// a failure; a busy icon has a faint ring under its progress arc.
/// </summary>
internal class StatusIconBorderBrushConverter : IValueConverter
{
    public static readonly StatusIconBorderBrushConverter Instance = new();

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value switch
        {
            StatusIconType.Success or StatusIconType.Unchanged => new SolidColorBrush(Color.Parse("#FF2EB85C")),
            StatusIconType.Warning => new SolidColorBrush(Color.Parse("#FFF7B500")),
            StatusIconType.Fail => new SolidColorBrush(Color.Parse("#FFE4002B")),
            _ => new SolidColorBrush(Color.Parse("#33808080")),
        };

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}

/// <summary>
/// The fill of a status icon: a light tint of its ring colour, none while busy.
/// </summary>
internal class StatusIconBackgroundBrushConverter : IValueConverter
{
    public static readonly StatusIconBackgroundBrushConverter Instance = new();

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value switch
        {
            StatusIconType.Success or StatusIconType.Unchanged => new SolidColorBrush(Color.Parse("#332EB85C")),
            StatusIconType.Warning => new SolidColorBrush(Color.Parse("#33F7B500")),
            StatusIconType.Fail => new SolidColorBrush(Color.Parse("#33E4002B")),
            _ => Brushes.Transparent,
        };

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
