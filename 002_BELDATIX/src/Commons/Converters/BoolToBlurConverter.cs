using System;
using System.Globalization;
using Avalonia.Data;
using Avalonia.Data.Converters;

namespace BELDATIX.Commons.Converters;

/// <summary>
/// Converts a boolean value to a blur radius.
/// </summary>
class BoolToBlurConverter : IValueConverter
{
    /// <summary>
    /// Returns the blur amount for true and 0 for false.
    /// The blur amount is taken from a numeric parameter; if none is provided, it defaults to 16.
    /// </summary>
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is bool isBlur)
        {
            try
            {
                int blurAmount = 16;
                // Only a string parameter is parsed, using the current culture rather than the
                // culture argument: "8" gives 8. A boxed int or unparsable text keeps 16, and
                // negative numbers pass through unchanged.
                if (parameter is string param && int.TryParse(param, out int customBlur))
                    blurAmount = customBlur;

                return isBlur ? blurAmount : 0;
            }
            catch { return null; }
        }

        // Null and non-boolean values yield null, not 0.
        return null;
    }

    /// <summary>
    /// Not implemented.
    /// </summary>
    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
