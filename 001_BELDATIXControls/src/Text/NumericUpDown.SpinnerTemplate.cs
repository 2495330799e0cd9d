/*
 * Builds the NumericUpDown control template in code rather than markup. The root is a
 * ButtonSpinner whose content is a grid. The grid stacks an outer border, an inner border and a
 * centred row holding prefix text, the editing TextBox and suffix text. The spinner, both borders
 * and the text box are registered under PART_ names in the template's name scope so code that
 * looks parts up by name can find them. Brushes track resources live, control themes are resolved
 * once per build, and state such as Text, Watermark, IsReadOnly and spinner options flows from the
 * owner through template bindings.
 */
using Avalonia.Layout;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Media;
using Avalonia.Styling;

namespace BELDATIX.Controls.Text;

public partial class NumericUpDown : Avalonia.Controls.NumericUpDown
{
    /// <summary>
    /// One static instance is shared by every control that uses it; the template calls
    /// BuildSpinnerTemplate each time it is applied, so every control still gets its own fresh
    /// visual tree.
    /// </summary>
    public static FuncControlTemplate<NumericUpDown> SpinnerTemplate { get; } = new(BuildSpinnerTemplate);

    /// <summary>
    /// owner is the control being templated and is used here only to look up the two control
    /// themes; parts are registered into nameScope as they are created.
    /// </summary>
    private static Control BuildSpinnerTemplate(NumericUpDown owner, INameScope nameScope)
    {
        var spinner = new ButtonSpinner { Name = "PART_Spinner" };
        nameScope.Register("PART_Spinner", spinner);
        spinner.Bind(TemplatedControl.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty));
        spinner.Bind(TemplatedControl.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty));
        spinner.Bind(TemplatedControl.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty));
        spinner.Bind(TemplatedControl.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty));
        // Values set at Template priority sit below local values, so a local setting on the part
        // still wins; making the spinner no tab stop lets keyboard focus go to the text box
        // instead.
        spinner.SetValue(IsTabStopProperty, false, BindingPriority.Template);
        spinner.SetValue(TemplatedControl.PaddingProperty, new Thickness(0), BindingPriority.Template);
        spinner.SetValue(MinWidthProperty, 0d, BindingPriority.Template);
        spinner.SetValue(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
        spinner.SetValue(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
        spinner.Bind(ButtonSpinner.AllowSpinProperty, new TemplateBinding(AllowSpinProperty));
        // FindResource runs once when the tree is built, so later resource changes do not reach
        // this theme; a missing key or a resource that is not a ControlTheme yields null.
        spinner.SetValue(ThemeProperty, owner.FindResource("NumericUpDownButtonSpinner") as ControlTheme, BindingPriority.Template);
        spinner.Bind(ButtonSpinner.ShowButtonSpinnerProperty, new TemplateBinding(ShowButtonSpinnerProperty));
        spinner.Bind(ButtonSpinner.ButtonSpinnerLocationProperty, new TemplateBinding(ButtonSpinnerLocationProperty));

        // Grid children share one cell, so the two borders and the stack panel overlay each other,
        // with later children drawn on top.
        var grid = new Grid();
        spinner.Content = grid;

        var border = new Border { Name = "PART_Border" };
        grid.Children.Add(border);
        nameScope.Register("PART_Border", border);
        // The outer radius is 4 with a 1-pixel edge; the inner border below has a 1-pixel margin
        // and radius 3, so its corners follow the outer curve one pixel in (4 - 1 = 3).
        border.SetValue(Border.CornerRadiusProperty, new CornerRadius(4), BindingPriority.Template);
        border.SetValue(Border.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
        // GetResourceObservable re-pushes the brush whenever the resource changes, for example on
        // a theme variant switch, unlike the one-time FindResource lookups.
        border.Bind(Border.BorderBrushProperty, border.GetResourceObservable("NumericUpDownTextBoxBorderBrush"));
        border.Bind(Border.BackgroundProperty, border.GetResourceObservable("NumericUpDownTextBoxBackground"));
        border.SetValue(ClipToBoundsProperty, true, BindingPriority.Template);

        var innerBorder = new Border { Name = "PART_InnerBorder" };
        grid.Children.Add(innerBorder);
        nameScope.Register("PART_InnerBorder", innerBorder);
        innerBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(3), BindingPriority.Template);
        innerBorder.SetValue(MarginProperty, new Thickness(1), BindingPriority.Template);
        innerBorder.SetValue(Border.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
        innerBorder.Bind(Border.BorderBrushProperty, innerBorder.GetResourceObservable("NumericUpDownTextBoxInnerBorderBrush"));

        // Centred horizontally, the panel sizes to its content instead of stretching across the
        // spinner.
        var stackPanel = new StackPanel();
        grid.Children.Add(stackPanel);
        stackPanel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal, BindingPriority.Template);
        stackPanel.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
        stackPanel.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
        stackPanel.SetValue(MarginProperty, new Thickness(4, 0, 4, 0), BindingPriority.Template);

        var prefix = new TextBlock();
        stackPanel.Children.Add(prefix);
        prefix.Bind(TextBlock.TextProperty, new TemplateBinding(PrefixProperty));
        prefix.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
        prefix.SetValue(MarginProperty, new Thickness(0, 0, 4, 0), BindingPriority.Template);
        prefix.Bind(TextBlock.ForegroundProperty, prefix.GetResourceObservable("NumericUpDownTextForegroundBrush"));
        // IsNotNull hides the prefix only for null; an empty string still counts as present, so
        // its 4-pixel right margin remains.
        prefix.Bind(IsVisibleProperty, new TemplateBinding(PrefixProperty) { Converter = ObjectConverters.IsNotNull });

        var textBox = new TextBox { Name = "PART_TextBox" };
        stackPanel.Children.Add(textBox);
        nameScope.Register("PART_TextBox", textBox);
        textBox.SetValue(TemplatedControl.BackgroundProperty, Brushes.Transparent, BindingPriority.Template);
        textBox.SetValue(TemplatedControl.BorderBrushProperty, Brushes.Transparent, BindingPriority.Template);
        textBox.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
        textBox.SetValue(MarginProperty, new Thickness(0), BindingPriority.Template);
        textBox.SetValue(TemplatedControl.PaddingProperty, new Thickness(0), BindingPriority.Template);
        // A horizontal StackPanel gives the box only its desired width, so this minimum keeps an
        // empty box from collapsing to nothing.
        textBox.SetValue(MinWidthProperty, 20d, BindingPriority.Template);
        textBox.Bind(TextBox.SelectionBrushProperty, textBox.GetResourceObservable("NumericUpDownTextBoxSelectionBrush"));
        textBox.Bind(TemplatedControl.ForegroundProperty, textBox.GetResourceObservable("NumericUpDownTextForegroundBrush"));
        textBox.Bind(TextBox.WatermarkProperty, new TemplateBinding(WatermarkProperty));
        textBox.Bind(TextBox.IsReadOnlyProperty, new TemplateBinding(IsReadOnlyProperty));
        textBox.Bind(TextBox.VerticalContentAlignmentProperty, new TemplateBinding(VerticalContentAlignmentProperty));
        textBox.Bind(TextBox.HorizontalContentAlignmentProperty, new TemplateBinding(HorizontalContentAlignmentProperty));
        textBox.Bind(TextBox.TextProperty, new TemplateBinding(TextProperty));
        textBox.Bind(TextBox.TextAlignmentProperty, new TemplateBinding(TextAlignmentProperty));
        textBox.SetValue(TextBox.AcceptsReturnProperty, false, BindingPriority.Template);
        textBox.SetValue(TextBox.TextWrappingProperty, TextWrapping.NoWrap, BindingPriority.Template);
        // ReflectionBinding resolves "InnerLeftContent" by name at runtime on the templated
        // parent, so renaming that property breaks the link without a compile error.
        textBox.Bind(TextBox.InnerLeftContentProperty, new ReflectionBinding("InnerLeftContent")
        {
            RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
        });
        textBox.Bind(TextBox.InnerRightContentProperty, new ReflectionBinding("InnerRightContent")
        {
            RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
        });
        textBox.SetValue(ThemeProperty, owner.FindResource("NumericUpDownTextBox") as ControlTheme, BindingPriority.Template);

        var suffix = new TextBlock();
        stackPanel.Children.Add(suffix);
        suffix.Bind(TextBlock.TextProperty, new TemplateBinding(SuffixProperty));
        suffix.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
        suffix.SetValue(MarginProperty, new Thickness(4, 0, 0, 0), BindingPriority.Template);
        suffix.Bind(TextBlock.ForegroundProperty, suffix.GetResourceObservable("NumericUpDownTextForegroundBrush"));
        // Mirrors the prefix rule: a null Suffix hides the block, while an empty string keeps it
        // and its left margin.
        suffix.Bind(IsVisibleProperty, new TemplateBinding(SuffixProperty) { Converter = ObjectConverters.IsNotNull });

        // Only the spinner is returned as the template root; every other part is reached through
        // its Content grid.
        return spinner;
    }
}
