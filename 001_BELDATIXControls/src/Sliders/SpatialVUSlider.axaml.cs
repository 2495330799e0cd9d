/*
 * Builds the brushes for light and dark slider styles, one static factory per resource, each
 * taking the XAML service provider and returning the brush as an object. Most factories bind a
 * SolidColorBrush's Color to a named theme resource, so it updates when that resource changes. A
 * few use fixed packed ARGB colors. The fade factories build a two-stop linear gradient, and
 * horizontal and vertical fades differ only in their start and end points. All resource lookups go
 * through FindResourceHost; when it finds no host, the brush is returned unbound with its default
 * color.
 */
using System;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;

namespace BELDATIX.Controls.Sliders
{
    public partial class SpatialVUSlider : Slider
    {
        private partial class ResourceBuilders
        {
            /// <summary>
            /// Fixed color for the end stop of every fade gradient, shared by the horizontal and
            /// vertical light and dark fades.
            /// </summary>
            private const uint FadeEndColor = 402653183U;

            /// <summary>
            /// Uses a literal color through Color.FromUInt32 rather than a resource binding, so
            /// this brush does not follow later resource changes.
            /// </summary>
            public static object BuildLightSliderThumbOuterBorderBorderBrush(IServiceProvider services)
            {
                return new SolidColorBrush { Color = Color.FromUInt32(4289440683U) };
            }

            public static object BuildLightSliderThumbInnerBorderBorderBrush(IServiceProvider services)
            {
                return CreateResourceBrush(services, "ColorBrandWhite");
            }

            public static object BuildLightSliderThumbCoreBorderBrush(IServiceProvider services)
            {
                return CreateResourceBrush(services, "ColorShadesBlack40");
            }

            public static object BuildLightSliderTrackBorderBrush(IServiceProvider services)
            {
                return CreateResourceBrush(services, "ColorShadesBlack20");
            }

            public static object BuildLightSliderTrackBackgroundBrush(IServiceProvider services)
            {
                // The color comes from the resource, and the 0.08 is set as brush opacity, so the
                // resource color itself is left unchanged.
                return CreateResourceBrush(services, "ColorBrandBlack", 0.08);
            }

            public static object BuildLightSliderProgressBorderBrush(IServiceProvider services)
            {
                return CreateResourceBrush(services, "ColorShadesWhite20");
            }

            public static object BuildLightSliderStyleBackgroundBrush(IServiceProvider services)
            {
                // Relative units make the points fractions of the target bounds, so this fade runs
                // left to right along the vertical middle.
                return CreateFadeBrush(services, new RelativePoint(0.0, 0.5, RelativeUnit.Relative), new RelativePoint(1.0, 0.5, RelativeUnit.Relative));
            }

            public static object BuildLightVerticalSliderStyleBackgroundBrush(IServiceProvider services)
            {
                // Runs from the bottom edge (y 1.0) to the top edge (y 0.0) along the horizontal
                // middle, which is the horizontal fade turned upright.
                return CreateFadeBrush(services, new RelativePoint(0.5, 1.0, RelativeUnit.Relative), new RelativePoint(0.5, 0.0, RelativeUnit.Relative));
            }

            public static object BuildLightSliderThumbOuterBorderBorderDisabledBrush(IServiceProvider services)
            {
                return new SolidColorBrush { Color = Color.FromUInt32(4292401367U) };
            }

            public static object BuildLightSliderThumbOuterBorderBackgroundDisabledBrush(IServiceProvider services)
            {
                return CreateResourceBrush(services, "ColorBrandWhite");
            }

            public static object BuildLightSliderThumbInnerBorderBackgroundDisabledBrush(IServiceProvider services)
            {
                // The disabled inner background is the accent color drawn at 40% brush opacity.
                return CreateResourceBrush(services, "SystemAccentColor", 0.4);
            }

            public static object BuildLightSliderThumbInnerBorderBorderDisabledBrush(IServiceProvider services)
            {
                return new SolidColorBrush { Color = Color.FromUInt32(4293980400U) };
            }

            public static object BuildLightSliderThumbCoreBorderDisabledBrush(IServiceProvider services)
            {
                return CreateResourceBrush(services, "ColorShadesBlack40", 0.4);
            }

            public static object BuildLightSliderGainLabelForeground(IServiceProvider services)
            {
                return CreateResourceBrush(services, "ColorNeutral500");
            }

            public static object BuildDarkSliderThumbOuterBorderBorderBrush(IServiceProvider services)
            {
                return CreateResourceBrush(services, "ColorShadesBlack40");
            }

            public static object BuildDarkSliderThumbInnerBorderBorderBrush(IServiceProvider services)
            {
                return CreateResourceBrush(services, "ColorBrandWhite");
            }

