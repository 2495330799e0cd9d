/*
 * Builds in code the vertical layout of a ColorSlider: a validation-error wrapper around a
 * bordered container, a three-column grid holding a 12-pixel colour strip, two tick bars and a
 * vertical track with its repeat buttons and thumb. Each named part is registered in the given
 * name scope so lookups by name, such as the "#PART_Track" binding below, can find it. Range,
 * value, tick and direction settings come from the slider through template bindings. Sizes,
 * brushes and themes are looked up by resource key, and observable bindings follow those resources
 * if they change.
 */
using Avalonia;
using Avalonia.Markup.Xaml.MarkupExtensions;
using BELDATIX.Controls.Commons;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Styling;
using System;

namespace BELDATIX.Controls.Sliders;

public partial class ColorSlider : Slider
{
    /// <summary>
    /// The slider argument is used only to look up control themes for the buttons and thumb. The
    /// nameScope must be the scope of this template instance. The returned DataValidationErrors
    /// wrapper is the root of the tree.
    /// </summary>
    private static Control BuildVerticalTemplate(ColorSlider slider, INameScope nameScope)
    {
        var root = new DataValidationErrors();

        var border = new Border();
        border.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty));
        border.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty));
        border.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty));
        root.Content = border;

        var sliderContainer = new Grid { Name = "SliderContainer" };
        nameScope.Register("SliderContainer", sliderContainer);
        Grid.SetRow(sliderContainer, 1);
        sliderContainer.Bind(Panel.BackgroundProperty, sliderContainer.GetResourceObservable("SliderContainerBackground"));
        // The slider's Padding becomes this container's Margin, so padding insets everything
        // inside the border.
        sliderContainer.Bind(Layoutable.MarginProperty, new TemplateBinding(TemplatedControl.PaddingProperty));

        // The style belongs to sliderContainer, so it reaches both tick bars placed further down
        // in this tree.
        var tickBarStyle = new Style(x => x.OfType<TickBar>());
        // The binding resolves "#PART_Track" through the template's name scope, so the track must
        // be registered under exactly that name.
        tickBarStyle.Setters.Add(new Setter(TickBar.ReservedSpaceProperty,
            new ReflectionBindingExtension("#PART_Track.Thumb.Bounds").ProvideValue(new NameScopeServiceProvider(nameScope))));
        sliderContainer.Styles.Add(tickBarStyle);
        border.Child = sliderContainer;

        var verticalTemplate = new Grid { Name = "VerticalTemplate" };
        nameScope.Register("VerticalTemplate", verticalTemplate);
        verticalTemplate.Bind(Layoutable.MinWidthProperty, verticalTemplate.GetResourceObservable("SliderVerticalWidth"));
        // Every child added below spans all three rows, so together they fill the whole height.
        verticalTemplate.RowDefinitions = new RowDefinitions
        {
            new RowDefinition(new GridLength(1, GridUnitType.Star)),
            new RowDefinition(GridLength.Auto),
            new RowDefinition(GridLength.Auto)
        };

        // The outer columns take their widths from margin resources. Tick bars sit in these outer
        // columns, and the strip and track share the auto-sized middle column.
        var preContentColumn = new ColumnDefinition();
        preContentColumn.Bind(ColumnDefinition.WidthProperty, verticalTemplate.GetResourceObservable("SliderPreContentMargin"));
        verticalTemplate.ColumnDefinitions.Add(preContentColumn);
        verticalTemplate.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        var postContentColumn = new ColumnDefinition();
        postContentColumn.Bind(ColumnDefinition.WidthProperty, verticalTemplate.GetResourceObservable("SliderPostContentMargin"));
        verticalTemplate.ColumnDefinitions.Add(postContentColumn);
        sliderContainer.Children.Add(verticalTemplate);

        // A corner radius of 6 on a width of 12 is half the width, so the strip's ends are fully
        // rounded.
        var colorBackground = new Border
        {
            Name = "PART_ColorBackground",
            Width = 12,
            CornerRadius = new CornerRadius(6),
            BorderThickness = new Thickness(1),
            VerticalAlignment = VerticalAlignment.Stretch
        };
        nameScope.Register("PART_ColorBackground", colorBackground);
        Grid.SetColumn(colorBackground, 1);
        Grid.SetRowSpan(colorBackground, 3);
        colorBackground.Bind(Border.BorderBrushProperty, colorBackground.GetResourceObservable("IncreaseButtonBorderBrush"));
        verticalTemplate.Children.Add(colorBackground);

        // The left tick bar stays in the default column 0. It starts hidden.
        var leftTickBar = new TickBar
        {
            Name = "LeftTickBar",
            Margin = new Thickness(0, 0, 4, 0),
            HorizontalAlignment = HorizontalAlignment.Right,
            Placement = TickBarPlacement.Left,
            IsVisible = false
        };
        nameScope.Register("LeftTickBar", leftTickBar);
        Grid.SetRowSpan(leftTickBar, 3);
        // The tick bar takes its ticks, frequency, orientation and range from the slider, so its
        // marks line up with the track's range.
        leftTickBar.Bind(TickBar.TicksProperty, new TemplateBinding(Slider.TicksProperty));
        leftTickBar.Bind(TickBar.TickFrequencyProperty, new TemplateBinding(Slider.TickFrequencyProperty));
        leftTickBar.Bind(TickBar.OrientationProperty, new TemplateBinding(Slider.OrientationProperty));
        leftTickBar.Bind(TickBar.MinimumProperty, new TemplateBinding(RangeBase.MinimumProperty));
        leftTickBar.Bind(TickBar.MaximumProperty, new TemplateBinding(RangeBase.MaximumProperty));
        // Width comes from the SliderOutsideTickBarThemeHeight resource, as the key stands.
        leftTickBar.Bind(Layoutable.WidthProperty, leftTickBar.GetResourceObservable("SliderOutsideTickBarThemeHeight"));
        leftTickBar.Bind(TickBar.FillProperty, leftTickBar.GetResourceObservable("SliderTickBarFill"));
        verticalTemplate.Children.Add(leftTickBar);

        // The right tick bar mirrors the left one in column 2, with its margin on the opposite
        // side.
        var rightTickBar = new TickBar
        {
            Name = "RightTickBar",
            Margin = new Thickness(4, 0, 0, 0),
            HorizontalAlignment = HorizontalAlignment.Left,
            Placement = TickBarPlacement.Right,
            IsVisible = false
        };
        nameScope.Register("RightTickBar", rightTickBar);
        Grid.SetRowSpan(rightTickBar, 3);
        Grid.SetColumn(rightTickBar, 2);
        rightTickBar.Bind(TickBar.TicksProperty, new TemplateBinding(Slider.TicksProperty));
        rightTickBar.Bind(TickBar.TickFrequencyProperty, new TemplateBinding(Slider.TickFrequencyProperty));
        rightTickBar.Bind(TickBar.OrientationProperty, new TemplateBinding(Slider.OrientationProperty));
        rightTickBar.Bind(TickBar.MinimumProperty, new TemplateBinding(RangeBase.MinimumProperty));
        rightTickBar.Bind(TickBar.MaximumProperty, new TemplateBinding(RangeBase.MaximumProperty));
        rightTickBar.Bind(Layoutable.WidthProperty, rightTickBar.GetResourceObservable("SliderOutsideTickBarThemeHeight"));
        rightTickBar.Bind(TickBar.FillProperty, rightTickBar.GetResourceObservable("SliderTickBarFill"));
        verticalTemplate.Children.Add(rightTickBar);

        // The track shares column 1 with the colour strip. It is added after the strip, so it is
        // drawn on top of it.
        var track = new Track
        {
            Name = "PART_Track",
            Orientation = Orientation.Vertical
        };
        nameScope.Register("PART_Track", track);
        Grid.SetRowSpan(track, 3);
        Grid.SetColumn(track, 1);
        Grid.SetColumnSpan(track, 1);
        track.Bind(Track.MinimumProperty, new TemplateBinding(RangeBase.MinimumProperty));
        track.Bind(Track.MaximumProperty, new TemplateBinding(RangeBase.MaximumProperty));
        // TwoWay lets thumb drags and button clicks on the track write back to the slider's Value.
        track.Bind(Track.ValueProperty, new TemplateBinding(RangeBase.ValueProperty) { Mode = BindingMode.TwoWay });
        track.Bind(Track.IsDirectionReversedProperty, new TemplateBinding(Slider.IsDirectionReversedProperty));

        // The `as` cast leaves Theme null when the resource is missing or is not a ControlTheme.
        // Focusable is false so keyboard focus stays on the slider and not on the track buttons.
        var decreaseButton = new RepeatButton
        {
            Name = "PART_DecreaseButton",
            Theme = slider.FindResource("HadoukenSliderBottomRepeatButton") as ControlTheme,
            Focusable = false
        };
        nameScope.Register("PART_DecreaseButton", decreaseButton);
        // Only the decrease button gets the SliderTrackValueFill background. The increase button
        // keeps whatever its theme supplies.
        decreaseButton.Bind(TemplatedControl.BackgroundProperty, decreaseButton.GetResourceObservable("SliderTrackValueFill"));
        track.DecreaseButton = decreaseButton;

        var increaseButton = new RepeatButton
        {
            Name = "PART_IncreaseButton",
            Theme = slider.FindResource("HadoukenSliderTopRepeatButton") as ControlTheme,
            Focusable = false
        };
        nameScope.Register("PART_IncreaseButton", increaseButton);
        track.IncreaseButton = increaseButton;

        // The thumb is registered under the name "thumb" rather than a PART_ name. Its zero
        // margin, padding and border thickness remove any spacing around it.
        var thumb = new Thumb
        {
            Name = "thumb",
            Margin = new Thickness(0),
            Padding = new Thickness(0),
            BorderThickness = new Thickness(0),
            Theme = slider.FindResource("HadoukenSliderThumbTheme") as ControlTheme
        };
        nameScope.Register("thumb", thumb);
        thumb.Bind(Layoutable.WidthProperty, thumb.GetResourceObservable("SliderVerticalThumbWidth"));
        thumb.Bind(Layoutable.HeightProperty, thumb.GetResourceObservable("SliderVerticalThumbHeight"));
        thumb.Bind(TemplatedControl.BackgroundProperty, thumb.GetResourceObservable("SliderThumbBackground"));
        // The thumb's DataContext is the slider's current Value, so bindings in the thumb's theme
        // can show or react to the value.
        thumb.Bind(StyledElement.DataContextProperty, new TemplateBinding(RangeBase.ValueProperty));
        track.Thumb = thumb;

        // The track is added last, so it is drawn above the strip and both tick bars.
        verticalTemplate.Children.Add(track);

        return root;
    }
}
