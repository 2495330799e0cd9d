using System;
using System.Globalization;
using Avalonia.Data;
using Avalonia.Data.Converters;
using BELDATIX.Common.Device.Enums;
using BELDATIX.Extensions;

namespace BELDATIX.Commons.Converters;

/// <summary>
/// Converter to get name from ConfigFeature
/// </summary>
public class ConfigFeatureToStringConverter : IValueConverter
{
	/// <summary>
	/// Takes the ConfigFeature value and converts it to its name for binding.
	/// </summary>
	/// <param name="value">The parameter Value</param>
	/// <param name="targetType">The target type</param>
	/// <param name="parameter">The parameter</param>
	/// <param name="culture">The CultureInfo for convert</param>
	/// <returns>The value of target</returns>
	public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
    
        // Anything that is not a ConfigFeature, null included, binds as an empty string instead of
        // failing.
        if (value is ConfigFeature feature)
        {
            return feature.GetName();
        }

        return string.Empty;
    }


    /// <summary>
    /// Converting back throws, so bindings through this converter must stay one-way.
    /// </summary>
    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
