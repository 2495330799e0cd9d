/*
 * Produces the offset for a centered fill once the value passes the midpoint of its range. The
 * offset is a left margin on a horizontal track and a bottom margin on a vertical one. It needs
 * five values in this order: value, range start, range end, bounds and vertical flag. For any
 * other input, or a value at or below the midpoint, it returns an empty Thickness.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Avalonia.Data;
using Avalonia.Data.Converters;

namespace BELDATIX.Controls.Sliders.Converters;

public class CenteredBalanceSliderMarginConverter : IMultiValueConverter {
    public static readonly CenteredBalanceSliderMarginConverter Instance = new();

    public object Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture) {
        if (values.Count == 5
            && values[0] is double currentValue
            && values[1] is double rangeStart
            && values[2] is double rangeEnd
            && values[3] is Avalonia.Rect bounds
            && values[4] is bool isVertical) {

            var rangeSize = rangeEnd - rangeStart;
            var newRangeStart = currentValue - rangeStart;
            var mid = (rangeStart + rangeEnd) / 2;

            if(currentValue <= mid)
                return new Avalonia.Thickness();

            if(currentValue > mid) {
                // Above the midpoint, distance is measured from the range end. For range 0..100,
                // value 75 and width 200, the left margin is 200 * (0.5 - 25/100) = 50.
                newRangeStart = rangeEnd - currentValue;
            }

            // Vertical tracks take the offset as a bottom margin instead of a left one.
            if (isVertical)
                return new Avalonia.Thickness(0, 0, 0, bounds.Height * (0.5 - newRangeStart / rangeSize));
            return new Avalonia.Thickness(bounds.Width * (0.5 - newRangeStart / rangeSize), 0, 0, 0);
        }

        return new Avalonia.Thickness();
    }
}
