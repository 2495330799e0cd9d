/*
 * Builds in code the control template for the TextBox inside this NumericUpDown, as a visual tree
 * made fresh for each TextBox that uses it. The tree is a DataValidationErrors root holding a
 * bordered panel and a three-column grid: optional content on the left, the text area in the
 * middle, optional content on the right. Parts named with the PART_ prefix are registered in the
 * supplied name scope so the TextBox can look them up once the template is applied. Most visual
 * settings are forwarded from the TextBox through TemplateBindings, and the watermark's visibility
 * depends on the text presenter's registration in the same scope.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using BELDATIX.Controls.Commons;

namespace BELDATIX.Controls.Text;

public partial class NumericUpDown : Avalonia.Controls.NumericUpDown
{
    /// <summary>
    /// The lambda runs once per templated TextBox; scope is the name scope for that instance, so
    /// registered names never clash between two TextBoxes.
    /// </summary>
    private static readonly FuncControlTemplate<TextBox> TextBoxTemplate = new((textBox, scope) =>
    {
        // The DataValidationErrors root is the element returned to the framework and hosts the
        // rest of the tree as its content.
        var root = new DataValidationErrors();

        var rootPanel = new Panel();
        root.Content = rootPanel;

        // The outer border draws the TextBox's background, brush, thickness and corner radius, and
        // carries its minimum size so an empty box keeps its size.
        var borderElement = new Border { Name = "PART_BorderElement" };
        rootPanel.Children.Add(borderElement);
        scope.Register("PART_BorderElement", borderElement);
        borderElement.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty));
        borderElement.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty));
        borderElement.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty));
        borderElement.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty));
        borderElement.Bind(Layoutable.MinWidthProperty, new TemplateBinding(Layoutable.MinWidthProperty));
        borderElement.Bind(Layoutable.MinHeightProperty, new TemplateBinding(Layoutable.MinHeightProperty));

        var innerBorder = new Border();
        rootPanel.Children.Add(innerBorder);
        // Using the border thickness as margin keeps the grid inside the stroke. For example, a
        // thickness of 2 gives a margin of 2 on each side, so the text never covers the drawn
        // edge.
        innerBorder.Bind(Layoutable.MarginProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty));

        // Auto columns take the natural width of the side content and the star column takes the
        // rest. For example, a 200-wide grid with 24-wide left and 30-wide right content leaves
        // 146 for the text.
        var grid = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto") };
        innerBorder.Child = grid;

        var leftContentPresenter = new ContentPresenter();
        grid.Children.Add(leftContentPresenter);
        Grid.SetColumn(leftContentPresenter, 0);
        Grid.SetColumnSpan(leftContentPresenter, 1);
        leftContentPresenter.Bind(ContentPresenter.VerticalContentAlignmentProperty, new TemplateBinding(TextBox.VerticalContentAlignmentProperty));
        leftContentPresenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(TextBox.InnerLeftContentProperty));

        var innerDockPanel = new DockPanel { Name = "PART_InnerDockPanel" };
        grid.Children.Add(innerDockPanel);
        scope.Register("PART_InnerDockPanel", innerDockPanel);
        Grid.SetColumn(innerDockPanel, 1);
        Grid.SetColumnSpan(innerDockPanel, 1);
        // Padding becomes the dock panel's margin, so it insets the watermark and text but not the
        // side content.
        innerDockPanel.Bind(Layoutable.MarginProperty, new TemplateBinding(TemplatedControl.PaddingProperty));

        var floatingWatermark = new TextBlock { Name = "PART_FloatingWatermark" };
        innerDockPanel.Children.Add(floatingWatermark);
        scope.Register("PART_FloatingWatermark", floatingWatermark);
        // The accent resource may be a Color, and Foreground needs a brush, so a Color is wrapped
        // in an immutable brush and any other value is passed on unchanged.
        floatingWatermark.Bind(TextBlock.ForegroundProperty, floatingWatermark.GetResourceObservable("SystemAccentColor",
            value => value is Color color ? new ImmutableSolidColorBrush(color) : value));
        floatingWatermark.IsVisible = false;
        floatingWatermark.Bind(TextBlock.TextProperty, new TemplateBinding(TextBox.WatermarkProperty));
        // Docked at the top and added before the scroll viewer, which as the last child fills the
        // space left below it.
        DockPanel.SetDock(floatingWatermark, Dock.Top);

        var scrollViewer = new ScrollViewer { Name = "PART_ScrollViewer" };
        innerDockPanel.Children.Add(scrollViewer);
        scope.Register("PART_ScrollViewer", scrollViewer);
        scrollViewer.Bind(ScrollViewer.HorizontalScrollBarVisibilityProperty, new TemplateBinding(ScrollViewer.HorizontalScrollBarVisibilityProperty));
        scrollViewer.Bind(ScrollViewer.VerticalScrollBarVisibilityProperty, new TemplateBinding(ScrollViewer.VerticalScrollBarVisibilityProperty));
        scrollViewer.Bind(ScrollViewer.IsScrollChainingEnabledProperty, new TemplateBinding(ScrollViewer.IsScrollChainingEnabledProperty));
        scrollViewer.Bind(ScrollViewer.AllowAutoHideProperty, new TemplateBinding(ScrollViewer.AllowAutoHideProperty));
        scrollViewer.Bind(ScrollViewer.BringIntoViewOnFocusChangeProperty, new TemplateBinding(ScrollViewer.BringIntoViewOnFocusChangeProperty));
        // This style reaches the presenter named PART_ContentPresenter inside the ScrollViewer's
        // own template and gives the text area an I-beam cursor.
        scrollViewer.Styles.Add(new Style(x => x.OfType<ScrollContentPresenter>().Name("PART_ContentPresenter"))
        {
            Setters = { new Setter(InputElement.CursorProperty, Cursor.Parse("IBeam")) }
        });

        // A Panel stacks its children in one cell, so the watermark lies under the text presenter
        // added after it.
        var textPanel = new Panel();
        scrollViewer.Content = textPanel;

        var watermark = new TextBlock { Name = "PART_Watermark" };
        textPanel.Children.Add(watermark);
        scope.Register("PART_Watermark", watermark);
        watermark.Opacity = 0.5;
        watermark.Bind(TextBlock.TextProperty, new TemplateBinding(TextBox.WatermarkProperty));
        watermark.Bind(TextBlock.TextAlignmentProperty, new TemplateBinding(TextBox.TextAlignmentProperty));
        watermark.Bind(TextBlock.TextWrappingProperty, new TemplateBinding(TextBox.TextWrappingProperty));
        watermark.Bind(Layoutable.HorizontalAlignmentProperty, new TemplateBinding(TextBox.HorizontalContentAlignmentProperty));
        watermark.Bind(Layoutable.VerticalAlignmentProperty, new TemplateBinding(TextBox.VerticalContentAlignmentProperty));
        // The watermark shows only when both inputs are true. For example, with an empty Text but
        // IME composition text pending, the first input is false and the watermark hides.
        var watermarkVisibility = new MultiBinding { Converter = BoolConverters.And };
        // ProvideValue is given this template's scope, so the element name is looked up among the
        // parts registered here, including the text presenter registered further down.
        watermarkVisibility.Bindings.Add(new ReflectionBindingExtension
        {
            ElementName = "PART_TextPresenter",
            Path = "PreeditText",
            Converter = StringConverters.IsNullOrEmpty
        }.ProvideValue(new NameScopeServiceProvider(scope)));
        // The second input reads Text from the templated parent, the TextBox itself.
        watermarkVisibility.Bindings.Add(new ReflectionBinding
        {
            RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
            Path = "Text",
            Converter = StringConverters.IsNullOrEmpty
        });
        watermark.Bind(Visual.IsVisibleProperty, watermarkVisibility);

        var textPresenter = new TextPresenter { Name = "PART_TextPresenter" };
        textPanel.Children.Add(textPresenter);
        scope.Register("PART_TextPresenter", textPresenter);
        // TwoWay lets text typed through the presenter flow back into TextBox.Text, and from there
        // into the numeric value.
        textPresenter.Bind(TextPresenter.TextProperty, new TemplateBinding(TextBox.TextProperty) { Mode = BindingMode.TwoWay });
        textPresenter.Bind(TextPresenter.CaretBlinkIntervalProperty, new TemplateBinding(TextBox.CaretBlinkIntervalProperty));
        textPresenter.Bind(TextPresenter.CaretIndexProperty, new TemplateBinding(TextBox.CaretIndexProperty));
        textPresenter.Bind(TextPresenter.SelectionStartProperty, new TemplateBinding(TextBox.SelectionStartProperty));
        textPresenter.Bind(TextPresenter.SelectionEndProperty, new TemplateBinding(TextBox.SelectionEndProperty));
        textPresenter.Bind(TextPresenter.TextAlignmentProperty, new TemplateBinding(TextBox.TextAlignmentProperty));
        textPresenter.Bind(TextPresenter.TextWrappingProperty, new TemplateBinding(TextBox.TextWrappingProperty));
        textPresenter.Bind(TextPresenter.LineHeightProperty, new TemplateBinding(TextBox.LineHeightProperty));
        textPresenter.Bind(TextPresenter.LetterSpacingProperty, new TemplateBinding(TemplatedControl.LetterSpacingProperty));
        textPresenter.Bind(TextPresenter.PasswordCharProperty, new TemplateBinding(TextBox.PasswordCharProperty));
        textPresenter.Bind(TextPresenter.RevealPasswordProperty, new TemplateBinding(TextBox.RevealPasswordProperty));
        textPresenter.Bind(TextPresenter.SelectionBrushProperty, new TemplateBinding(TextBox.SelectionBrushProperty));
        textPresenter.Bind(TextPresenter.SelectionForegroundBrushProperty, new TemplateBinding(TextBox.SelectionForegroundBrushProperty));
        textPresenter.Bind(TextPresenter.CaretBrushProperty, new TemplateBinding(TextBox.CaretBrushProperty));
        textPresenter.Bind(Layoutable.HorizontalAlignmentProperty, new TemplateBinding(TextBox.HorizontalContentAlignmentProperty));
        // Unlike the watermark, the presenter is always centred vertically instead of following
        // VerticalContentAlignment.
        textPresenter.VerticalAlignment = VerticalAlignment.Center;

        var rightContentPresenter = new ContentPresenter();
        grid.Children.Add(rightContentPresenter);
        Grid.SetColumn(rightContentPresenter, 2);
        Grid.SetColumnSpan(rightContentPresenter, 1);
        rightContentPresenter.Bind(ContentPresenter.VerticalContentAlignmentProperty, new TemplateBinding(TextBox.VerticalContentAlignmentProperty));
        // The right slot shows InnerRightContent in the Auto column, mirroring the left slot.
        rightContentPresenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(TextBox.InnerRightContentProperty));

        // The root is returned; the parts registered in scope stay reachable by name for this
        // TextBox.
        return root;
    });
}
