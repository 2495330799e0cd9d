/*
 * Gives two slider directions. Start2End comes first, so it is the default value.
 */
namespace BELDATIX.Controls.Sliders;

public enum SliderDirection
{
	Start2End,
	End2Start,
}
