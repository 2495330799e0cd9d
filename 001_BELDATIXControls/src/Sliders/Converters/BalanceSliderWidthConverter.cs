/*
 * Computes the length of a balance fill that grows from the middle of the track toward one side
 * only, and returns 0 on the other side. It needs six values in this order: value, range start,
 * range end, bounds, reversed flag and vertical flag. Any other count or type yields 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Avalonia;
using Avalonia.Data.Converters;

namespace BELDATIX.Controls.Sliders.Converters;

public class BalanceSliderWidthConverter : IMultiValueConverter {
    /// <summary>
    /// The converter keeps no state, so this one object can serve every binding.
    /// </summary>
    public static readonly BalanceSliderWidthConverter Instance = new();

    public object Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture) {
        if (values.Count == 6
            && values[0] is double currentValue
            && values[1] is double rangeStart
            && values[2] is double rangeEnd
            && values[3] is Rect bounds
            && values[4] is bool isReversed
            && values[5] is bool isVertical) {

            var rangeSize = rangeEnd - rangeStart;
            var delta = currentValue - rangeStart;

            var mid = (rangeStart + rangeEnd) / 2;
            
            // A reversed slider fills only below the midpoint. For range 0..100, value 25 and
            // width 200, the result is 200 * (0.5 - 0.25) = 50.
            if (isReversed) {
                if (currentValue >= mid)
                    return 0d;

                if (isVertical)
                    return bounds.Height * (0.5 - delta / rangeSize);
                return bounds.Width * (0.5 - delta / rangeSize);
            }

            // Otherwise it fills only above the midpoint. Value 75 gives 200 * (0.75 - 0.5) = 50.
            if(currentValue <= mid)
                return 0d;

            if (isVertical)
                return bounds.Height * (delta / rangeSize - 0.5);
            return bounds.Width * (delta / rangeSize - 0.5);
        }

        return 0d;
    }
}
