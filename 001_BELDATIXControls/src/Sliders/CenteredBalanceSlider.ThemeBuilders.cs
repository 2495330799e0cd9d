/*
 * Builds the slider's theme pieces in code: brushes, `ControlTheme`s for the four track repeat
 * buttons, and a `ControlTheme` for the thumb. Each `Build…` method that takes an
 * `IServiceProvider` uses it only to resolve dynamic resources, so brushes and disabled setters
 * follow resource changes instead of holding fixed values. Every repeat-button theme sets its
 * template to a `FuncControlTemplate` that calls the matching template method, and all four share
 * `BuildTrackButtonGrid`. The four differ only in the `FocusTarget` margin. The thumb theme takes
 * its content from `BalanceSlider.BuildThumbContent` and layers a nested `:disabled` style over
 * the named Borders in that content.
 */
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using System;
using System.Linq;
using Avalonia;

namespace BELDATIX.Controls.Sliders;

public partial class CenteredBalanceSlider : Slider
{
    private partial class ThemeBuilders
    {
        /// <summary>
        /// Returns a new brush with a fixed color on every call; `serviceProvider` is not used here
        /// or in `BuildDarkGrayBrush`.
        /// </summary>
        public static object BuildNearBlackBrush(IServiceProvider serviceProvider)
        {
            return new SolidColorBrush
            {
                Color = Color.FromUInt32(0xFF191919u),
            };
        }

        public static object BuildBrandBlackBrush(IServiceProvider serviceProvider)
        {
            SolidColorBrush brush = new SolidColorBrush();
            // `ProvideValue` yields a binding to the `ColorBrandBlack` resource rather than a
            // color, and `Bind` attaches it, so the brush color changes whenever that resource is
            // replaced.
            var color = new DynamicResourceExtension("ColorBrandBlack").ProvideValue(serviceProvider);
            brush.Bind(SolidColorBrush.ColorProperty, color);
            return brush;
        }

        public static object BuildAccentTintBrush(IServiceProvider serviceProvider)
        {
            SolidColorBrush brush = new SolidColorBrush();
            var color = new DynamicResourceExtension("SystemAccentColor").ProvideValue(serviceProvider);
            brush.Bind(SolidColorBrush.ColorProperty, color);
            // Opacity is set on the brush, not folded into the bound color, so the 0.4 factor
            // still applies after the accent resource changes.
            brush.Opacity = 0.4;
            return brush;
        }

        public static object BuildDarkGrayBrush(IServiceProvider serviceProvider)
        {
            return new SolidColorBrush
            {
                Color = Color.FromUInt32(0xFF787878u),
            };
        }

        public static object BuildShadesBlack40TintBrush(IServiceProvider serviceProvider)
        {
            SolidColorBrush brush = new SolidColorBrush();
            var color = new DynamicResourceExtension("ColorShadesBlack40").ProvideValue(serviceProvider);
            brush.Bind(SolidColorBrush.ColorProperty, color);
            // As with the accent brush, the bound color stays as provided and painting uses 40
            // percent of it.
            brush.Opacity = 0.4;
            return brush;
        }

        public static object BuildLeftRepeatButtonTheme(IServiceProvider serviceProvider)
        {
            ControlTheme controlTheme = new ControlTheme
            {
                TargetType = typeof(RepeatButton)
            };
            // The template lambda runs each time a `RepeatButton` with this theme is templated, so
            // every button gets its own `Grid` and Borders. The first lambda parameter, the
            // templated control, is ignored.
            controlTheme.Setters.Add(new Setter(TemplatedControl.TemplateProperty,
                new FuncControlTemplate((_, nameScope) => BuildLeftRepeatButtonTemplate(nameScope))));
            return controlTheme;
        }

        public static Control BuildLeftRepeatButtonTemplate(INameScope nameScope)
        {
            // The negative top and bottom margins let `FocusTarget` reach 10 units past the
            // button's layout slot; a 20-high button gets a focus area 40 high.
            return BuildTrackButtonGrid(nameScope, new Thickness(0.0, -10.0, 0.0, -10.0));
        }

        public static object BuildRightRepeatButtonTheme(IServiceProvider serviceProvider)
        {
            ControlTheme controlTheme = new ControlTheme
            {
                TargetType = typeof(RepeatButton)
            };
            controlTheme.Setters.Add(new Setter(TemplatedControl.TemplateProperty,
                new FuncControlTemplate((_, nameScope) => BuildRightRepeatButtonTemplate(nameScope))));
            return controlTheme;
        }

        public static Control BuildRightRepeatButtonTemplate(INameScope nameScope)
        {
            return BuildTrackButtonGrid(nameScope, new Thickness(0.0, -10.0, 0.0, -10.0));
        }

        public static object BuildTopRepeatButtonTheme(IServiceProvider serviceProvider)
        {
            ControlTheme controlTheme = new ControlTheme
            {
                TargetType = typeof(RepeatButton)
            };
            controlTheme.Setters.Add(new Setter(TemplatedControl.TemplateProperty,
                new FuncControlTemplate((_, nameScope) => BuildTopRepeatButtonTemplate(nameScope))));
            return controlTheme;
        }

