/*
 * Names hue, saturation, lightness and opacity as separate color components.
 */
namespace BELDATIX.Controls.Sliders;

public enum HslColorComponents
{
    Hue,
    Saturation,
    Lightness,
    Opacity,
}
