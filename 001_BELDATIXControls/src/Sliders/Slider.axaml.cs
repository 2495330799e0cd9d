/*
 * Builds the brushes for a Slider as static factories that take an IServiceProvider and return a
 * newly created brush typed as object. Some factories return a SolidColorBrush with a fixed
 * colour. Others route through CreateResourceBrush or CreateShadeBrush, which bind a colour to a
 * named resource key through BindResourceColor, so those brushes follow later changes to that
 * resource. Several factories have identical bodies, but every call still returns a separate
 * brush.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;

namespace BELDATIX.Controls.Sliders;

public partial class Slider : Avalonia.Controls.Slider
{
    private static class ResourceFactories
    {
        /// <summary>
        /// Relative units run from 0 to 1 across the target's bounds, so (0, 0.5) to (1, 0.5)
        /// crosses the horizontal midline from left to right. The vertical pair runs from y = 1 to
        /// y = 0, which is bottom to top, because y grows downward.
        /// </summary>
        private static readonly RelativePoint HorizontalStart = new RelativePoint(0d, 0.5, RelativeUnit.Relative);
        private static readonly RelativePoint HorizontalEnd = new RelativePoint(1d, 0.5, RelativeUnit.Relative);
        private static readonly RelativePoint VerticalStart = new RelativePoint(0.5, 1d, RelativeUnit.Relative);
        private static readonly RelativePoint VerticalEnd = new RelativePoint(0.5, 0d, RelativeUnit.Relative);

        public static object CreateMediumGrayBrush(IServiceProvider services)
        {
            return new SolidColorBrush() { Color = Color.FromUInt32(0xFFABABABu) };
        }

        public static object CreateBrandWhiteBrush(IServiceProvider services)
        {
            return CreateResourceBrush(services, "ColorBrandWhite");
        }

        public static object CreateShadesBlack40Brush(IServiceProvider services)
        {
            return CreateResourceBrush(services, "ColorShadesBlack40");
        }

        public static object CreateShadesBlack20Brush(IServiceProvider services)
        {
            return CreateResourceBrush(services, "ColorShadesBlack20");
        }

        /// <summary>
        /// Opacity scales the bound colour's own alpha rather than replacing it. A fully opaque
        /// ColorBrandBlack therefore paints at 8% here.
        /// </summary>
        public static object CreateBrandBlackTintBrush(IServiceProvider services)
        {
            SolidColorBrush brush = CreateResourceBrush(services, "ColorBrandBlack");
            brush.Opacity = 0.08;
            return brush;
        }

        public static object CreateShadesWhite20Brush(IServiceProvider services)
        {
            return CreateResourceBrush(services, "ColorShadesWhite20");
        }

        public static object CreateHorizontalShadeBrush(IServiceProvider services)
        {
            return CreateShadeBrush(services, HorizontalStart, HorizontalEnd);
        }

        public static object CreateVerticalShadeBrush(IServiceProvider services)
        {
            return CreateShadeBrush(services, VerticalStart, VerticalEnd);
        }

        public static object CreateLightGrayBrush(IServiceProvider services)
        {
            return new SolidColorBrush() { Color = Color.FromUInt32(0xFFD8D8D7u) };
        }

        public static object CreateBrandWhiteBrush2(IServiceProvider services)
        {
            return CreateResourceBrush(services, "ColorBrandWhite");
        }

        /// <summary>
        /// The colour is bound to SystemAccentColor, so the tint follows the accent resource, drawn
        /// at 40% through the brush's Opacity.
        /// </summary>
        public static object CreateAccentTintBrush(IServiceProvider services)
        {
            SolidColorBrush brush = CreateResourceBrush(services, "SystemAccentColor");
            brush.Opacity = 0.4;
            return brush;
        }

        public static object CreateOffWhiteBrush(IServiceProvider services)
        {
            return new SolidColorBrush() { Color = Color.FromUInt32(0xFFF0F0F0u) };
        }

        /// <summary>
        /// Same resource as CreateShadesBlack40Brush but at 0.4 opacity, so this one and the
        /// untinted variants must not be swapped.
        /// </summary>
        public static object CreateShadesBlack40TintBrush(IServiceProvider services)
        {
            SolidColorBrush brush = CreateResourceBrush(services, "ColorShadesBlack40");
            brush.Opacity = 0.4;
            return brush;
        }

        public static object CreateShadesBlack40Brush2(IServiceProvider services)
        {
            return CreateResourceBrush(services, "ColorShadesBlack40");
        }

        public static object CreateBrandWhiteBrush3(IServiceProvider services)
        {
            return CreateResourceBrush(services, "ColorBrandWhite");
        }

        public static object CreateShadesBlack30Brush(IServiceProvider services)
        {
            return CreateResourceBrush(services, "ColorShadesBlack30");
        }

        public static object CreateShadesWhite20Brush2(IServiceProvider services)
        {
            return CreateResourceBrush(services, "ColorShadesWhite20");
        }

        public static object CreateShadesWhite10Brush(IServiceProvider services)
        {
            return CreateResourceBrush(services, "ColorShadesWhite10");
        }

        public static object CreateShadesWhite20Brush3(IServiceProvider services)
        {
            return CreateResourceBrush(services, "ColorShadesWhite20");
        }

        public static object CreateHorizontalShadeBrush2(IServiceProvider services)
        {
            return CreateShadeBrush(services, HorizontalStart, HorizontalEnd);
        }

        public static object CreateVerticalShadeBrush2(IServiceProvider services)
        {
            return CreateShadeBrush(services, VerticalStart, VerticalEnd);
        }

        public static object CreateNearBlackBrush(IServiceProvider services)
        {
            return new SolidColorBrush() { Color = Color.FromUInt32(0xFF191919u) };
        }

        public static object CreateBrandBlackBrush(IServiceProvider services)
        {
            return CreateResourceBrush(services, "ColorBrandBlack");
        }

        public static object CreateAccentTintBrush2(IServiceProvider services)
        {
            SolidColorBrush brush = CreateResourceBrush(services, "SystemAccentColor");
            brush.Opacity = 0.4;
            return brush;
        }

        public static object CreateDarkGrayBrush(IServiceProvider services)
        {
            return new SolidColorBrush() { Color = Color.FromUInt32(0xFF787878u) };
        }

        /// <summary>
        /// No colour is assigned directly; Color comes only from the dynamic binding. Until the key
        /// resolves, the brush keeps SolidColorBrush's default colour.
        /// </summary>
        private static SolidColorBrush CreateResourceBrush(IServiceProvider services, string key)
        {
            SolidColorBrush brush = new SolidColorBrush();
            BindResourceColor(services, brush, SolidColorBrush.ColorProperty, key);
            return brush;
        }

        /// <summary>
        /// Builds a two-stop gradient between the given points. The stop at offset 0 is bound to
        /// ColorShadesBlack30, and the stop at offset 1 has a fixed colour.
        /// </summary>
        private static LinearGradientBrush CreateShadeBrush(IServiceProvider services, RelativePoint start, RelativePoint end)
        {
            LinearGradientBrush brush = new LinearGradientBrush();
            brush.StartPoint = start;
            brush.EndPoint = end;
            // Brush opacity multiplies both stops. The resource-bound stop is drawn at 30% of its
            // own alpha, and the fixed stop is reduced by the same factor.
            brush.Opacity = 0.3;
            GradientStop firstStop = new GradientStop();
            // Only the first stop follows the resource. Changing ColorShadesBlack30 recolours the
            // start of the shade while the end stays fixed.
            BindResourceColor(services, firstStop, GradientStop.ColorProperty, "ColorShadesBlack30");
            firstStop.Offset = 0d;
            // Stops are added in offset order, 0 then 1, which matches the start-to-end direction
            // set by StartPoint and EndPoint.
            brush.GradientStops.Add(firstStop);
            brush.GradientStops.Add(new GradientStop() { Color = Color.FromUInt32(0x17FFFFFFu), Offset = 1d });
            return brush;
        }

        /// <summary>
        /// Takes the value from DynamicResourceExtension.ProvideValue and binds it to the property
        /// instead of reading the colour once. As a result, the target updates whenever the
        /// resource under key changes. The service provider supplies the context the extension uses
        /// to look up that key.
        /// </summary>
        private static void BindResourceColor(IServiceProvider services, AvaloniaObject target, AvaloniaProperty property, string key)
        {
            DynamicResourceExtension resource = new DynamicResourceExtension(key);
            // Bind leaves the target tied to the resource lookup, so the brush or stop keeps
            // reflecting the resource for as long as the binding remains in place.
            target.Bind(property, resource.ProvideValue(services));
        }
    }
}
