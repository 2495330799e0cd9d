/*
 * Builds theme-aware solid brushes from a fixed table of color resource keys and opacities,
 * binding each brush's color to this control's resource lookup so it follows resource changes, and
 * applying reduced opacity where the table asks for it.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Media;

namespace BELDATIX.Controls.Composed.Audio
{
    public partial class AdvancedEqualizerPanel : UserControl
    {
        /// <summary>
        /// Table position is the brush's index in the result; repeated keys still yield separate
        /// brushes.
        /// </summary>
        private static readonly (string ColorKey, double Opacity)[] ResourceBrushColors =
        {
            ("ColorNeutral600", 1.0),
            ("ColorBrandBlack", 0.05),
            ("ColorShadesBlack30", 1.0),
            ("ColorBrandBlack", 0.05),
            ("ColorShadesBlack20", 1.0),
            ("ColorBrandBlack", 0.05),
            ("ColorNeutral900", 1.0),
            ("ColorNeutral600", 1.0),
            ("ColorNeutral900", 1.0),
            ("ColorShadesBlack20", 1.0),
            ("ColorShadesBlack10", 1.0),
            ("ColorBrandBlack", 0.05),
            ("ColorShadesBlack10", 1.0),
            ("ColorNeutral500", 1.0),
            ("ColorShadesBlack40", 1.0),
            ("ColorShadesWhite40", 1.0),
            ("ColorShadesBlack40", 1.0),
            ("ColorShadesWhite20", 1.0),
            ("ColorNeutral100", 1.0),
            ("ColorNeutral500", 1.0),
            ("ColorNeutral100", 1.0),
            ("ColorShadesWhite20", 1.0),
            ("ColorShadesWhite10", 1.0),
            ("ColorBrandWhite", 0.05),
        };

        public AdvancedEqualizerPanel()
        {
            InitializeComponent();
        }

        private SolidColorBrush[] CreateResourceBrushes()
        {
            // Maps entries in order, so 24 entries give 24 brushes.
            return Array.ConvertAll(ResourceBrushColors, entry => CreateResourceBrush(entry.ColorKey, entry.Opacity));
        }

        private SolidColorBrush CreateResourceBrush(string colorKey, double opacity)
        {
            var brush = new SolidColorBrush();
            // The color is bound, not copied, so it updates when the resource under that key
            // changes.
            brush.Bind(SolidColorBrush.ColorProperty, this.GetResourceObservable(colorKey));
            // Only values below full opacity are set; for example, 0.05 makes the bound color 5%
            // opaque.
            if (opacity != 1.0)
            {
                brush.Opacity = opacity;
            }
            return brush;
        }
    }
}
