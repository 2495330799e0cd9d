using System;
using Avalonia.Media;

namespace BELDATIX.Controls.Commons
{
    /// <summary>
    /// Colour arithmetic shared by the colour controls and effects.
    /// </summary>
    public static class ColorUtils
    {
        /// <summary>
        /// The colour a fraction t of the way from one colour to the other, channel by channel
        /// (alpha included): t = 0 gives from, t = 1 gives to.
        /// </summary>
        public static Color InterpolateColor(Color from, Color to, double t)
        {
            t = Math.Clamp(t, 0, 1);
            byte Lerp(byte a, byte b) => (byte)Math.Round(a + (b - a) * t);
            return Color.FromArgb(Lerp(from.A, to.A), Lerp(from.R, to.R), Lerp(from.G, to.G), Lerp(from.B, to.B));
        }
    }
}
