/*
 * Computes one list box item's height so that the items share the container's height, with the
 * first and last items each getting half a share. The three values are the item, the item sequence
 * and the container Rect. Any other shape of input returns 32.
 */
using Avalonia;
using Avalonia.Data.Converters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELDATIX.Controls.Converters
{
    public class ListBoxItemToHeightConverter : IMultiValueConverter
    {
        public static readonly ListBoxItemToHeightConverter Instance = new ListBoxItemToHeightConverter();

        public object Convert(IList<object?> values, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Count == 3)
            {
                if (values[1] is IEnumerable<object> items)
                {
                    if (values[2] is Rect bounds)
                    {
                        object? item = values[0];
                        int index = items.ToList().IndexOf(item);
                        int count = items.Count();

                        if (count == 1)
                        {
                            return bounds.Height;
                        }

                        // Example: 5 items in a rect 200 high give 200 / 4 = 50 for middle items
                        // and 25 for each end, which totals 200. An item that is not found has
                        // index -1 and takes a full share.
                        if (index == 0 || index == (count - 1))
                        {
                            return bounds.Height / (count-1) / 2;
                        }
                        else
                        {
                            return bounds.Height / (count - 1);
                        }
                    }
                }
            }

            return 32d;
        }
    }
}
