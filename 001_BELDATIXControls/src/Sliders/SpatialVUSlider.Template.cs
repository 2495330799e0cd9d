/*
 * Builds, in code, the control template for a vertical slider with three columns: gain labels on
 * the left, the track, tick bars and thumb in the middle, and volume-level segments on the right.
 * BuildSliderTemplate creates the tree under a DataValidationErrors root and registers named parts
 * in the given name scope so the slider can find them by name. It feeds the slider's GainLabels,
 * VolumeSegments, ProgressHeight, tick and range properties in through template bindings. Fixed
 * values are set at Template priority, and theme sizes and brushes come from resource observables,
 * so they follow resource changes.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using BELDATIX.Controls.Converters;

namespace BELDATIX.Controls.Sliders;

public partial class SpatialVUSlider : Slider
{
    private static partial class TemplateBuilder
    {
        /// <summary>
        ///     Builds the visual tree of the slider template.
        /// </summary>
        public static Control BuildSliderTemplate(SpatialVUSlider slider, INameScope scope)
        {
            // The DataValidationErrors root lets validation errors on the slider show around the
            // whole template.
            var root = new DataValidationErrors();

            // The outer columns share the leftover width equally and the middle column is fixed at
            // 28 pixels for the track. For example, a 100-pixel-wide slider gives 36, 28 and 36.
            var layoutGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("*,28,*")
            };
            root.Content = layoutGrid;

            // Gain labels on the left
            var gainLabelList = new ListBox();
            // Values set at BindingPriority.Template rank below local values and styles, so styles
            // can override these defaults.
            gainLabelList.SetValue(Layoutable.MarginProperty, new Thickness(0, 0, 3, 0), BindingPriority.Template);
            gainLabelList.Bind(ItemsControl.ItemsSourceProperty, new TemplateBinding(GainLabelsProperty));
            // The ARGB value has alpha 00, so the list background is fully transparent.
            gainLabelList.SetValue(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0x00FFFFFFu), BindingPriority.Template);
            // Disabling the vertical scroll bar keeps the labels from scrolling, so they stay laid
            // out against the list's visible height.
            gainLabelList.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled, BindingPriority.Template);

            // This theme replaces the default ListBoxItem theme for every label container the list
            // creates.
            var itemTheme = new ControlTheme(typeof(ListBoxItem));

            // The converter receives the item itself, the ancestor ListBox's Items and its Bounds.
            // Because Bounds is one of the inputs, each label's height is recomputed whenever the
            // list is resized. How the height is derived from these values is up to the converter.
            var heightBinding = new MultiBinding
            {
                Converter = ListBoxItemToHeightConverter.Instance
            };
            // Path "." binds to the container's DataContext, which is the label item itself.
            heightBinding.Bindings.Add(new ReflectionBinding { Path = "." });
            heightBinding.Bindings.Add(new ReflectionBinding
            {
                Path = "Items",
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(ListBox) }
            });
            heightBinding.Bindings.Add(new ReflectionBinding
            {
                Path = "Bounds",
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(ListBox) }
            });
            itemTheme.Setters.Add(new Setter(Layoutable.HeightProperty, heightBinding));
            // Each label container is given the template from BuildGainLabelItem, so the default
            // ListBoxItem visuals are not used.
            itemTheme.Setters.Add(new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<ListBoxItem>(BuildGainLabelItem)));

            gainLabelList.SetValue(ItemsControl.ItemContainerThemeProperty, itemTheme, BindingPriority.Template);
            layoutGrid.Children.Add(gainLabelList);

            // Volume level segments on the right
            var volumeLevelPanel = new ItemsControl
            {
                Name = "PART_VolumeLevelPanel"
            };
            // The name must stay "PART_VolumeLevelPanel", because code that looks up this part in
            // the name scope finds it only by that string.
            scope.Register("PART_VolumeLevelPanel", volumeLevelPanel);
            volumeLevelPanel.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left, BindingPriority.Template);
            volumeLevelPanel.SetValue(Grid.ColumnProperty, 2, BindingPriority.Template);
            // With width 6, a 3-pixel left margin and 2-pixel top and bottom margins, the segment
            // strip sits just right of the track column and is inset slightly from the top and
            // bottom edges.
            volumeLevelPanel.SetValue(Layoutable.WidthProperty, 6d, BindingPriority.Template);
            volumeLevelPanel.SetValue(Layoutable.MarginProperty, new Thickness(3, 2, 0, 2), BindingPriority.Template);
            volumeLevelPanel.Bind(ItemsControl.ItemsSourceProperty, new TemplateBinding(VolumeSegmentsProperty));
            // The items panel and the per-segment data template are both produced by builder
            // methods of this class.
            volumeLevelPanel.SetValue(ItemsControl.ItemsPanelProperty, new FuncTemplate<Panel>(BuildVolumeSegmentsPanel), BindingPriority.Template);
            volumeLevelPanel.SetValue(ItemsControl.ItemTemplateProperty, new FuncDataTemplate<object>(BuildVolumeSegmentItem), BindingPriority.Template);
            layoutGrid.Children.Add(volumeLevelPanel);

            // Slider track, tick bars and thumb in the middle
            var sliderContainer = new Grid
            {
                Name = "SliderContainer"
            };
            sliderContainer.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
            scope.Register("SliderContainer", sliderContainer);
            // MinWidth follows the SliderVerticalWidth resource, so a theme can widen the track
            // area.
            sliderContainer.Bind(Layoutable.MinWidthProperty, sliderContainer.GetResourceObservable("SliderVerticalWidth"));
            // The columns are 7, 8 and 7 pixels, 22 in total, which fits inside the 28-pixel
            // middle column. The track sits in the 8-pixel column and the tick bars sit in the
            // outer ones.
            sliderContainer.RowDefinitions = new RowDefinitions("*,Auto,Auto");
            sliderContainer.ColumnDefinitions = new ColumnDefinitions("7,8,7");
            layoutGrid.Children.Add(sliderContainer);

            var progressBar = new Grid
            {
                Name = "ProgressBar"
            };
            scope.Register("ProgressBar", progressBar);
            // Spanning all three rows makes the track run the full height of the container.
            progressBar.SetValue(Grid.RowSpanProperty, 3, BindingPriority.Template);
            progressBar.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
            sliderContainer.Children.Add(progressBar);

            var trackBorder = new Border();
            trackBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(4), BindingPriority.Template);
            trackBorder.SetValue(Border.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
            trackBorder.Bind(Border.BorderBrushProperty, trackBorder.GetResourceObservable("SliderTrackBorderBrush"));
            trackBorder.Bind(Border.BackgroundProperty, trackBorder.GetResourceObservable("SliderTrackBackgroundBrush"));
            progressBar.Children.Add(trackBorder);

            // Because this grid is bottom-aligned and its height is bound to ProgressHeight, the
            // fill grows upward from the bottom. For example, a ProgressHeight of 40 colours only
            // the bottom 40 pixels of the track.
            var progressGrid = new Grid();
            progressGrid.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Bottom, BindingPriority.Template);
            progressGrid.Bind(Layoutable.HeightProperty, new TemplateBinding(ProgressHeightProperty));
            progressBar.Children.Add(progressGrid);

            var progressFill = new Border();
            progressFill.SetValue(Border.CornerRadiusProperty, new CornerRadius(4), BindingPriority.Template);

            // The converter receives a constant true, followed by the templated parent's
            // UseSystemAccentColor and AccentColor, and returns the fill brush.
            var colorBinding = new MultiBinding
            {
                Converter = SliderProgressColorConverter.Instance
            };
            // Source = true supplies a fixed first value rather than reading a property.
            colorBinding.Bindings.Add(new ReflectionBinding { Source = true });
            colorBinding.Bindings.Add(new ReflectionBinding
            {
                Path = "UseSystemAccentColor",
                RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
            });
            colorBinding.Bindings.Add(new ReflectionBinding
            {
                Path = "AccentColor",
                RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
            });
            progressFill.Bind(Border.BackgroundProperty, colorBinding);
            progressGrid.Children.Add(progressFill);

            var progressBorder = new Border();
            progressBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(4), BindingPriority.Template);
            progressBorder.SetValue(Border.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
            progressBorder.Bind(Border.BorderBrushProperty, progressBorder.GetResourceObservable("SliderProgressBorderBrush"));
            progressGrid.Children.Add(progressBorder);

            // The overlay is added to progressBar after progressGrid, so it draws on top of both
            // the track and the fill.
            var overlayBorder = new Border();
            overlayBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(4), BindingPriority.Template);
            overlayBorder.Bind(Border.BackgroundProperty, overlayBorder.GetResourceObservable("VerticalSliderStyleBackgroundBrush"));
            progressBar.Children.Add(overlayBorder);

            // No column is set on this tick bar, so it stays in column 0, left of the track.
            var leftTickBar = new TickBar
            {
                Name = "LeftTickBar"
            };
            scope.Register("LeftTickBar", leftTickBar);
            leftTickBar.SetValue(Grid.RowSpanProperty, 3, BindingPriority.Template);
            leftTickBar.Bind(TickBar.TicksProperty, new TemplateBinding(Slider.TicksProperty));
            leftTickBar.Bind(TickBar.TickFrequencyProperty, new TemplateBinding(Slider.TickFrequencyProperty));
            leftTickBar.Bind(TickBar.OrientationProperty, new TemplateBinding(Slider.OrientationProperty));
            leftTickBar.Bind(TickBar.MinimumProperty, new TemplateBinding(RangeBase.MinimumProperty));
            leftTickBar.Bind(TickBar.MaximumProperty, new TemplateBinding(RangeBase.MaximumProperty));
            leftTickBar.Bind(Layoutable.WidthProperty, leftTickBar.GetResourceObservable("SliderOutsideTickBarThemeHeight"));
            leftTickBar.SetValue(Layoutable.MarginProperty, new Thickness(0, 0, 4, 0), BindingPriority.Template);
            leftTickBar.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Right, BindingPriority.Template);
            leftTickBar.SetValue(TickBar.PlacementProperty, TickBarPlacement.Left, BindingPriority.Template);
            // Both tick bars start hidden at Template priority, so a style or local value must set
            // IsVisible for them to appear.
            leftTickBar.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);
            leftTickBar.Bind(TickBar.FillProperty, leftTickBar.GetResourceObservable("SliderTickBarFill"));
            sliderContainer.Children.Add(leftTickBar);

            var rightTickBar = new TickBar
            {
                Name = "RightTickBar"
            };
            scope.Register("RightTickBar", rightTickBar);
            rightTickBar.SetValue(Grid.RowSpanProperty, 3, BindingPriority.Template);
            rightTickBar.SetValue(Grid.ColumnProperty, 2, BindingPriority.Template);
            rightTickBar.Bind(TickBar.TicksProperty, new TemplateBinding(Slider.TicksProperty));
            rightTickBar.Bind(TickBar.TickFrequencyProperty, new TemplateBinding(Slider.TickFrequencyProperty));
            rightTickBar.Bind(TickBar.OrientationProperty, new TemplateBinding(Slider.OrientationProperty));
            rightTickBar.Bind(TickBar.MinimumProperty, new TemplateBinding(RangeBase.MinimumProperty));
            rightTickBar.Bind(TickBar.MaximumProperty, new TemplateBinding(RangeBase.MaximumProperty));
            rightTickBar.Bind(Layoutable.WidthProperty, rightTickBar.GetResourceObservable("SliderOutsideTickBarThemeHeight"));
            rightTickBar.SetValue(Layoutable.MarginProperty, new Thickness(4, 0, 0, 0), BindingPriority.Template);
            rightTickBar.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left, BindingPriority.Template);
            rightTickBar.SetValue(TickBar.PlacementProperty, TickBarPlacement.Right, BindingPriority.Template);
            rightTickBar.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);
            rightTickBar.Bind(TickBar.FillProperty, rightTickBar.GetResourceObservable("SliderTickBarFill"));
            sliderContainer.Children.Add(rightTickBar);

            // The part registered as PART_Thumb is a Grid in the track column that hosts the
            // Thumb. Anything that looks up this part gets the Grid, not the Thumb.
            var thumbContainer = new Grid
            {
                Name = "PART_Thumb"
            };
            scope.Register("PART_Thumb", thumbContainer);
            thumbContainer.SetValue(Grid.RowSpanProperty, 3, BindingPriority.Template);
            thumbContainer.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
            thumbContainer.SetValue(Grid.ColumnSpanProperty, 1, BindingPriority.Template);
            sliderContainer.Children.Add(thumbContainer);

            var thumb = new Thumb
            {
                Name = "thumb"
            };
            scope.Register("thumb", thumb);
            // The thumb is bottom-aligned inside its grid, which matches the fill growing upward
            // from the bottom.
            thumb.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Bottom, BindingPriority.Template);
            thumb.Bind(Layoutable.WidthProperty, thumb.GetResourceObservable("SliderVerticalThumbWidth"));
            thumb.Bind(Layoutable.HeightProperty, thumb.GetResourceObservable("SliderVerticalThumbHeight"));
            thumb.SetValue(Layoutable.MarginProperty, new Thickness(0), BindingPriority.Template);
            thumb.SetValue(TemplatedControl.PaddingProperty, new Thickness(0), BindingPriority.Template);
            thumb.Bind(TemplatedControl.BackgroundProperty, thumb.GetResourceObservable("SliderThumbBackground"));
            thumb.SetValue(TemplatedControl.BorderThicknessProperty, new Thickness(0), BindingPriority.Template);
            // The thumb theme is looked up once from the slider's resources when the template is
            // built and does not follow later resource changes. If the resource is missing or is
            // not a ControlTheme, the thumb keeps its default theme.
            if (slider.FindResource("HadoukenSliderThumbTheme") is ControlTheme thumbTheme)
            {
                thumb.SetValue(StyledElement.ThemeProperty, thumbTheme, BindingPriority.Template);
            }

            thumbContainer.Children.Add(thumb);

            // The root is the only object returned. The named parts are reached through the scope
            // they were registered in.
            return root;
        }
    }
}
