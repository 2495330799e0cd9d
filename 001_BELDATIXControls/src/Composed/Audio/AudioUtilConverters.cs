/*
 * Turns equalizer filter types into what the views show: a display name through the
 * FilterTypeToName function converter, and an avares icon URI through
 * FilterTypeToIconPathConverter. FilterTypeToName falls back to the enum member's own name for a
 * type it does not list. The icon converter returns null for anything that is not an
 * EqualizerBandType, and its ConvertBack throws, so it only works one way.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace BELDATIX.Controls.Composed.Audio;

/// <summary>
/// Converters for equalizer filter types.
/// </summary>
public static class AudioUtilConverters
{
    /// <summary>
    /// The display name of a filter type, such as "Low shelf" for LowShelf.
    /// </summary>
    public static readonly IValueConverter FilterTypeToName =
        new FuncValueConverter<EqualizerBandType, string>(type => type switch
        {
            EqualizerBandType.LowPass => "Low pass",
            EqualizerBandType.HighPass => "High pass",
            EqualizerBandType.Bell => "Bell",
            EqualizerBandType.LowShelf => "Low shelf",
            EqualizerBandType.HighShelf => "High shelf",
            EqualizerBandType.Notch => "Notch",
            _ => type.ToString(),
        });
}

/// <summary>
/// The icon of a filter type.
/// </summary>
public class FilterTypeToIconPathConverter : IValueConverter
{
    /// <summary>
    /// Shared instance for bindings; the class keeps no state, so one object serves every binding.
    /// </summary>
    public static readonly FilterTypeToIconPathConverter Instance = new();

    /// <summary>
    /// The default arm covers Notch and any other value, so an EqualizerBandType outside the listed
    /// members still gets the notch icon. A value of another type, or null, gives null.
    /// </summary>
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is EqualizerBandType type
            ? type switch
            {
                EqualizerBandType.LowPass => "avares://BELDATIX.Controls/Assets/Icons/Audio/icon-filter-low-pass.svg",
                EqualizerBandType.HighPass => "avares://BELDATIX.Controls/Assets/Icons/Audio/icon-filter-high-pass.svg",
                EqualizerBandType.Bell => "avares://BELDATIX.Controls/Assets/Icons/Audio/icon-filter-bell.svg",
                EqualizerBandType.LowShelf => "avares://BELDATIX.Controls/Assets/Icons/Audio/icon-filter-low-shelf.svg",
                EqualizerBandType.HighShelf => "avares://BELDATIX.Controls/Assets/Icons/Audio/icon-filter-high-shelf.svg",
                _ => "avares://BELDATIX.Controls/Assets/Icons/Audio/icon-filter-notch.svg",
            }
            : null;

    /// <summary>
    /// Throws as soon as a two-way binding tries to write a path back.
    /// </summary>
    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
