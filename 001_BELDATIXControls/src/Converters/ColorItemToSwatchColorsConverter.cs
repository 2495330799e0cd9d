/*
 * Builds an observable list of plain colors from a ColorItem so a swatch can show it. How many
 * stops are copied depends on the item's ColorType, and any input that is not a ColorItem yields
 * null. One shared Instance serves bindings, and ConvertBack throws.
 */
using Avalonia.Data;
using Avalonia.Data.Converters;
using BELDATIX.Controls.Colors;
using System;
using System.Collections.ObjectModel;
using System.Globalization;


namespace BELDATIX.Controls.Converters
{
    public class ColorItemToSwatchColorsConverter : IValueConverter
    {
        public static readonly ColorItemToSwatchColorsConverter Instance = new ColorItemToSwatchColorsConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ColorItem colorItem)
            {
                ObservableCollection<Avalonia.Media.Color> colors = [];

                // Solid copies only the first stop and Dual the first two, so those cases need
                // Colors to hold at least that many entries. Gradient copies every stop in order.
                // A ColorType outside these three returns an empty list.
                switch (colorItem.ColorType)
                {
                    case ColorType.Solid:
                        colors.Add(colorItem.Colors[0].Color);
                        break;
                    case ColorType.Dual:
                        colors.Add(colorItem.Colors[0].Color);
                        colors.Add(colorItem.Colors[1].Color);
                        break;
                    case ColorType.Gradient:
                        foreach (ColorStop stop in colorItem.Colors)
                        {
                            colors.Add(stop.Color);
                        }
                        break;
                }

                return colors;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
