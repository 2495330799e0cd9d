/*
 * Draws a 24x24 SVG badge for an equalizer preset and resets the selected band set to defaults.
 * GenerateSvg plots the gains of the band set at SelectedBandCollectionIndex on a logarithmic
 * frequency axis and joins them with quadratic curves. It clips the curve to a circle and adds a
 * 120-degree arc whose position comes from UniversalOnboardEqIndex. Reset and GenerateSvg both
 * read BandsCollection and SelectedBandCollectionIndex. An index outside the collection leaves
 * Reset with no effect and makes GenerateSvg fall back to DefaultSvg.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Controls.Composed.Audio;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;

namespace BELDATIX.Models.Audio.Devices;

/// <summary>
/// A view model class representing an equalizer preset with a curve chart and gauge preview.
/// This viewmodel dynamically generates the plot from the active bands and draws an indicator on the gauge.
/// </summary>
public partial class Alpha2EqualizerPreset : GeneralEqualizerPreset
{
    /// <summary>
    /// Fallback badge with a flat line along y=12 and the top arc, which is the same arc that
    /// indices 0 and 2 produce.
    /// </summary>
    private string DefaultSvg
    {
        get => """
            <svg width="24" height="24" viewBox="0 0 24 24" fill="none" xmlns="http://www.w3.org/2000/svg">
                <rect class="shaded" width="24" height="24" rx="12" />
                <rect class="shadowed" x="0.5" y="0.5" width="23" height="23" rx="11.5" />
                <path class="outlined" d="M1 12H6.5C7.24297 12 7.9804 12 8.71228 12C9.53784 12 10.3734 12 11.5 12C12.6266 12 13.2543 12 14.1588 12C15.2322 12 15.8209 12 17 12C18.1791 12 18.642 12 19.7 12C20.6595 12 21.7595 12 23 12" stroke-width="2" stroke-linecap="square"/>
                <path class="indicator" d="M2.5 6.5 A11.0 11.0 0 0 1 21.5 6.5" stroke="#F7B500" stroke-width="1.0" fill="none" />
            </svg>

            """;
    }

    /// <summary>
    /// Gets or sets the list of default 10-band equalizer bands used as a baseline for resetting.
    /// </summary>
    public List<EqualizerBand> DefaultEqualizerBands { get; set; }

    /// <summary>
    /// Gets or sets the user-defined display label for this preset entry.
    /// </summary>
    [ObservableProperty]
    private string _label = string.Empty;

    /// <summary>
    /// Initializes a new instance of the <see cref="Alpha2EqualizerPreset"/> class.
    /// </summary>
    public Alpha2EqualizerPreset() : base()
    {
        // Built once per instance. Reset later copies these band values into the selected band
        // set.
        DefaultEqualizerBands = GetDefault10BandsEqualizerCollection().ToList();
    }

    /// <inheritdoc />
    public override void Reset()
    {
        // An index of -1, or any other out-of-range index, makes Reset do nothing.
        if (SelectedBandCollectionIndex > -1 && SelectedBandCollectionIndex < BandsCollection.Count)
        {
            // For example, with 10 defaults and 12 selected bands the result is -2, so two bands
            // are removed. With 8 selected bands it is +2, so two new bands are added.
            int countDiff = DefaultEqualizerBands.Count - BandsCollection[SelectedBandCollectionIndex].Count;
            if (countDiff < 0) // Need to remove bands
            {
                // Removes bands from the front -countDiff times. Every remaining value is
                // overwritten by the copy loop below.
                for (int i = countDiff; i < 0; i++)
                {
                    BandsCollection[SelectedBandCollectionIndex].RemoveAt(0);
                }
            }
            else if (countDiff > 0) // Need to add bands
            {
                for (int i = countDiff; i > 0; i--)
                {
                    // New bands start default-constructed. The copy loop fills in their values.
                    BandsCollection[SelectedBandCollectionIndex].Add(new());
                }

            }

            // Setting values for each band by instructed value
            for (int i = 0; i < DefaultEqualizerBands.Count; i++)
            {
                // The band counts now match, so index i is valid in both lists. All four fields
                // are copied, so each band ends up equal to its default.
                BandsCollection[SelectedBandCollectionIndex][i].Gain = DefaultEqualizerBands[i].Gain;
                BandsCollection[SelectedBandCollectionIndex][i].QFactor = DefaultEqualizerBands[i].QFactor;
                BandsCollection[SelectedBandCollectionIndex][i].Frequency = DefaultEqualizerBands[i].Frequency;
                BandsCollection[SelectedBandCollectionIndex][i].BandType = DefaultEqualizerBands[i].BandType;
            }
        }
    }

    /// <inheritdoc />
    protected override void GenerateSvg()
    {
        // An invalid selection shows the default badge.
        if (SelectedBandCollectionIndex < 0 || SelectedBandCollectionIndex >= BandsCollection.Count)
        {
            Svg = DefaultSvg;
            return;
        }

        ObservableCollection<EqualizerBand> activeBands = BandsCollection[SelectedBandCollectionIndex]!;

        // Stopping on an empty set also keeps Max and Min from running on an empty sequence, which
        // would throw.
        if (activeBands is null || activeBands.Count == 0)
        {
            Svg = DefaultSvg;
            return;
        }

        string indicatorSvg = "";

        double startAngle, endAngle;
        StringBuilder curve = new StringBuilder();
        // The path starts at the left edge on the midline, (1,12).
        curve.Append($"M1 12");

        int maxFreq = activeBands.Max(o => o.Frequency);
        int minFreq = activeBands.Min(o => o.Frequency);

        // Precalculate coordinate points
        List<(double X, double Y)> points = new List<(double X, double Y)>();
        for (int i = 0; i < activeBands.Count; i++)
        {
            var band = activeBands[i];
            // Log-scale position between 0 and 1. For example, with a 31 Hz minimum and a 16000 Hz
            // maximum, 31 Hz maps to 0 and 16000 Hz maps to 1.
            double fraction = Math.Log10((double)band.Frequency / (double)minFreq) / Math.Log10((double)maxFreq / (double)minFreq);
            // Maps the fraction onto x from 1 to 23, so a fraction of 0.5 gives x=12.
            double x = 1 + fraction * (23 - 1);
            // Maps gains from -12 to +12 onto 0 to 1, then inverts the result so higher gain draws
            // higher. +12 gives y=2, 0 gives 12, and 6 gives 0.75 and so y=7.
            double normalized = (band.Gain + 12.0) / 24.0;
            double y = 22.0 - (normalized * (22.0 - 2.0));

            // Clamping keeps out-of-range gains inside the badge. A gain of 18 would give y=-3,
            // which is clamped to 2.
            x = Math.Max(1.0, Math.Min(23.0, x));
            y = Math.Max(2.0, Math.Min(22.0, y));

            points.Add((x, y));
        }

        if (points.Count > 0)
        {
            // Invariant culture makes SVG decimals use '.' whatever the user's locale is.
            curve.AppendFormat(CultureInfo.InvariantCulture, "L{0:F1} {1:F1}", points[0].X, points[0].Y);
            for (int i = 1; i < points.Count; i++)
            {
                var currentPoint = points[i];
                var prevPoint = points[i - 1];

                // The last segment ends exactly on the final point. Its control point is the
                // horizontal midpoint at the previous point's height.
                if (i == points.Count - 1)
                {
                    curve.AppendFormat(CultureInfo.InvariantCulture, " Q{0:F1} {1:F1} {2:F1} {3:F1}",
                        (prevPoint.X + currentPoint.X) / 2, prevPoint.Y,
                        currentPoint.X, currentPoint.Y);
                }
                else
                {
                    // Each interior point serves as a control point, and each segment ends midway
                    // to the next point. This keeps the curve smooth, and the curve passes near
                    // the interior points rather than through them.
                    var nextPoint = points[i + 1];
                    double controlX = currentPoint.X;
                    double controlY = currentPoint.Y;
                    double endX = (currentPoint.X + nextPoint.X) / 2;
                    double endY = (currentPoint.Y + nextPoint.Y) / 2;

                    curve.AppendFormat(CultureInfo.InvariantCulture, " Q{0:F1} {1:F1} {2:F1} {3:F1}",
                        controlX, controlY, endX, endY);
                }
            }
        }

        // Closes the path at the right edge on the midline, (23,12).
        curve.Append($"L{23} {12}");


        // Calculate positions for indicator based on UniversalOnboardEqIndex
        switch (UniversalOnboardEqIndex)
        {
            // Angles are in degrees, and SVG's y axis points down, so 90 is the bottom. 210→330 is
            // the top arc, 90→210 the left arc, and 330→90 the right arc.
            case 0:
                startAngle = 210;
                endAngle = 330;
                break;
            case 1:
                startAngle = 90;
                endAngle = 210;
                break;
            case 2:
                startAngle = 210;
                endAngle = 330;
                break;
            case 3:
                startAngle = 330;
                endAngle = 90;
                break;
            default:
                startAngle = 210;
                endAngle = 330;
                break;
        }
        // Converts the angles from degrees to radians for Cos and Sin.
        double startRad = startAngle * Math.PI / 180;
        double endRad = endAngle * Math.PI / 180;
        double indicatorRadius = 11.0;
        // At 210° this gives (12 − 9.5, 12 − 5.5) ≈ (2.5, 6.5), the same start point as
        // DefaultSvg.
        double startX = 12 + indicatorRadius * Math.Cos(startRad);
        double startY = 12 + indicatorRadius * Math.Sin(startRad);
        double endX2 = 12 + indicatorRadius * Math.Cos(endRad);
        double endY2 = 12 + indicatorRadius * Math.Sin(endRad);

        // The large-arc flag is 0 because each arc spans 120°. Sweep 1 draws the arc in the
        // direction of increasing angle.
        indicatorSvg = FormattableString.Invariant($"""<path class="indicator" d="M{startX:F1} {startY:F1} A{indicatorRadius:F1} {indicatorRadius:F1} 0 0 1 {endX2:F1} {endY2:F1}" stroke="#F7B500" stroke-width="1.0" fill="none" />""");

        // Generate the output SVG string
        var thirdSvg = new StringBuilder();
        thirdSvg.AppendLine($"""<svg width="{24}" height="{24}" viewBox="0 0 {24} {24}" fill="none" xmlns="http://www.w3.org/2000/svg">""");
        thirdSvg.AppendLine($"    <defs>");
        thirdSvg.AppendLine($"        <clipPath id=\"circleClip\">");
        // This clip circle keeps the thick curve inside the round badge.
        thirdSvg.AppendLine($"            <circle cx=\"{12}\" cy=\"{12}\" r=\"{11}\" />");
        thirdSvg.AppendLine($"        </clipPath>");
        thirdSvg.AppendLine($"    </defs>");
        thirdSvg.AppendLine($"""    <rect class="filled" width="{24}" height="{24}" rx="{12}" />""");
        thirdSvg.AppendLine($"""    <rect class="shaded" x="1" y="1" width="{22}" height="{22}" rx="{11}" />""");
        // Elements paint in order, so the shadowed ring is drawn over the curve and the indicator
        // is drawn on top of everything.
        thirdSvg.AppendLine($"""    <path class="outlined" d="{curve}" stroke-width="2" stroke-linecap="round" clip-path="url(#circleClip)"/>""");
        thirdSvg.AppendLine($"""    <rect class="shadowed" x="1" y="1" width="{22}" height="{22}" rx="{11}" />""");
        thirdSvg.AppendLine($"    {indicatorSvg}");
        thirdSvg.AppendLine("</svg>");

        Svg = thirdSvg.ToString();
    }
}
