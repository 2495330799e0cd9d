/*
 * Gives the length of a centered fill from how far the value is from the nearer end of its range.
 * The result is half the track at either end and the full track at the midpoint. It needs five
 * values in this order: value, range start, range end, bounds and vertical flag. Anything else
 * yields 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Avalonia.Data.Converters;

namespace BELDATIX.Controls.Sliders.Converters;

public class CenteredBalanceSliderWidthConverter : IMultiValueConverter {
    public static readonly CenteredBalanceSliderWidthConverter Instance = new();

    public object Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture) {
        if (values.Count == 5
            && values[0] is double currentValue
            && values[1] is double rangeStart
            && values[2] is double rangeEnd
            && values[3] is Avalonia.Rect bounds
            && values[4] is bool isVertical) {

            var rangeSize = rangeEnd - rangeStart;
            var delta = currentValue - rangeStart;
            var mid = (rangeStart + rangeEnd) / 2;

            // Measuring from the range end above the midpoint keeps the result symmetric. For
            // range 0..100 and width 200, values 25 and 75 both give 200 * 0.75 = 150.
            if (currentValue > mid) {
                delta = rangeEnd - currentValue;
            }

            if (isVertical)
                return bounds.Height * (0.5 + delta / rangeSize);
            return bounds.Width * (0.5 + delta / rangeSize);
        }

        return 0d;;
    }

    public IList<object> ConvertBack(object? value, Type[] targetTypes, object? parameter, CultureInfo culture) {
        throw new NotImplementedException();
    }
}
