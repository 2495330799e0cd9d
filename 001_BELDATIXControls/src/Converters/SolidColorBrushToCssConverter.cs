/*
 * Produces a small CSS rule set that strokes .outlined elements and fills .filled elements with
 * one color. The color comes from an immutable or mutable solid brush, or from a bare Color.
 * Unrecognised input gives an empty string, and ConvertBack throws.
 */
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using System;
using System.Globalization;


namespace BELDATIX.Controls.Converters
{
    public class SolidColorBrushToCssConverter : IValueConverter
    {
        public static readonly SolidColorBrushToCssConverter Instance = new SolidColorBrushToCssConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ImmutableSolidColorBrush brush)
            {
                Color c = brush.Color;
                // Each channel becomes two upper-case hex digits and alpha is dropped, so R=255,
                // G=128, B=0 becomes #FF8000 in both rules. Brush opacity is not used either.
                return $".outlined {{ stroke: #{c.R:X2}{c.G:X2}{c.B:X2}; }} .filled {{ fill: #{c.R:X2}{c.G:X2}{c.B:X2}; }}";
            }
            else if(value is SolidColorBrush brush2)
            {
                Color c = brush2.Color;
                return $".outlined {{ stroke: #{c.R:X2}{c.G:X2}{c.B:X2}; }} .filled {{ fill: #{c.R:X2}{c.G:X2}{c.B:X2}; }}";
            }
            else if(value is Color)
            {
                Color c = (Color)value;
                return $".outlined {{ stroke: #{c.R:X2}{c.G:X2}{c.B:X2}; }} .filled {{ fill: #{c.R:X2}{c.G:X2}{c.B:X2}; }}";
            }

            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
