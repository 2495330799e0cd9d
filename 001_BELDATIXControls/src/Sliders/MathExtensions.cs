using System;

namespace BELDATIX.Controls.Sliders;

/// <summary>
/// Comparisons of slider values that treat values closer than a tiny epsilon as equal, so a
/// value that only differs by rounding does not count as moved past a tick.
/// </summary>
internal static class MathExtensions
{
    private const double Epsilon = 1e-9;

    public static bool AreClose(double value, double other) => Math.Abs(value - other) <= Epsilon;

    public static bool GreaterThan(this double value, double other) => value > other && !AreClose(value, other);

    public static bool LessThan(this double value, double other) => value < other && !AreClose(value, other);

    public static bool GreaterThanOrClose(double value, double other) => value > other || AreClose(value, other);
}
