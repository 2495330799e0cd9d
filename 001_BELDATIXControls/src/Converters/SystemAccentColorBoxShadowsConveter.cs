/*
 * Turns a box-shadow string whose color is omitted, or given only as an opacity, into BoxShadows
 * painted in the application's SystemAccentColor resource. The string is split on whitespace. With
 * four parts, the whole string is parsed with the accent color appended. With a fifth part, that
 * part sets the accent color's alpha. Other part counts, or a value that is not a string, give
 * null.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data.Converters;
using Avalonia.Media;
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace BELDATIX.Controls.Converters
{
    public class SystemAccentColorBoxShadowsConveter : IValueConverter
    {
        public static readonly SystemAccentColorBoxShadowsConveter Instance = new SystemAccentColorBoxShadowsConveter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is string shadowString)
            {
                string[] shadowParts = Regex.Split(shadowString.Trim(), @"\s+");

                if(shadowParts.Length < 4 || shadowParts.Length > 5)
                {
                    return null;
                }

                // The lookup result is not checked, so the cast needs the resource to exist and to
                // be a Color.
                Application.Current.TryGetResource("SystemAccentColor", out object? sysAccentObj);
                Color sysAccent = (Color)sysAccentObj;

                if(shadowParts.Length == 4)
                {
                    // The accent color keeps its own alpha and is appended after the original
                    // text.
                    return new BoxShadows(BoxShadow.Parse($"{shadowString} {sysAccent}"));
                }
                else if(shadowParts.Length == 5)
                {
                    byte alpha = 255;

                    // Could be a hex opacity
                    if (shadowParts[4].IndexOf(".") < 0)
                    {
                        if (shadowParts[4].IndexOf("x", StringComparison.InvariantCultureIgnoreCase) > -1)
                        {
                            alpha = System.Convert.ToByte(shadowParts[4], 16);
                        }
                        else
                        {
                            alpha = System.Convert.ToByte(shadowParts[4]);
                        }
                    }
                    else
                    {
                        // A part with a dot is a 0 to 1 fraction parsed with the invariant
                        // culture: 0.5 gives (byte)127.5 = 127. Fractions that are out of range or
                        // do not parse leave alpha at 255.
                        if(float.TryParse(shadowParts[4], NumberStyles.Float, CultureInfo.InvariantCulture, out float alphaTemp))
                        {
                            if(alphaTemp >= 0 && alphaTemp <= 1)
                            {
                                alpha = (byte)(255f * alphaTemp);
                            }
                        }
                    }

                    sysAccent = new Color(alpha, sysAccent.R, sysAccent.G, sysAccent.B);
                    // Only the first four parts are reused, so the opacity text is replaced by the
                    // accent color carrying the new alpha.
                    return new BoxShadows(BoxShadow.Parse($"{shadowParts[0]} {shadowParts[1]} {shadowParts[2]} {shadowParts[3]} {sysAccent}"));
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
