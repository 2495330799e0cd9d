/*
 * Turns a slider value into the length of a fill measured from the start of the track, in
 * proportion to where the value sits in its range. It needs five values in this order: value,
 * range start, range end, bounds and vertical flag. Otherwise it returns 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Avalonia;
using Avalonia.Data.Converters;

namespace BELDATIX.Controls.Sliders.Converters;

public class SliderWidthConverter : IMultiValueConverter {
    public static readonly SliderWidthConverter Instance = new();

    public object Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture) {
        if (values.Count == 5
            && values[0] is double currentValue
            && values[1] is double rangeStart
            && values[2] is double rangeEnd
            && values[3] is Rect bounds
            && values[4] is bool isVertical) {

            var rangeSize = rangeEnd - rangeStart;
            var delta = currentValue - rangeStart;

            if (isVertical) {
                // An empty range yields the full height instead of dividing by zero.
                if (rangeSize == 0)
                    return bounds.Height;

                // For range 0..100, value 30 and height 200, the result is 200 * 30/100 = 60.
                // Values outside the range are not clamped.
                return bounds.Height * (delta / rangeSize);
            }

            if (rangeSize == 0)
                return bounds.Width;

            return bounds.Width * (delta / rangeSize);
        }

        return 0d;
    }
}
