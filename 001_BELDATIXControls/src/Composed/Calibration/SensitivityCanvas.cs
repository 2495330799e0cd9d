/*
 * Maps an input of 0..100 to an output of 0..100 and draws the resulting curve. Output clamps the
 * input against Minimum and Maximum, scales it to t in 0..1, and then shapes t by Shape. Custom
 * interpolates linearly between CustomPoints. Render samples Output at evenly spaced inputs and
 * strokes them as one open polyline, and any change to the five properties redraws it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace BELDATIX.Controls.Composed.Calibration;

/// <summary>
/// The response graph of a sensitivity setting on a 0..100 by 0..100 grid: the output is 0 up to
/// Minimum, follows the shape's curve up to Maximum and stays at 100 above it. Custom follows
/// CustomPoints, spread evenly over the range.
/// </summary>
public class SensitivityCanvas : Control
{
    /// <summary>
    /// Segment count of the polyline, so 101 samples are taken, at inputs 0, 1, …, 100.
    /// </summary>
    private const int CurvePoints = 100;

    public static readonly StyledProperty<SensitivityShape> ShapeProperty =
        AvaloniaProperty.Register<SensitivityCanvas, SensitivityShape>(nameof(Shape));

    public static readonly StyledProperty<double> MinimumProperty =
        AvaloniaProperty.Register<SensitivityCanvas, double>(nameof(Minimum));

    /// <summary>
    /// The default Maximum of 100 makes the curve span the whole input range until it is set.
    /// </summary>
    public static readonly StyledProperty<double> MaximumProperty =
        AvaloniaProperty.Register<SensitivityCanvas, double>(nameof(Maximum), 100);

    public static readonly StyledProperty<IEnumerable<int>?> CustomPointsProperty =
        AvaloniaProperty.Register<SensitivityCanvas, IEnumerable<int>?>(nameof(CustomPoints));

    public static readonly StyledProperty<IBrush?> StrokeProperty =
        AvaloniaProperty.Register<SensitivityCanvas, IBrush?>(nameof(Stroke));

    static SensitivityCanvas()
    {
        // Each of these properties feeds Output or the pen, so a change must invalidate the
        // drawing.
        AffectsRender<SensitivityCanvas>(ShapeProperty, MinimumProperty, MaximumProperty, CustomPointsProperty, StrokeProperty);
    }

    public SensitivityShape Shape
    {
        get => GetValue(ShapeProperty);
        set => SetValue(ShapeProperty, value);
    }

    public double Minimum
    {
        get => GetValue(MinimumProperty);
        set => SetValue(MinimumProperty, value);
    }

    public double Maximum
    {
        get => GetValue(MaximumProperty);
        set => SetValue(MaximumProperty, value);
    }

    public IEnumerable<int>? CustomPoints
    {
        get => GetValue(CustomPointsProperty);
        set => SetValue(CustomPointsProperty, value);
    }

    public IBrush? Stroke
    {
        get => GetValue(StrokeProperty);
        set => SetValue(StrokeProperty, value);
    }

    /// <summary>
    /// The output (0..100) for an input (0..100).
    /// </summary>
    public double Output(double input)
    {
        // Minimum is checked first, so an input equal to Minimum gives 0 even when Maximum is not
        // above Minimum.
        if (input <= Minimum)
            return 0;
        // Treating Maximum <= Minimum as saturated keeps the division on the next line from using
        // a zero or negative span.
        if (input >= Maximum || Maximum <= Minimum)
            return 100;
        // Example: Minimum 20, Maximum 80 and input 50 give t 0.5, which yields 25 for Smooth,
        // about 70.7 for Aggressive and 50 for the default linear arm.
        double t = (input - Minimum) / (Maximum - Minimum);
        return 100 * Shape switch
        {
            SensitivityShape.Smooth => t * t,
            SensitivityShape.Aggressive => Math.Sqrt(t),
            SensitivityShape.Custom => Custom(t),
            _ => t,
        };
    }

    private double Custom(double t)
    {
        // Enumerated again on each call; with no points or a single point, the curve falls back to
        // linear.
        var points = CustomPoints?.ToArray();
        if (points == null || points.Length < 2)
            return t;
        // Example: points [0, 50, 100] with t 0.75 give position 1.5, index 1 and fraction 0.5, so
        // 50 + 50 × 0.5 = 75, returned as 0.75.
        double position = t * (points.Length - 1);
        // The clamp keeps index + 1 inside the array.
        int index = Math.Min((int)position, points.Length - 2);
        double fraction = position - index;
        // Points are on the 0..100 scale, so dividing by 100 returns the same 0..1 range as the
        // other shapes.
        return (points[index] + (points[index + 1] - points[index]) * fraction) / 100;
    }

    public override void Render(DrawingContext context)
    {
        base.Render(context);
        // Nothing is drawn before layout gives the control a size.
        if (Bounds.Width <= 0 || Bounds.Height <= 0)
            return;

        var geometry = new StreamGeometry();
        using (var g = geometry.Open())
        {
            for (int i = 0; i <= CurvePoints; i++)
            {
                double input = 100.0 * i / CurvePoints;
                // Y is flipped, so output 100 sits at the top edge and output 0 at the bottom.
                var point = new Point(Bounds.Width * input / 100, Bounds.Height * (1 - Output(input) / 100));
                if (i == 0)
                    g.BeginFigure(point, false);
                else
                    g.LineTo(point);
            }
        }
        // Uses Stroke if set; otherwise the application's SystemAccentColor for the current theme
        // variant; otherwise white.
        var stroke = Stroke ?? (Application.Current?.TryGetResource("SystemAccentColor", ActualThemeVariant, out var accent) == true && accent is Color color
            ? new SolidColorBrush(color)
            : Brushes.White);
        // The geometry is stroked with a 2-pixel pen and no fill.
        context.DrawGeometry(null, new Pen(stroke, 2), geometry);
    }
}
