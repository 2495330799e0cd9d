/*
 * Builds the visual pieces of the balance slider's thumb in code rather than markup.
 * BuildThumbContent nests three borders (outer, inner, core), registers each in the supplied name
 * scope and returns the outermost one. Sizes and thicknesses are fixed values, while brushes and
 * the outer corner radius come from resources. BuildValuePopup makes a popup whose value tracks
 * its data context.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Internals;

namespace BELDATIX.Controls.Sliders;

/// <summary>
/// A slider that allows users to select a value from a specified range of values giving you the ability to center zero.
/// </summary>
public partial class BalanceSlider : Slider
{
    /// <summary>
    /// The caller owns the name scope, and registering there is what lets the template find these
    /// parts by their PART_ names.
    /// </summary>
    internal static Border BuildThumbContent(INameScope nameScope)
    {
        var outerBorder = new Border { Name = "PART_OuterBorder" };
        nameScope.Register("PART_OuterBorder", outerBorder);
        // The outer border takes its background from the templated parent, so it only resolves
        // inside a control template.
        outerBorder.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty));
        outerBorder.SetValue(Border.BorderThicknessProperty, new Thickness(1, 1, 1, 1), BindingPriority.Template);
        // A resource observable re-applies the brush whenever the named resource changes, for
        // example on a theme switch.
        outerBorder.Bind(Border.BorderBrushProperty, outerBorder.GetResourceObservable("SliderThumbOuterBorderBorderBrush"));
        outerBorder.Bind(Border.CornerRadiusProperty, outerBorder.GetResourceObservable("SliderThumbCornerRadius"));

        var innerBorder = new Border { Name = "PART_InnerBorder" };
        outerBorder.Child = innerBorder;
        nameScope.Register("PART_InnerBorder", innerBorder);
        // The 20×20 inner border minus 4 on each side leaves 12×12, which matches the core size.
        innerBorder.SetValue(Border.BorderThicknessProperty, new Thickness(4, 4, 4, 4), BindingPriority.Template);
        innerBorder.Bind(Border.BorderBrushProperty, innerBorder.GetResourceObservable("SliderThumbInnerBorderBorderBrush"));
        // A radius of 10 is half of the 20-pixel size, so the inner border draws as a circle.
        innerBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(10, 10, 10, 10), BindingPriority.Template);
        innerBorder.SetValue(Layoutable.WidthProperty, 20d, BindingPriority.Template);
        innerBorder.SetValue(Layoutable.HeightProperty, 20d, BindingPriority.Template);

        var core = new Border { Name = "PART_Core" };
        innerBorder.Child = core;
        nameScope.Register("PART_Core", core);
        core.SetValue(Border.BorderThicknessProperty, new Thickness(1, 1, 1, 1), BindingPriority.Template);
        core.SetValue(Layoutable.WidthProperty, 12d, BindingPriority.Template);
        core.SetValue(Layoutable.HeightProperty, 12d, BindingPriority.Template);
        core.Bind(Border.BorderBrushProperty, core.GetResourceObservable("SliderThumbCoreBorderBrush"));
        // A radius of 6 is half of 12, so the core is also a circle.
        core.SetValue(Border.CornerRadiusProperty, new CornerRadius(6, 6, 6, 6), BindingPriority.Template);

        return outerBorder;
    }

    private static ValuePopup BuildValuePopup()
    {
        var valuePopup = new ValuePopup();
        valuePopup.SetValue(ValuePopup.ArrowPositionProperty, ArrowPosition.Bottom, BindingPriority.Template);
        // The "." path binds the popup's whole DataContext, not one property of it, to Value.
        valuePopup.Bind(ValuePopup.ValueProperty, new ReflectionBinding("."));
        return valuePopup;
    }
}
