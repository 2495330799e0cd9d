/*
 * Builds Avalonia control themes in code for this Slider subclass: a transparent track-button
 * theme whose focus border can reach past the button vertically, and a thumb theme that takes its
 * template from BalanceSlider and recolours named template borders when disabled. Resource values
 * go through DynamicResourceExtension with the caller's IServiceProvider, so brushes follow
 * resource changes at runtime. Each builder call returns a new ControlTheme instance.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.Layout;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Media.Immutable;
using Avalonia.Controls.Shapes;
using Avalonia.Markup.Xaml.MarkupExtensions;

namespace BELDATIX.Controls.Sliders
{
    #region Sliders

    public partial class Slider : Avalonia.Controls.Slider
    {
        private const uint TransparentWhite = 16777215u;

        /// <summary>
        /// Turns key into a dynamic resource value for the given service provider, so a setter
        /// using it updates when the resource changes.
        /// </summary>
        private static object DynamicResource(IServiceProvider services, string key)
        {
            return new DynamicResourceExtension(key).ProvideValue(services);
        }

        /// <summary>
        /// The colour comes from the ColorShadesBlack40 resource while Opacity 0.4 is set on the
        /// brush itself, so it multiplies with any alpha already in that colour.
        /// </summary>
        private static SolidColorBrush BuildShadeBrush(IServiceProvider services)
        {
            var brush = new SolidColorBrush();
            brush.Bind(SolidColorBrush.ColorProperty, new DynamicResourceExtension("ColorShadesBlack40").ProvideValue(services));
            brush.Opacity = 0.4;
            return brush;
        }

        /// <summary>
        /// Only FocusTarget takes focusMargin; TrackBackground fills the grid cell, and both get a
        /// transparent background, which in Avalonia still lets a border take pointer input where a
        /// null background would not.
        /// </summary>
        private static ControlTheme BuildTrackButtonTheme(Thickness focusMargin)
        {
            var theme = new ControlTheme(typeof(RepeatButton));
            theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty,
                new FuncControlTemplate<RepeatButton>((button, scope) =>
                {
                    var grid = new Grid();

                    var focusTarget = new Border { Name = "FocusTarget" };
                    grid.Children.Add(focusTarget);
                    // Registering the border in the template's name scope lets it be found by name
                    // from the templated control.
                    scope.Register("FocusTarget", focusTarget);
                    focusTarget.SetValue(Layoutable.MarginProperty, focusMargin, BindingPriority.Template);
                    focusTarget.SetValue(Border.BackgroundProperty, new ImmutableSolidColorBrush(TransparentWhite), BindingPriority.Template);

                    var trackBackground = new Border { Name = "TrackBackground" };
                    grid.Children.Add(trackBackground);
                    scope.Register("TrackBackground", trackBackground);
                    trackBackground.SetValue(Border.BackgroundProperty, new ImmutableSolidColorBrush(TransparentWhite), BindingPriority.Template);

                    return grid;
                })));
            return theme;
        }

        protected static ControlTheme BuildExtendedTrackButtonTheme()
        {
            // Negative top and bottom margins push FocusTarget 10 units past each edge, so a
            // button 4 units tall gets a focus area 24 units tall.
            return BuildTrackButtonTheme(new Thickness(0, -10, 0, -10));
        }

        protected static ControlTheme BuildPlainTrackButtonTheme()
        {
            return BuildTrackButtonTheme(new Thickness(0, 0, 0, 0));
        }

        protected static ControlTheme BuildThumbTheme(IServiceProvider services)
        {
            var theme = new ControlTheme(typeof(Thumb));
            // Template content comes from BalanceSlider.BuildThumbContent, given the name scope so
            // its named parts are registered there.
            theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty,
                new FuncControlTemplate<Thumb>((thumb, scope) => BalanceSlider.BuildThumbContent(scope))));

            // Nesting plus :disabled matches the themed Thumb itself while it is disabled; the
            // child styles below reach into its template by Border name.
            var disabled = new Style(x => x.Nesting().Class(":disabled"));

            var outerBorder = new Style(x => x.Nesting().Template().OfType<Border>().Name("PART_OuterBorder"));
            outerBorder.Setters.Add(new Setter(Border.BackgroundProperty, DynamicResource(services, "SliderThumbOuterBorderBackgroundDisabledBrush")));
            outerBorder.Setters.Add(new Setter(Border.BorderBrushProperty, DynamicResource(services, "SliderThumbOuterBorderBorderDisabledBrush")));
            disabled.Children.Add(outerBorder);

            var innerBorder = new Style(x => x.Nesting().Template().OfType<Border>().Name("PART_InnerBorder"));
            innerBorder.Setters.Add(new Setter(Border.BorderBrushProperty, DynamicResource(services, "SliderThumbInnerBorderBordeDisabledrBrush")));
            innerBorder.Setters.Add(new Setter(Border.BackgroundProperty, DynamicResource(services, "SliderThumbInnerBorderBackgroundDisabledBrush")));
            disabled.Children.Add(innerBorder);

            // Only the border brush of PART_Core changes when disabled; its background keeps the
            // template value.
            var core = new Style(x => x.Nesting().Template().OfType<Border>().Name("PART_Core"));
            core.Setters.Add(new Setter(Border.BorderBrushProperty, DynamicResource(services, "SliderThumbCoreBorderDisabledBrush")));
            disabled.Children.Add(core);

            theme.Children.Add(disabled);
            return theme;
        }
    }

    #endregion
}
