/*
 * Holds shared static converters that controls bind against: two calculators that spread items
 * evenly across a bounding rectangle, an enabled-to-opacity mapping, emptiness tests for sequences
 * and zero tests for boxed numbers. Each converter is a stateless field built from a lambda, so
 * one instance serves every binding. The spacing pair take three bound values in order: the item
 * sequence, the container Rect and the per-item size as a string. They fall back to 0 whenever any
 * of these is missing or of the wrong type.
 */
using Avalonia.Data.Converters;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace BELDATIX.Controls.Converters
{
    /// <summary>
    /// Static class to store various converters useful to controls it defines
    /// </summary>
    public static class ControlConverters
    {
        /// <summary>
        /// Converter that calculates uniform spacing for a list of items based on available height.
        /// <br/>
        /// Parameter is expected to be the total height of the collection item controls
        /// </summary>
        public static readonly IMultiValueConverter VerticalUniformSpacing = new FuncMultiValueConverter<object, double>(values =>
        {
            // More than two values are required, and only the first three are read; any extra
            // values are ignored.
            if (values.Count() > 2)
            {
                if (values.ElementAt(0) is IEnumerable<object> items)
                {
                    if (values.ElementAt(1) is Avalonia.Rect bounds)
                    {
                        if (values.ElementAt(2) is string parameter)
                        {
                            double itemsHeight = 0;

                            // A size string that does not parse gives 0 spacing rather than an
                            // error. This overload of TryParse uses the current culture.
                            if (!double.TryParse(parameter, out itemsHeight))
                            {
                                return 0;
                            }

                            // With one item or none there is no gap to divide, so control falls
                            // through to the final 0.
                            if (items.Count() > 1)
                            {
                                // Example: 4 items of height 20 in a rect 200 high give (200 - 80)
                                // / 3 = 40 between items. Items taller than the rect give a
                                // negative result.
                                return (bounds.Height - (items.Count() * itemsHeight)) / (items.Count() - 1);
                            }
                        }
                    }
                }
            }

            return 0;
        });

        /// <summary>
        /// Converter that calculates uniform spacing for a list of items based on available width.
        /// <br/>
        /// Parameter is expected to be the total width of the collection item controls
        /// </summary>
        public static readonly IMultiValueConverter HorizontalUniformSpacing = new FuncMultiValueConverter<object, double>(values =>
        {
            if (values.Count() > 2)
            {
                if (values.ElementAt(0) is IEnumerable<object> items)
                {
                    if (values.ElementAt(1) is Avalonia.Rect bounds)
                    {
                        if (values.ElementAt(2) is string parameter)
                        {
                            double itemsWidth = 0;

                            if (!double.TryParse(parameter, out itemsWidth))
                            {
                                return 0;
                            }

                            if (items.Count() > 1)
                            {
                                // Same rule applied to Width: 3 items of width 50 in a rect 300
                                // wide give (300 - 150) / 2 = 75.
                                return (bounds.Width - (items.Count() * itemsWidth)) / (items.Count() - 1);
                            }
                        }
                    }
                }
            }

            return 0;
        });

        public static readonly IValueConverter BoolToOpacity = new FuncValueConverter<bool, double>(value =>
        {
            // False maps to 0.4 opacity and true to full opacity.
            return value ? 1.0 : 0.4;
        });

        public static readonly IValueConverter ListIsEmpty = new FuncValueConverter<IEnumerable, bool>(value =>
        {
            // Only the first element is probed, so the test stops after one MoveNext instead of
            // walking the whole sequence.
            return value.GetEnumerator().MoveNext() == false;
        });

        public static readonly IValueConverter ListIsNotEmpty = new FuncValueConverter<IEnumerable, bool>(value =>
        {
            return value.GetEnumerator().MoveNext() == true;
        });

        public static readonly IValueConverter NumberIsZero = new FuncValueConverter<object, bool>(value =>
        {
            // Only int, long, double, float and decimal are recognised. Any other type, including
            // narrower integers such as short or byte, reports false.
            if (value is int intValue)
            {
                return intValue == 0;
            }
            else if (value is long longValue)
            {
                return longValue == 0L;
            }
            else if (value is double doubleValue)
            {
                return doubleValue == 0.0;
            }
            else if (value is float floatValue)
            {
                return floatValue == 0.0f;
            }
            else if (value is decimal decimalValue)
            {
                return decimalValue == 0.0m;
            }
            return false;
        });

        public static readonly IValueConverter NumberIsNotZero = new FuncValueConverter<object, bool>(value =>
        {
            // This is not a strict negation of NumberIsZero: an unrecognised type gives false here
            // too, so both converters can return false for the same value.
            if (value is int intValue)
            {
                return intValue != 0;
            }
            else if (value is long longValue)
            {
                return longValue != 0L;
            }
            else if (value is double doubleValue)
            {
                return doubleValue != 0.0;
            }
            else if (value is float floatValue)
            {
                return floatValue != 0.0f;
            }
            else if (value is decimal decimalValue)
            {
                return decimalValue != 0.0m;
            }
            return false;
        });
    }
}
