/*
 * Picks the brush for a slider's filled portion from three bound values: an enabled flag, a
 * dimmed-or-default flag and the current color. A disabled slider gets null. A dimmed or default
 * slider gets the SliderTrackValueFill resource for the active theme variant. Otherwise the
 * supplied color is wrapped in a brush with opacity 1. A wrong count or wrong types also give
 * null.
 */
using Avalonia;
using Avalonia.Data.Converters;
using Avalonia.Media;
using System;
using System.Collections;
using System.Collections.Generic;

namespace BELDATIX.Controls.Converters
{
    /// <summary>
    /// Converter that gets the background color for a slider's "progress"
    /// </summary>
    /// <remarks>
    /// Takes 3 parameters:
    ///     1) Is Enabled - bool
    ///     2) Is Default or Dimmed - bool
    ///     3) Current Color
    /// </remarks>
    internal class SliderProgressColorConverter : IMultiValueConverter
    {
        public static readonly SliderProgressColorConverter Instance = new SliderProgressColorConverter();

        public object? Convert(IList<object?> values, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
        {
            if(values.Count == 3)
            {
                if(values[0] is bool isEnabled)
                {
                    if(values[1] is bool isDimmedOrDefault)
                    {
                        if (values[2] is Color colorValue)
                        {
                            if (!isEnabled)
                            {
                                return null;
                            }

                            if (isDimmedOrDefault)
                            {
                                // The resource is looked up on every call, so it follows the
                                // current theme variant. If the lookup fails, control falls
                                // through to null. The cast requires the resource to be a
                                // SolidColorBrush.
                                if(Application.Current.TryGetResource("SliderTrackValueFill", Application.Current.ActualThemeVariant, out object? v))
                                {
                                    return (SolidColorBrush)v;
                                }
                            }
                            else
                            {
                                return new SolidColorBrush(colorValue, 1);
                            }
                        }
                    }
                }              
            }

            return null;
        }
    }
}
