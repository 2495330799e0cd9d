/*
 * Builds the slider thumb's visuals in code: three nested named borders and a value popup. Each
 * border is registered in the caller's name scope so it can be found by name, and the outermost
 * border is returned as the thumb's content.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using BELDATIX.Controls.Internals;

namespace BELDATIX.Controls.Sliders;

public partial class SpatialVUSlider : Slider
{
    private static Control BuildThumbContent(INameScope nameScope)
    {
        Border outerBorder = new()
        {
            Name = "PART_OuterBorder"
        };
        nameScope.Register("PART_OuterBorder", outerBorder);
        // TemplateBinding ties the fill to the templated slider's Background. The brushes and
        // corner radius come from resource observables, so they follow changes to theme resources.
        outerBorder.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty));
        // Values set at Template priority can still be overridden by local values.
        outerBorder.SetValue(Border.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
        outerBorder.Bind(Border.BorderBrushProperty, outerBorder.GetResourceObservable("SliderThumbOuterBorderBorderBrush"));
        outerBorder.Bind(Border.CornerRadiusProperty, outerBorder.GetResourceObservable("SliderThumbCornerRadius"));

        Border innerBorder = new()
        {
            Name = "PART_InnerBorder"
        };
        outerBorder.Child = innerBorder;
        nameScope.Register("PART_InnerBorder", innerBorder);
        // A width of 20 minus 4 on each side leaves a 12-unit interior, which is exactly the
        // core's size. A radius of 10 is half of 20, so the ring is round.
        innerBorder.SetValue(Border.BorderThicknessProperty, new Thickness(4), BindingPriority.Template);
        innerBorder.Bind(Border.BorderBrushProperty, innerBorder.GetResourceObservable("SliderThumbInnerBorderBorderBrush"));
        innerBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(10), BindingPriority.Template);
        innerBorder.SetValue(Layoutable.WidthProperty, 20d, BindingPriority.Template);
        innerBorder.SetValue(Layoutable.HeightProperty, 20d, BindingPriority.Template);

        Border core = new()
        {
            Name = "PART_Core"
        };
        innerBorder.Child = core;
        nameScope.Register("PART_Core", core);
        core.SetValue(Border.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
        core.SetValue(Layoutable.WidthProperty, 12d, BindingPriority.Template);
        core.SetValue(Layoutable.HeightProperty, 12d, BindingPriority.Template);
        core.Bind(Border.BorderBrushProperty, core.GetResourceObservable("SliderThumbCoreBorderBrush"));
        // A radius of 6 is half of 12, which makes the core a circle.
        core.SetValue(Border.CornerRadiusProperty, new CornerRadius(6), BindingPriority.Template);

        return outerBorder;
    }

    private static Control BuildValuePopup()
    {
        ValuePopup vpp = new();
        vpp.SetValue(ValuePopup.ArrowPositionProperty, Commons.ArrowPosition.Bottom, BindingPriority.Template);
        // The "." path binds Value to the popup's whole DataContext rather than to one of its
        // properties.
        vpp.Bind(ValuePopup.ValueProperty, new ReflectionBinding("."));

        return vpp;
    }
}
