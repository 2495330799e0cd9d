using System;
using System.Globalization;
using Avalonia;
using Avalonia.Data.Converters;
using BELDATIX.Models.Keys;

namespace BELDATIX.Commons.Converters;

/// <summary>
/// The name a key shows on an assignment button.
/// </summary>
public class UnifiedKeyToStringConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        (value as UnifiedKey)?.GetNormalName() ?? string.Empty;

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}

/// <summary>
/// Looks of a gamepad assignment button for its key: a round 72 px button showing the key's icon
/// when it has one, else its name.
/// </summary>
public static class UnifiedKeysConverters
{
    private const double KEY_SIZE = 72;

    public static readonly IValueConverter Width = new FuncValueConverter<UnifiedKey?, double>(_ => KEY_SIZE);

    public static readonly IValueConverter Height = new FuncValueConverter<UnifiedKey?, double>(_ => KEY_SIZE);

    public static readonly IValueConverter CornerRadius = new FuncValueConverter<UnifiedKey?, CornerRadius>(_ => new CornerRadius(KEY_SIZE / 2));

    public static readonly IValueConverter IsIconVisible = new FuncValueConverter<UnifiedKey?, bool>(key => !string.IsNullOrEmpty(key?.GetIconPath()));

    public static readonly IValueConverter IsTextVisible = new FuncValueConverter<UnifiedKey?, bool>(key => string.IsNullOrEmpty(key?.GetIconPath()));

    public static readonly IValueConverter Icon = new FuncValueConverter<UnifiedKey?, string?>(key => key?.GetIconPath());

    public static readonly IValueConverter Text = new FuncValueConverter<UnifiedKey?, string>(key => key?.GetNormalName() ?? string.Empty);
}
