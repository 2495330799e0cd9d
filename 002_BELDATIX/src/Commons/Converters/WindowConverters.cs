using System;
using System.Globalization;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data.Converters;
using BELDATIX.ViewModels;

namespace BELDATIX.Commons.Converters;

/// <summary>
/// The caption button icon for the window's state: restore when maximized, else maximize.
/// </summary>
public class WindowStateToIconConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is WindowState.Maximized
            ? "avares://BELDATIX/Assets/Icons/icon-caption-restore.svg"
            : "avares://BELDATIX/Assets/Icons/icon-caption-maximize.svg";

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}

/// <summary>
/// The shell's vertical scroll bar for the page it shows: a device page lays out and scrolls its
/// own panels, so the shell's bar is off there; every other page scrolls as needed.
/// </summary>
public class ScrollVisibilityConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is DeviceContentViewModel ? ScrollBarVisibility.Disabled : ScrollBarVisibility.Auto;

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
