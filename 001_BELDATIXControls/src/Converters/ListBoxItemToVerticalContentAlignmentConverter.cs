/*
 * Picks a list box item's vertical content alignment from its position: the first item aligns to
 * the top, the last to the bottom and every other item to the centre. The values are the item and
 * the item sequence. Any other input returns Center.
 */
using Avalonia.Data.Converters;
using Avalonia.Layout;
using System;
using System.Collections.Generic;
using System.Linq;


namespace BELDATIX.Controls.Converters
{
    public class ListBoxItemToVerticalContentAlignmentConverter : IMultiValueConverter
    {
        public static readonly ListBoxItemToVerticalContentAlignmentConverter Instance = new ListBoxItemToVerticalContentAlignmentConverter();

        public object Convert(IList<object?> values, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Count == 2)
            {
                if (values[1] is IEnumerable<object> items)
                {
                    object? item = values[0];
                    int index = items.ToList().IndexOf(item);
                    int count = items.Count();

                    // The first check wins, so a single-item list aligns to Top. An item that is
                    // not found (index -1) is centred.
                    if (index == 0)
                    {
                        return VerticalAlignment.Top;
                    }
                    else if (index == (count-1))
                    {
                        return VerticalAlignment.Bottom;
                    }
                }
            }

            return VerticalAlignment.Center;
        }
    }
}
