/*
 * Builds the visual tree of a horizontal balance slider in code. A grid pinned to one height
 * stacks a notch layer, with marks at both ends and the center, beneath a three-row layout. That
 * layout holds the progress bar, two tick bars and the track with its thumb and repeat buttons,
 * and the whole tree is wrapped in DataValidationErrors. Each named part gets its Name and is
 * registered in the supplied name scope so it can be looked up there. Fixed values and resource
 * bindings use Template priority, and themed values follow resource observables keyed by string.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Styling;
using BELDATIX.Controls.Converters;
using BELDATIX.Controls.Sliders.Converters;

namespace BELDATIX.Controls.Sliders
{
    /// <summary>
    /// Represents a slider control that allows the user to select a value from a range, with the selected value progress bar centered.
    /// </summary>
    public partial class CenteredBalanceSlider : Slider
    {
        /// <summary>
        /// Builds the visual tree of the slider template.
        /// </summary>
        internal static Control BuildTemplate(CenteredBalanceSlider slider, INameScope scope)
        {
            var sliderContainer = new Grid();
            RegisterName(scope, "SliderContainer", sliderContainer);
            // MinHeight and Height come from the same resource, so the container is pinned to
            // exactly that height rather than only bounded below.
            BindResource(sliderContainer, Layoutable.MinHeightProperty, sliderContainer, "SliderHorizontalHeight");
            BindResource(sliderContainer, Layoutable.HeightProperty, sliderContainer, "SliderHorizontalHeight");

            // Order matters: in a Grid, later children draw over earlier ones, so the notch marks
            // sit underneath the progress bar and track.
            sliderContainer.Children.Add(BuildNotch(scope));
            sliderContainer.Children.Add(BuildHorizontalTemplate(slider, scope));

            // The tree is returned inside DataValidationErrors so that validation errors on the
            // slider have a place to be shown around the content.
            return new DataValidationErrors { Content = sliderContainer };
        }

        /// <summary>
        /// Columns are 5 px, star and 5 px. At 200 px wide they become 5, 190 and 5, so the 1-px
        /// center line, centered in its star column, lands near x = 100.
        /// </summary>
        private static Grid BuildNotch(INameScope scope)
        {
            var notch = new Grid { ColumnDefinitions = new ColumnDefinitions("5,*,5") };
            RegisterName(scope, "PART_Notch", notch);

            // The left margin of 4 inside a 5-px column puts the 1-px line at the column's right
            // edge. The second end mark uses a right margin of 4 to sit at its column's left edge.
            var endNotch1 = BuildNotchMark(scope, "PART_EndNotch1", 0, new Thickness(4, 1, 0, 0), new Thickness(4, 0, 0, 1));
            endNotch1.SetValue(Layoutable.WidthProperty, 5d, BindingPriority.Template);
            notch.Children.Add(endNotch1);

            notch.Children.Add(BuildNotchMark(scope, "PART_CenterNotch", 1, new Thickness(0, 1, 0, 0), new Thickness(0, 0, 0, 1)));
            notch.Children.Add(BuildNotchMark(scope, "PART_EndNotch2", 2, new Thickness(0, 1, 4, 0), new Thickness(0, 0, 4, 1)));

            return notch;
        }

        private static Grid BuildNotchMark(INameScope scope, string name, int column, Thickness topMargin, Thickness bottomMargin)
        {
            // Rows are 5 px, star and 5 px. Lines go only in the top and bottom rows, so each mark
            // shows as a short tick above and below the middle, with nothing drawn across it.
            var mark = new Grid { RowDefinitions = new RowDefinitions("5,*,5") };
            RegisterName(scope, name, mark);
            mark.SetValue(Grid.ColumnProperty, column, BindingPriority.Template);

            mark.Children.Add(CreateNotchLine(0, topMargin));
            mark.Children.Add(CreateNotchLine(2, bottomMargin));

            return mark;
        }

        private static Rectangle CreateNotchLine(int row, Thickness margin)
        {
            // The fixed Width of 1 with default stretch alignment centers the line horizontally
            // within its cell.
            var line = new Rectangle();
            line.SetValue(Grid.RowProperty, row, BindingPriority.Template);
            BindResource(line, Shape.FillProperty, line, "CenteredBalanceSliderNotchBrush");
            line.SetValue(Layoutable.WidthProperty, 1d, BindingPriority.Template);
            line.SetValue(Layoutable.MarginProperty, margin, BindingPriority.Template);
            return line;
        }

        private static Grid BuildHorizontalTemplate(CenteredBalanceSlider slider, INameScope scope)
        {
            // Every child spans all three columns. The Auto,Auto,* split matters only to content
            // placed in a single column.
            var horizontalTemplate = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,Auto,*") };
            RegisterName(scope, "HorizontalTemplate", horizontalTemplate);
            BindResource(horizontalTemplate, Layoutable.MinHeightProperty, horizontalTemplate, "SliderHorizontalHeight");
            BindResource(horizontalTemplate, Layoutable.HeightProperty, horizontalTemplate, "SliderHorizontalHeight");

            var preContentRow = new RowDefinition();
            // RowDefinition has no resource lookup of its own, so the grid is passed as the host
            // from which the resource is resolved.
            BindResource(preContentRow, RowDefinition.HeightProperty, horizontalTemplate, "SliderPreContentMargin");
            horizontalTemplate.RowDefinitions.Add(preContentRow);

            var contentRow = new RowDefinition();
            contentRow.SetValue(RowDefinition.HeightProperty, GridLength.Auto, BindingPriority.Template);
            horizontalTemplate.RowDefinitions.Add(contentRow);

            var postContentRow = new RowDefinition();
            BindResource(postContentRow, RowDefinition.HeightProperty, horizontalTemplate, "SliderPostContentMargin");
            horizontalTemplate.RowDefinitions.Add(postContentRow);

            // The progress bar and track share row 1, and the track is added later so it draws
            // above the bar. The two tick bars sit in the margin rows, aligned toward the content
            // row.
            horizontalTemplate.Children.Add(BuildProgressBar(scope));
            horizontalTemplate.Children.Add(CreateTickBar(scope, "TopTickBar", 0, VerticalAlignment.Bottom, TickBarPlacement.Top));
            horizontalTemplate.Children.Add(CreateTickBar(scope, "BottomTickBar", 2, VerticalAlignment.Top, TickBarPlacement.Bottom));
            horizontalTemplate.Children.Add(BuildTrack(slider, scope));

            return horizontalTemplate;
        }

        private static Grid BuildProgressBar(INameScope scope)
        {
            // The layers, from bottom to top, are the track background, the fill (color plus
            // outline) and a full-size style overlay. All use a corner radius of 4 on an 8-px
            // height, so their ends are fully rounded.
            var progressBar = new Grid();
            RegisterName(scope, "ProgressBar", progressBar);
            progressBar.SetValue(Grid.ColumnSpanProperty, 3, BindingPriority.Template);
            progressBar.SetValue(Grid.RowProperty, 1, BindingPriority.Template);
            progressBar.SetValue(Layoutable.HeightProperty, 8d, BindingPriority.Template);

            var trackBorder = new Border();
            trackBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(4), BindingPriority.Template);
            trackBorder.SetValue(Border.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
            BindResource(trackBorder, Border.BorderBrushProperty, trackBorder, "CenteredBalanceSliderTrackBorderBrush");
            BindResource(trackBorder, Border.BackgroundProperty, trackBorder, "CenteredBalanceSliderTrackBackgroundBrush");
            progressBar.Children.Add(trackBorder);

            var fill = new Grid();
            // Because the fill is left-aligned, its left margin sets where it starts and its width
            // sets how far it reaches; both values come from converters fed the same inputs.
            fill.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left, BindingPriority.Template);
            fill.Bind(Layoutable.WidthProperty, CreateRangeBinding(CenteredBalanceSliderWidthConverter.Instance, progressBar));
            fill.Bind(Layoutable.MarginProperty, CreateRangeBinding(CenteredBalanceSliderMarginConverter.Instance, progressBar));

            var progress = new Border();
            progress.SetValue(Border.CornerRadiusProperty, new CornerRadius(4), BindingPriority.Template);
            // The color converter receives, in order, the constant true, the slider's
            // UseSystemAccentColor and its AccentColor.
            var progressColor = new MultiBinding { Converter = SliderProgressColorConverter.Instance };
            progressColor.Bindings.Add(new ReflectionBinding { Source = true });
            progressColor.Bindings.Add(CreateTemplatedParentBinding("UseSystemAccentColor"));
            progressColor.Bindings.Add(CreateTemplatedParentBinding("AccentColor"));
            progress.Bind(Border.BackgroundProperty, progressColor);
            fill.Children.Add(progress);

            var progressBorder = new Border();
            progressBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(4), BindingPriority.Template);
            progressBorder.SetValue(Border.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
            BindResource(progressBorder, Border.BorderBrushProperty, progressBorder, "CenteredBalanceSliderProgressBorderBrush");
            fill.Children.Add(progressBorder);

            progressBar.Children.Add(fill);

            var styleBorder = new Border();
            styleBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(4), BindingPriority.Template);
            BindResource(styleBorder, Border.BackgroundProperty, styleBorder, "CenteredBalanceSliderStyleBackgroundBrush");
            progressBar.Children.Add(styleBorder);

            return progressBar;
        }

        /// <summary>
        /// A MultiBinding passes its values to the converter in list order, so both converters
        /// depend on this exact order: Value, Minimum, Maximum, the progress bar's Bounds, and the
        /// constant false. Binding Bounds makes the fill recompute after each layout pass that
        /// resizes the bar.
        /// </summary>
        private static MultiBinding CreateRangeBinding(IMultiValueConverter converter, Grid progressBar)
        {
            var binding = new MultiBinding { Converter = converter };
            binding.Bindings.Add(CreateTemplatedParentBinding("Value"));
            binding.Bindings.Add(CreateTemplatedParentBinding("Minimum"));
            binding.Bindings.Add(CreateTemplatedParentBinding("Maximum"));
            // The source is the progress bar element itself rather than the templated parent, so
            // the measured size is that of the 8-px bar spanning the row.
            binding.Bindings.Add(new ReflectionBinding { Path = "Bounds", Source = progressBar });
            binding.Bindings.Add(new ReflectionBinding { Source = false });
            return binding;
        }

        /// <summary>
        /// TemplatedParent resolves to the slider this tree is built for. ReflectionBinding
        /// resolves the path by name at runtime, so a misspelled path only fails when the binding
        /// is evaluated.
        /// </summary>
        private static ReflectionBinding CreateTemplatedParentBinding(string path)
        {
            return new ReflectionBinding
            {
                Path = path,
                RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
            };
        }

        private static TickBar CreateTickBar(INameScope scope, string name, int row, VerticalAlignment verticalAlignment, TickBarPlacement placement)
        {
            var tickBar = new TickBar();
            RegisterName(scope, name, tickBar);
            tickBar.SetValue(Grid.RowProperty, row, BindingPriority.Template);
            tickBar.SetValue(Grid.ColumnSpanProperty, 3, BindingPriority.Template);
            // Ticks, frequency, orientation and range all mirror the slider, so the marks line up
            // with the track's own scale.
            tickBar.Bind(TickBar.TicksProperty, new TemplateBinding(Slider.TicksProperty));
            tickBar.Bind(TickBar.TickFrequencyProperty, new TemplateBinding(Slider.TickFrequencyProperty));
            tickBar.Bind(TickBar.OrientationProperty, new TemplateBinding(Slider.OrientationProperty));
            tickBar.Bind(TickBar.MinimumProperty, new TemplateBinding(RangeBase.MinimumProperty));
            tickBar.Bind(TickBar.MaximumProperty, new TemplateBinding(RangeBase.MaximumProperty));
            BindResource(tickBar, Layoutable.HeightProperty, tickBar, "SliderOutsideTickBarThemeHeight");
            tickBar.SetValue(Layoutable.MarginProperty, new Thickness(0), BindingPriority.Template);
            tickBar.SetValue(Layoutable.VerticalAlignmentProperty, verticalAlignment, BindingPriority.Template);
            tickBar.SetValue(TickBar.PlacementProperty, placement, BindingPriority.Template);
            // Both tick bars start hidden.
            tickBar.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);
            BindResource(tickBar, TickBar.FillProperty, tickBar, "SliderTickBarFill");
            return tickBar;
        }

        private static Track BuildTrack(CenteredBalanceSlider slider, INameScope scope)
        {
            var track = new Track();
            RegisterName(scope, "PART_Track", track);
            track.SetValue(Grid.RowProperty, 1, BindingPriority.Template);
            track.SetValue(Grid.ColumnSpanProperty, 3, BindingPriority.Template);
            track.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
            track.SetValue(Layoutable.MarginProperty, new Thickness(0), BindingPriority.Template);
            track.Bind(Track.MinimumProperty, new TemplateBinding(RangeBase.MinimumProperty));
            track.Bind(Track.MaximumProperty, new TemplateBinding(RangeBase.MaximumProperty));
            // TwoWay makes thumb drags and repeat-button clicks inside the track write back to the
            // slider's Value. Minimum and Maximum flow in one direction only.
            track.Bind(Track.ValueProperty, new TemplateBinding(RangeBase.ValueProperty) { Mode = BindingMode.TwoWay });
            track.Bind(Track.IsDirectionReversedProperty, new TemplateBinding(Slider.IsDirectionReversedProperty));
            // The orientation is fixed to horizontal and not bound to the slider's Orientation,
            // unlike the tick bars, which follow that property.
            track.SetValue(Track.OrientationProperty, Orientation.Horizontal, BindingPriority.Template);

            track.SetValue(Track.DecreaseButtonProperty, CreateRepeatButton(slider, scope, "PART_DecreaseButton", "HadoukenSliderLeftRepeatButton"), BindingPriority.Template);
            track.SetValue(Track.IncreaseButtonProperty, CreateRepeatButton(slider, scope, "PART_IncreaseButton", "HadoukenSliderRightRepeatButton"), BindingPriority.Template);

            var thumb = new Thumb();
            // The thumb is attached to the track before it is named and styled, so the track owns
            // it and positions it along the range.
            track.Thumb = thumb;
            RegisterName(scope, "thumb", thumb);
            BindResource(thumb, Layoutable.WidthProperty, thumb, "SliderHorizontalThumbWidth");
            BindResource(thumb, Layoutable.HeightProperty, thumb, "SliderHorizontalThumbHeight");
            thumb.SetValue(Layoutable.MarginProperty, new Thickness(0), BindingPriority.Template);
            thumb.SetValue(TemplatedControl.PaddingProperty, new Thickness(0), BindingPriority.Template);
            BindResource(thumb, TemplatedControl.BackgroundProperty, thumb, "SliderThumbBackground");
            thumb.SetValue(TemplatedControl.BorderThicknessProperty, new Thickness(0), BindingPriority.Template);
            // The theme is found by a one-time lookup from the slider at build time; if the key is
            // missing then, the thumb keeps its default theme.
            SetTheme(thumb, slider, "HadoukenSliderThumbTheme");
            // The thumb's DataContext becomes the current Value, so bindings inside its theme that
            // use the data context see that number.
            thumb.Bind(StyledElement.DataContextProperty, new TemplateBinding(RangeBase.ValueProperty));

            return track;
        }

        /// <summary>
        /// The host passed in is the slider, so theme lookups start from it rather than from the
        /// new button, which is not yet in any tree.
        /// </summary>
        private static RepeatButton CreateRepeatButton(IResourceHost host, INameScope scope, string name, string themeKey)
        {
            var button = new RepeatButton();
            RegisterName(scope, name, button);
            SetTheme(button, host, themeKey);
            button.SetValue(TemplatedControl.BackgroundProperty, Brushes.Transparent, BindingPriority.Template);
            // The buttons are not focusable, so clicking the track area does not move keyboard
            // focus onto them.
            button.SetValue(InputElement.FocusableProperty, false, BindingPriority.Template);
            return button;
        }

        private static void RegisterName(INameScope scope, string name, StyledElement element)
        {
            // Setting Name as well as registering it keeps the element's own Name consistent with
            // the key under which the scope finds it.
            element.Name = name;
            scope.Register(name, element);
        }

        private static void BindResource(AvaloniaObject target, AvaloniaProperty property, IResourceHost host, string key)
        {
            // GetResourceObservable pushes a new value whenever the resource under that key
            // changes or becomes reachable from the host. That keeps theme-dependent brushes and
            // sizes current without rebuilding the tree.
            target.Bind(property, host.GetResourceObservable(key), BindingPriority.Template);
        }

        private static void SetTheme(StyledElement target, IResourceHost host, string key)
        {
            // This lookup is not observable: a theme added or replaced later is not picked up.
            if (host.TryFindResource(key, out var theme))
            {
                // If the key holds something that is not a ControlTheme, the as cast yields null,
                // and null is what gets assigned.
                target.SetValue(StyledElement.ThemeProperty, theme as ControlTheme, BindingPriority.Template);
            }
        }
    }
}
