/*
 * Makes ColorSlider reuse the styles and control template that the theme defines for Slider.
 */
using Avalonia.Controls;
using System;

namespace BELDATIX.Controls.Sliders
{
    public partial class ColorSlider : Slider
    {
        /// <summary>
        /// Without this override, Avalonia would look for styles keyed to ColorSlider.
        /// </summary>
        protected override Type StyleKeyOverride => typeof(Slider);
    }
}
