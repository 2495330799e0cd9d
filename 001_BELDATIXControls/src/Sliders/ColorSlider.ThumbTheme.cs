/*
 * Builds in code the control theme for the slider's Thumb. CreateThumbTheme installs
 * BuildThumbTemplate as the template factory, so every templated Thumb gets its own Grid of three
 * stacked rounded borders, registered by name in the template's name scope. Border brushes come
 * from theme resources, and a nested :disabled style targets those named parts to swap in disabled
 * brushes. The innermost border is filled with the Color of the nearest enclosing ColorSlider, so
 * the thumb shows the slider's current color.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Media.Imaging;
using Avalonia.Styling;
using Avalonia.Threading;
using BELDATIX.Controls.Converters;

namespace BELDATIX.Controls.Sliders;

public partial class ColorSlider : Slider
{
    private static ControlTheme CreateThumbTheme()
    {
        var theme = new ControlTheme(typeof(Thumb));

        // The factory ignores the templated Thumb and only uses the name scope, building a fresh
        // visual tree for each templated Thumb.
        theme.Add(new Setter(TemplatedControl.TemplateProperty,
            new FuncControlTemplate<Thumb>((_, scope) => BuildThumbTemplate(scope))));

        // Nesting() ties this style to the themed Thumb, so its child styles apply only while that
        // Thumb has the :disabled pseudo-class.
        var disabled = new Style(x => x.Nesting().Class(":disabled"));

        // Template() selects inside the Thumb's template, matching the Border names registered in
        // BuildThumbTemplate, so renaming a part there breaks these selectors.
        disabled.Add(new Style(x => x.Nesting().Template().OfType<Border>().Name("PART_OuterBorder"))
        {
            Setters =
            {
                new Setter(Border.BackgroundProperty, new DynamicResourceExtension("SliderThumbOuterBorderBackgroundDisabledBrush")),
                new Setter(Border.BorderBrushProperty, new DynamicResourceExtension("SliderThumbOuterBorderBorderDisabledBrush"))
            }
        });

        disabled.Add(new Style(x => x.Nesting().Template().OfType<Border>().Name("PART_InnerBorder"))
        {
            Setters =
            {
                new Setter(Border.BorderBrushProperty, new DynamicResourceExtension("SliderThumbInnerBorderBordeDisabledrBrush"))
            }
        });

        disabled.Add(new Style(x => x.Nesting().Template().OfType<Border>().Name("PART_Core"))
        {
            Setters =
            {
                new Setter(Border.BorderBrushProperty, new DynamicResourceExtension("SliderThumbCoreBorderDisabledBrush"))
            }
        });

        theme.Add(disabled);

        return theme;
    }

    /// <summary>
    /// Children are added in order, so later borders draw on top: outer ring, then the 18-pixel
    /// inner ring, then the 12-pixel colored core.
    /// </summary>
    private static Control BuildThumbTemplate(INameScope scope)
    {
        var grid = new Grid();

        var outerBorder = new Border { Name = "PART_OuterBorder" };
        // Registering the name makes the part findable in the template scope alongside the Name
        // used by the style selectors.
        scope.Register("PART_OuterBorder", outerBorder);
        // Template priority lets the :disabled style setters override these values, which a local
        // value would block.
        outerBorder.SetValue(Border.BackgroundProperty, new ImmutableSolidColorBrush(0x00FFFFFFu), BindingPriority.Template);
        outerBorder.SetValue(Border.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
        // GetResourceObservable re-resolves the brush when resources or the theme variant change.
        outerBorder.Bind(Border.BorderBrushProperty, outerBorder.GetResourceObservable("SliderThumbOuterBorderBorderBrush"), BindingPriority.Template);
        outerBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(10), BindingPriority.Template);
        grid.Children.Add(outerBorder);

        var innerBorder = new Border { Name = "PART_InnerBorder" };
        scope.Register("PART_InnerBorder", innerBorder);
        innerBorder.SetValue(Border.BorderThicknessProperty, new Thickness(4), BindingPriority.Template);
        innerBorder.Bind(Border.BorderBrushProperty, innerBorder.GetResourceObservable("SliderThumbInnerBorderBorderBrush"), BindingPriority.Template);
        // Radius 9 is half the 18-pixel size, so the inner ring is a circle.
        innerBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(9), BindingPriority.Template);
        innerBorder.SetValue(WidthProperty, 18d, BindingPriority.Template);
        innerBorder.SetValue(HeightProperty, 18d, BindingPriority.Template);
        grid.Children.Add(innerBorder);

        var core = new Border { Name = "PART_Core" };
        scope.Register("PART_Core", core);
        core.SetValue(Border.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
        core.SetValue(WidthProperty, 12d, BindingPriority.Template);
        core.SetValue(HeightProperty, 12d, BindingPriority.Template);
        core.Bind(Border.BorderBrushProperty, core.GetResourceObservable("SliderThumbCoreBorderBrush"), BindingPriority.Template);
        // This binding sets no priority, so it is a local value; it looks up the nearest
        // ColorSlider ancestor's Color and converts it to a brush.
        core.Bind(Border.BackgroundProperty, new ReflectionBinding("Color")
        {
            RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
            {
                AncestorType = typeof(ColorSlider)
            },
            Converter = HslColorToSolidColorBrushConverter.Instance
        });
        // Radius 6 is half the 12-pixel size, making the core a circle.
        core.SetValue(Border.CornerRadiusProperty, new CornerRadius(6), BindingPriority.Template);
        grid.Children.Add(core);

        return grid;
    }
}
