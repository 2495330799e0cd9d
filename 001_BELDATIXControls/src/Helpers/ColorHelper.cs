/*
 * Color utilities: a per-channel soft-light blend of a blend color over a base color, composited
 * with straight alpha, and a lookup of the theme accent color with a fixed fallback.
 */
using Avalonia;
using Avalonia.Media;
using System;

namespace BELDATIX.Controls.Helpers;

internal class ColorHelper
{
    /// <summary>
    /// Blend two colors using soft-light blending
    /// </summary>
    /// <param name="color1">The base color</param>
    /// <param name="color2">The blend color</param>
    /// <returns>The blended color</returns>
    public static Color SoftLightBlend(Color color1, Color color2)
    {
        double a = (double)color1.A / 255;
        double r = (double)color1.R / 255;
        double g = (double)color1.G / 255;
        double b = (double)color1.B / 255;

        double a2 = (double)color2.A / 255;
        double r2 = (double)color2.R / 255;
        double g2 = (double)color2.G / 255;
        double b2 = (double)color2.B / 255;

        double finalR, finalG;
        double finalB = 0;

        // Apply soft-light blending formula
        if (r2 <= 0.5)
        {
            // Example: a blend channel of exactly 0.5 gives 2·r·0.5 + r²·0 = r, leaving the base
            // channel unchanged, while values below 0.5 darken through the r² term.
            finalR = (2 * r * r2) + (r * r) * (1 - (2 * r2));
        }
        else
        {
            // Above 0.5 the square-root term lightens; r is in 0..1, so Math.Sqrt never sees a
            // negative.
            finalR = (2 * r * (1 - r2)) + Math.Sqrt(r) * ((2 * r2) - 1);
        }

        if (g2 <= 0.5)
        {
            finalG = (2 * g * g2) + (g * g) * (1 - (2 * g2));
        }
        else
        {
            finalG = (2 * g * (1 - g2)) + Math.Sqrt(g) * ((2 * g2) - 1);
        }

        if (b2 <= 0.5)
        {
            finalB = (2 * b * b2) + (b * b) * (1 - (2 * b2));
        }
        else
        {
            finalB = (2 * b * (1 - b2)) + Math.Sqrt(b) * ((2 * b2) - 1);
        }

        // Apply to background color with alpha channel blending
        finalR = (a2 * finalR) + ((a * (1 - a2)) * r);
        finalG = (a2 * finalG) + ((a * (1 - a2)) * g);
        finalB = (a2 * finalB) + ((a * (1 - a2)) * b);

        // outA is the over-operator alpha; example: a = 1, a2 = 0.5 gives 0.5 + 1·0.5 = 1.
        double outA = a2 + (a * (1 - a2));
        // Dividing by outA turns the alpha-weighted sums back into straight color; when both
        // alphas are zero the channels stay zero.
        if (outA > 0)
        {
            finalR /= outA;
            finalG /= outA;
            finalB /= outA;
        }

        // The byte casts truncate rather than round, so 0.999 becomes 254.
        return Color.FromArgb((byte)((a2 + (a * (1 - a2))) * 255), (byte)(finalR * 255), (byte)(finalG * 255), (byte)(finalB * 255));
    }

    internal static Color GetSystemColor()
    {
        // The fallback is used when Application.Current has no SystemAccentColor resource for the
        // active theme variant, or when that resource is not a Color.
        if (Application.Current!.TryGetResource("SystemAccentColor", Application.Current.ActualThemeVariant, out var value) && value is Color color)
            return color;

        return Color.FromRgb(0, 120, 212);
    }
}
