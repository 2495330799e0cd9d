/*
 * Builds the brushes for the light and dark looks of the balance slider's thumb, track, progress,
 * notch and background, in normal and disabled states. Each public factory takes a resource host
 * and hands off to one of three private builders: a fixed colour from a packed ARGB value, a
 * colour bound to a named resource of the host, or a two-stop gradient. Every call builds a new
 * brush, so no brush instance is shared between callers.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Media;

namespace BELDATIX.Controls.Sliders
{
    public partial class BalanceSlider : Slider
    {
        private static class ResourceBrushes
        {
            /// <summary>
            /// Fixed colour for the end stop of every gradient made by Shade, so that end does not
            /// follow resource changes.
            /// </summary>
            private const uint FadedWhite = 0x17FFFFFF;

            /// <summary>
            /// Color.FromUInt32 reads the value as ARGB, with alpha in the highest byte; the brush
            /// has no link to any resource and never changes afterwards.
            /// </summary>
            private static SolidColorBrush Solid(uint argb)
            {
                return new SolidColorBrush { Color = Color.FromUInt32(argb) };
            }

            /// <summary>
            /// Binding the colour to the resource observable makes the brush repaint whenever the
            /// host's resource under that key changes. Opacity is set on the brush, not the colour,
            /// so it multiplies any alpha the resource colour already has: 0.08 over an opaque
            /// colour gives 8% coverage.
            /// </summary>
            private static SolidColorBrush Dynamic(IResourceHost host, string key, double opacity = 1d)
            {
                var brush = new SolidColorBrush();
                brush.Bind(SolidColorBrush.ColorProperty, host.GetResourceObservable(key));
                brush.Opacity = opacity;
                return brush;
            }

            /// <summary>
            /// Gradient from a resource-bound dark stop at offset 0 to the fixed FadedWhite stop at
            /// offset 1, with the whole brush drawn at 30% opacity on top of both stops' own alpha.
            /// </summary>
            private static LinearGradientBrush Shade(IResourceHost host, RelativePoint start, RelativePoint end)
            {
                var brush = new LinearGradientBrush
                {
                    StartPoint = start,
                    EndPoint = end,
                    Opacity = 0.3
                };

                var darkStop = new GradientStop();
                // Only this stop is bound, so a resource change moves the dark end while the light
                // end stays fixed.
                darkStop.Bind(GradientStop.ColorProperty, host.GetResourceObservable("ColorShadesBlack30"));
                darkStop.Offset = 0d;
                brush.GradientStops.Add(darkStop);
                brush.GradientStops.Add(new GradientStop { Color = Color.FromUInt32(FadedWhite), Offset = 1d });
                return brush;
            }

            private static LinearGradientBrush HorizontalShade(IResourceHost host)
            {
                // Relative units let the gradient scale with the painted bounds: it runs left to
                // right along the vertical middle.
                return Shade(host,
                    new RelativePoint(0d, 0.5, RelativeUnit.Relative),
                    new RelativePoint(1d, 0.5, RelativeUnit.Relative));
            }

            private static LinearGradientBrush VerticalShade(IResourceHost host)
            {
                // Runs bottom to top, so the dark stop sits at the bottom edge and the light stop
                // at the top.
                return Shade(host,
                    new RelativePoint(0.5, 1d, RelativeUnit.Relative),
                    new RelativePoint(0.5, 0d, RelativeUnit.Relative));
            }

            /// <summary>
            /// The host is not read by factories built on Solid; the parameter only matches the
            /// signature of the other factories.
            /// </summary>
            public static IBrush CreateLightSliderThumbOuterBorderBorderBrush(IResourceHost host) => Solid(0xFFABABAB);

            public static IBrush CreateLightSliderThumbInnerBorderBorderBrush(IResourceHost host) => Dynamic(host, "ColorBrandWhite");

            public static IBrush CreateLightSliderThumbCoreBorderBrush(IResourceHost host) => Dynamic(host, "ColorShadesBlack40");

            public static IBrush CreateLightBalanceSliderTrackBorderBrush(IResourceHost host) => Dynamic(host, "ColorShadesBlack20");

            public static IBrush CreateLightBalanceSliderTrackBackgroundBrush(IResourceHost host) => Dynamic(host, "ColorBrandBlack", 0.08);

            public static IBrush CreateLightBalanceSliderProgressBorderBrush(IResourceHost host) => Dynamic(host, "ColorShadesWhite20");

            /// <summary>
            /// Light and dark backgrounds build the same gradient; any difference comes only from
            /// the value the host gives the shared dark-stop resource.
            /// </summary>
            public static IBrush CreateLightBalanceSliderStyleBackgroundBrush(IResourceHost host) => HorizontalShade(host);

            public static IBrush CreateLightVerticalBalanceSliderStyleBackgroundBrush(IResourceHost host) => VerticalShade(host);

            public static IBrush CreateLightBalanceSliderNotchBrush(IResourceHost host) => Dynamic(host, "ColorShadesBlack20");

            public static IBrush CreateLightSliderThumbOuterBorderBorderDisabledBrush(IResourceHost host) => Solid(0xFFD8D8D7);

            public static IBrush CreateLightBalanceSliderThumbOuterBorderBackgroundDisabledBrush(IResourceHost host) => Dynamic(host, "ColorBrandWhite");

            /// <summary>
            /// The disabled inner background uses the accent colour at 40% brush opacity, the same
            /// in both looks.
            /// </summary>
            public static IBrush CreateLightBalanceSliderThumbInnerBorderBackgroundDisabledBrush(IResourceHost host) => Dynamic(host, "SystemAccentColor", 0.4);

            public static IBrush CreateLightSliderThumbInnerBorderBorderDisabledBrush(IResourceHost host) => Solid(0xFFF0F0F0);

            public static IBrush CreateLightSliderThumbCoreBorderDisabledBrush(IResourceHost host) => Dynamic(host, "ColorShadesBlack40", 0.4);

            public static IBrush CreateDarkSliderThumbOuterBorderBorderBrush(IResourceHost host) => Dynamic(host, "ColorShadesBlack40");

            public static IBrush CreateDarkSliderThumbInnerBorderBorderBrush(IResourceHost host) => Dynamic(host, "ColorBrandWhite");

            public static IBrush CreateDarkSliderThumbCoreBorderBrush(IResourceHost host) => Dynamic(host, "ColorShadesBlack30");

            public static IBrush CreateDarkBalanceSliderTrackBorderBrush(IResourceHost host) => Dynamic(host, "ColorShadesWhite20");

            public static IBrush CreateDarkBalanceSliderTrackBackgroundBrush(IResourceHost host) => Dynamic(host, "ColorShadesWhite10");

            public static IBrush CreateDarkBalanceSliderProgressBorderBrush(IResourceHost host) => Dynamic(host, "ColorShadesWhite20");

            public static IBrush CreateDarkBalanceSliderStyleBackgroundBrush(IResourceHost host) => HorizontalShade(host);

            public static IBrush CreateDarkVerticalBalanceSliderStyleBackgroundBrush(IResourceHost host) => VerticalShade(host);

            public static IBrush CreateDarkBalanceSliderNotchBrush(IResourceHost host) => Dynamic(host, "ColorShadesWhite20");

            /// <summary>
            /// Most dark disabled brushes are fixed colours, so unlike the bound brushes they keep
            /// their colour when resources change.
            /// </summary>
            public static IBrush CreateDarkSliderThumbOuterBorderBorderDisabledBrush(IResourceHost host) => Solid(0xFF191919);
            public static IBrush CreateDarkBalanceSliderThumbOuterBorderBackgroundDisabledBrush(IResourceHost host) => Dynamic(host, "ColorBrandBlack");
            public static IBrush CreateDarkBalanceSliderThumbInnerBorderBackgroundDisabledBrush(IResourceHost host) => Dynamic(host, "SystemAccentColor", 0.4);
            public static IBrush CreateDarkSliderThumbInnerBorderBorderDisabledBrush(IResourceHost host) => Solid(0xFF787878);
            public static IBrush CreateDarkSliderThumbCoreBorderDisabledBrush(IResourceHost host) => Solid(0xFF787878);
        }
    }
}
