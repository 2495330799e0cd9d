/*
 * Colors one segment of a volume meter from the current level, the segment's onset percentage and
 * the maximum level. When the level as a percentage of the maximum exceeds the onset, it returns a
 * dim translucent brush. Otherwise it returns a colored brush, graded green, yellow or red by
 * loudness unless a fourth value turns grading off. The brushes are static and shared by every
 * call.
 */
using Avalonia.Data.Converters;
using Avalonia.Media;
using System;
using System.Collections.Generic;
using System.Globalization;


namespace BELDATIX.Controls.Converters
{
    public class VolumeLevelToBrushConverter : IMultiValueConverter
    {
        public static readonly VolumeLevelToBrushConverter Instance = new VolumeLevelToBrushConverter();

        private static readonly SolidColorBrush GreenBrush = new SolidColorBrush(Color.FromRgb(109, 212, 0), 1);
        private static readonly SolidColorBrush YellowBrush = new SolidColorBrush(Color.FromRgb(247, 181, 0), 1);
        private static readonly SolidColorBrush RedBrush = new SolidColorBrush(Color.FromRgb(255, 0, 0), 1);
        /// <summary>
        /// Black at alpha 102 of 255 (40%) serves as both the unlit brush and the fallback brush.
        /// </summary>
        private static readonly SolidColorBrush TransparentBrush = new SolidColorBrush(Color.FromArgb(102, 0, 0, 0), 1);

        /// <summary>
        /// Determine the brush to use for the supplied volume level
        /// </summary>
        /// <param name="values">List of values in order: int: level, double: onset, int: max level, bool: color to yellow/red</param>
        public object Convert(IList<object?> values, Type targetType, object parameter, CultureInfo culture)
        {
            // The first three values must be an int, a double and an int. A wrong count or type
            // yields the unlit brush.
            if(values.Count >= 3)
            {
                if(values[0] is int lvl)
                {
                    if(values[1] is double onset)
                    {
                        if(values[2] is int maxLvl)
                        {
                            bool applyYellowAndRed = true;

                            // Grading defaults to on and changes only when a fourth value is a
                            // bool.
                            if(values.Count > 3 && values[3] is bool temp)
                            {
                                applyYellowAndRed = temp;
                            }

                            // Division is in double arithmetic, so a maxLvl of 0 does not throw a
                            // divide-by-zero exception. For example, a level of 3 with a maximum
                            // of 4 gives 75.
                            double adjustedVolLevel = ((double)lvl / (double)maxLvl) * 100;

                            if (adjustedVolLevel > onset)
                            {
                                return TransparentBrush;
                            }
                            else
                            {
                                if(applyYellowAndRed)
                                {
                                    // Grading uses the level's percentage, not the onset: below 65
                                    // is green, 65 up to but not including 88 is yellow, and 88 or
                                    // more is red. For example, 3 of 4 is 75, so with onset 80 the
                                    // segment is lit yellow.
                                    if (adjustedVolLevel < 65)
                                    {
                                        return GreenBrush;
                                    }
                                    else if (adjustedVolLevel < 88)
                                    {
                                        return YellowBrush;
                                    }
                                    else
                                    {
                                        return RedBrush;
                                    }
                                }
                                else
                                {
                                    return GreenBrush;
                                }
                            }
                        }
                    }
                }
            }

            return TransparentBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