        public static Control BuildTopRepeatButtonTemplate(INameScope nameScope)
        {
            // Zero margin keeps `FocusTarget` exactly the size of the grid.
            return BuildTrackButtonGrid(nameScope, new Thickness(0.0, 0.0, 0.0, 0.0));
        }

        public static object BuildBottomRepeatButtonTheme(IServiceProvider serviceProvider)
        {
            ControlTheme controlTheme = new ControlTheme
            {
                TargetType = typeof(RepeatButton)
            };
            controlTheme.Setters.Add(new Setter(TemplatedControl.TemplateProperty,
                new FuncControlTemplate((_, nameScope) => BuildBottomRepeatButtonTemplate(nameScope))));
            return controlTheme;
        }

        public static Control BuildBottomRepeatButtonTemplate(INameScope nameScope)
        {
            return BuildTrackButtonGrid(nameScope, new Thickness(0.0, 0.0, 0.0, 0.0));
        }

        /// <summary>
        /// Children are added in order, so `TrackBackground` is drawn above `FocusTarget`. Both get
        /// a transparent rather than null background, which keeps them hit-testable while drawing
        /// nothing.
        /// </summary>
        private static Control BuildTrackButtonGrid(INameScope nameScope, Thickness focusTargetMargin)
        {
            Grid grid = new Grid();

            Border focusTarget = new Border
            {
                Name = "FocusTarget",
                Margin = focusTargetMargin,
                Background = new ImmutableSolidColorBrush(0x00FFFFFFu),
            };
            grid.Children.Add(focusTarget);
            // Registering under these names lets template lookups and name selectors find the
            // Borders. The null-conditional skips registration when no name scope is passed.
            nameScope?.Register("FocusTarget", focusTarget);

            Border trackBackground = new Border
            {
                Name = "TrackBackground",
                Background = new ImmutableSolidColorBrush(0x00FFFFFFu),
            };
            grid.Children.Add(trackBackground);
            nameScope?.Register("TrackBackground", trackBackground);

            return grid;
        }

        public static object BuildThumbTheme(IServiceProvider serviceProvider)
        {
            ControlTheme controlTheme = new ControlTheme
            {
                TargetType = typeof(Thumb)
            };
            controlTheme.Setters.Add(new Setter(TemplatedControl.TemplateProperty,
                new FuncControlTemplate((_, nameScope) => BalanceSlider.BuildThumbContent(nameScope))));

            // `Nesting()` with `:disabled` matches the themed `Thumb` itself while it is disabled;
            // the child styles then reach into its template.
            Style disabledStyle = new Style(x => x.Nesting().Class(":disabled"));

            // These selectors match Borders by name inside the thumb template. If the template
            // built by BalanceSlider.BuildThumbContent renames PART_OuterBorder, PART_InnerBorder
            // or PART_Core, the disabled brushes silently stop applying.
            Style outerBorderStyle = new Style(x => x.Nesting().Template().OfType<Border>().Name("PART_OuterBorder"));
            // Each `DynamicResourceExtension` value is passed straight into the `Setter`, so the
            // disabled brushes also update on resource changes.
            outerBorderStyle.Setters.Add(new Setter(Border.BackgroundProperty,
                new DynamicResourceExtension("CenteredBalanceSliderThumbOuterBorderBackgroundDisabledBrush").ProvideValue(serviceProvider)));
            outerBorderStyle.Setters.Add(new Setter(Border.BorderBrushProperty,
                new DynamicResourceExtension("SliderThumbOuterBorderBorderDisabledBrush").ProvideValue(serviceProvider)));
            disabledStyle.Children.Add(outerBorderStyle);

            Style innerBorderStyle = new Style(x => x.Nesting().Template().OfType<Border>().Name("PART_InnerBorder"));
            innerBorderStyle.Setters.Add(new Setter(Border.BorderBrushProperty,
                new DynamicResourceExtension("SliderThumbInnerBorderBordeDisabledrBrush").ProvideValue(serviceProvider)));
            innerBorderStyle.Setters.Add(new Setter(Border.BackgroundProperty,
                new DynamicResourceExtension("CenteredBalanceSliderThumbInnerBorderBackgroundDisabledBrush").ProvideValue(serviceProvider)));
            disabledStyle.Children.Add(innerBorderStyle);

            // Only the core's border brush is overridden; its background keeps whatever the
            // template gave it while disabled.
            Style coreStyle = new Style(x => x.Nesting().Template().OfType<Border>().Name("PART_Core"));
            coreStyle.Setters.Add(new Setter(Border.BorderBrushProperty,
                new DynamicResourceExtension("SliderThumbCoreBorderDisabledBrush").ProvideValue(serviceProvider)));
            disabledStyle.Children.Add(coreStyle);

            // Adding the style as a child of the theme limits it to `Thumb`s that use this theme.
            controlTheme.Children.Add(disabledStyle);
            return controlTheme;
        }
    }
}
