using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace BELDATIX.Controls.Previews;

/// <summary>
/// The caption of the rapid-trigger press value: with press and release in sync one value covers
/// both, otherwise it is the press value only (the release value has its own row).
/// </summary>
internal class RapidTriggerNameConverter : IValueConverter
{
    public static readonly RapidTriggerNameConverter Instance = new();

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is true ? "PRESS / RELEASE" : "PRESS TO ACTUATE";

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