            public static object BuildDarkSliderThumbCoreBorderBrush(IServiceProvider services)
            {
                return CreateResourceBrush(services, "ColorShadesBlack30");
            }

            public static object BuildDarkSliderTrackBorderBrush(IServiceProvider services)
            {
                return CreateResourceBrush(services, "ColorShadesWhite20");
            }

            public static object BuildDarkSliderTrackBackgroundBrush(IServiceProvider services)
            {
                return CreateResourceBrush(services, "ColorShadesWhite10");
            }

            public static object BuildDarkSliderProgressBorderBrush(IServiceProvider services)
            {
                return CreateResourceBrush(services, "ColorShadesWhite20");
            }

            public static object BuildDarkSliderStyleBackgroundBrush(IServiceProvider services)
            {
                return CreateFadeBrush(services, new RelativePoint(0.0, 0.5, RelativeUnit.Relative), new RelativePoint(1.0, 0.5, RelativeUnit.Relative));
            }

            public static object BuildDarkVerticalSliderStyleBackgroundBrush(IServiceProvider services)
            {
                return CreateFadeBrush(services, new RelativePoint(0.5, 1.0, RelativeUnit.Relative), new RelativePoint(0.5, 0.0, RelativeUnit.Relative));
            }

            public static object BuildDarkSliderThumbOuterBorderBorderDisabledBrush(IServiceProvider services)
            {
                return new SolidColorBrush { Color = Color.FromUInt32(4279834905U) };
            }

            public static object BuildDarkSliderThumbOuterBorderBackgroundDisabledBrush(IServiceProvider services)
            {
                return CreateResourceBrush(services, "ColorBrandBlack");
            }

            /// <summary>
            /// Creates the brush first and then binds its Color, because the binding needs an
            /// existing instance. An opacity of 1.0 matches the brush default, so only other values
            /// are written. For example, 0.4 gives a brush with Opacity 0.4 whose color still
            /// follows the resource.
            /// </summary>
            private static SolidColorBrush CreateResourceBrush(IServiceProvider services, string key, double opacity = 1.0)
            {
                var brush = new SolidColorBrush();
                BindToResource(brush, SolidColorBrush.ColorProperty, services, key);
                if (opacity != 1.0)
                {
                    brush.Opacity = opacity;
                }
                return brush;
            }

            private static LinearGradientBrush CreateFadeBrush(IServiceProvider services, RelativePoint start, RelativePoint end)
            {
                // This 0.3 opacity applies to the whole gradient on top of the colors of both
                // stops.
                var brush = new LinearGradientBrush
                {
                    StartPoint = start,
                    EndPoint = end,
                    Opacity = 0.3
                };

                // The first stop is created and bound before it is added, so offset 0.0 takes the
                // resource color. The stop at offset 1.0 stays fixed, and stops are added in
                // offset order.
                var firstStop = new GradientStop();
                BindToResource(firstStop, GradientStop.ColorProperty, services, "ColorShadesBlack30");
                firstStop.Offset = 0.0;
                brush.GradientStops.Add(firstStop);

                brush.GradientStops.Add(new GradientStop
                {
                    Color = Color.FromUInt32(FadeEndColor),
                    Offset = 1.0
                });
                return brush;
            }

            /// <summary>
            /// GetResourceObservable gives a live binding, so the target property changes whenever
            /// the resource under key changes in the host's scope. If no host is found, the method
            /// returns without binding and the property keeps its current value.
            /// </summary>
            private static void BindToResource(AvaloniaObject target, AvaloniaProperty property, IServiceProvider services, string key)
            {
                var host = FindResourceHost(services);
                if (host != null)
                {
                    target.Bind(property, host.GetResourceObservable(key));
                }
            }

            /// <summary>
            /// Looks in a fixed order: a null provider returns null, then the first IResourceHost
            /// that the XAML parent stack enumerates, then the root object if it is a resource
            /// host, and otherwise null.
            /// </summary>
            private static IResourceHost FindResourceHost(IServiceProvider services)
            {
                if (services == null)
                {
                    return null;
                }

                // The parent stack is checked before the root, so a resource host that is a parent
                // of the object being built wins over the document root.
                if (services.GetService(typeof(IAvaloniaXamlIlParentStackProvider)) is IAvaloniaXamlIlParentStackProvider parentStack)
                {
                    var parentHost = parentStack.Parents.OfType<IResourceHost>().FirstOrDefault();
                    if (parentHost != null)
                    {
                        return parentHost;
                    }
                }

                if (services.GetService(typeof(IRootObjectProvider)) is IRootObjectProvider rootProvider)
                {
                    // The as cast yields null when the root object is not a resource host, and
                    // that null then leaves the brush unbound.
                    return rootProvider.RootObject as IResourceHost;
                }

                return null;
            }
        }
    }
}
