/*
 * Builds in code the control tree for a horizontal slider. A DataValidationErrors root wraps a
 * Border, a padded container Grid, and an inner three-column, three-row Grid; that inner grid
 * holds the progress track, two tick bars and the Track with its repeat buttons and thumb. Each
 * named element is registered in the supplied name scope, and the reflection bindings resolve
 * element names through that same scope. Values come from template bindings to the slider, from
 * resource keys through BindResource, or from multi-bindings passed through converters. Fixed
 * values use Template priority, so a local value set on an element still wins.
 */
using Avalonia;
using Avalonia.Markup.Xaml.MarkupExtensions;
using BELDATIX.Controls.Commons;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Styling;
using BELDATIX.Controls.Converters;
using BELDATIX.Controls.Sliders.Converters;
using System;
using System.Linq;

namespace BELDATIX.Controls.Sliders
{
    public partial class Slider : Avalonia.Controls.Slider
    {
        /// <summary>
        /// Returns the root control. The slider argument is used only to look up the three control
        /// themes, and nameScope must be the scope in which the template's names are later
        /// resolved.
        /// </summary>
        protected static Control BuildHorizontalTemplate(Slider slider, INameScope nameScope)
        {
            // The root is a DataValidationErrors host, so validation errors on the slider are
            // shown around the whole template.
            var root = new DataValidationErrors();

            var border = new Border();
            root.Content = border;
            // The outer border copies the slider's own border brush, thickness and corner radius.
            border.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty).ProvideValue());
            border.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty).ProvideValue());
            border.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty).ProvideValue());

            var container = new Grid { Name = "SliderContainer" };
            border.Child = container;
            nameScope.Register("SliderContainer", container);
            // The slider's Padding becomes the container's Margin, so the padding applies inside
            // the border.
            container.Bind(Layoutable.MarginProperty, new TemplateBinding(TemplatedControl.PaddingProperty).ProvideValue());
            BindResource(container, Panel.BackgroundProperty, "SliderContainerBackground");
            BindResource(container, Layoutable.MinHeightProperty, "SliderHorizontalHeight");
            BindResource(container, Layoutable.HeightProperty, "SliderHorizontalHeight");
            // Every TickBar under the container gets its ReservedSpace from the thumb's bounds.
            // The "#PART_Track" name in this path must match the name under which the Track is
            // registered further down.
            container.Styles.Add(new Style(x => x.OfType<TickBar>())
            {
                Setters =
                {
                    new Setter(TickBar.ReservedSpaceProperty, new ReflectionBindingExtension("#PART_Track.Thumb.Bounds").ProvideValue(new NameScopeServiceProvider(nameScope)))
                }
            });

            var horizontalTemplate = new Grid { Name = "HorizontalTemplate" };
            container.Children.Add(horizontalTemplate);
            nameScope.Register("HorizontalTemplate", horizontalTemplate);
            BindResource(horizontalTemplate, Layoutable.MinHeightProperty, "SliderHorizontalHeight");
            BindResource(horizontalTemplate, Layoutable.HeightProperty, "SliderHorizontalHeight");
            // Column 2 is the star column. The rows give 7 units above and below an 8-unit middle
            // row; the middle row holds the progress bar and the track, and the outer rows hold
            // the tick bars.
            horizontalTemplate.ColumnDefinitions = new ColumnDefinitions("Auto,Auto,*");
            horizontalTemplate.RowDefinitions = new RowDefinitions("7,8,7");

            var progressBar = new Grid { Name = "ProgressBar" };
            horizontalTemplate.Children.Add(progressBar);
            nameScope.Register("ProgressBar", progressBar);
            // Spanning all three columns in the middle row puts the progress bar in the same cell
            // as the Track. Because it is added first, the Track draws over it.
            progressBar.SetValue(Grid.ColumnSpanProperty, 3, BindingPriority.Template);
            progressBar.SetValue(Grid.RowProperty, 1, BindingPriority.Template);
            progressBar.SetValue(Layoutable.HeightProperty, 8d, BindingPriority.Template);

            // Full-width background of the track, drawn beneath the fill.
            var trackBorder = new Border();
            progressBar.Children.Add(trackBorder);
            trackBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(4), BindingPriority.Template);
            trackBorder.SetValue(Border.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
            BindResource(trackBorder, Border.BorderBrushProperty, "SliderTrackBorderBrush");
            BindResource(trackBorder, Border.BackgroundProperty, "SliderTrackBackgroundBrush");

            var progressFill = new Grid();
            progressBar.Children.Add(progressFill);
            // Left alignment makes the fill grow from the left edge as its width changes.
            progressFill.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left, BindingPriority.Template);
            // The fill width is computed by SliderWidthConverter from Value, Minimum, Maximum, the
            // ProgressBar's bounds and a constant false. The Bounds binding finds "ProgressBar" by
            // name through the scope, which is why that grid is registered above.
            progressFill.Bind(Layoutable.WidthProperty, new MultiBinding
            {
                Converter = SliderWidthConverter.Instance,
                Bindings =
                {
                    TemplatedParentBinding("Value"),
                    TemplatedParentBinding("Minimum"),
                    TemplatedParentBinding("Maximum"),
                    new ReflectionBindingExtension("Bounds")
                    {
                        ElementName = "ProgressBar"
                    }.ProvideValue(new NameScopeServiceProvider(nameScope)),
                    new ReflectionBinding { Source = false }
                }
            });

            var progressBorder = new Border();
            progressFill.Children.Add(progressBorder);
            progressBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(4), BindingPriority.Template);
            // The "!" path negates IsSnapToValuesEnabled, so the coloured fill is hidden while
            // snapping is on.
            progressBorder.Bind(Visual.IsVisibleProperty, TemplatedParentBinding("!IsSnapToValuesEnabled"));
            // The fill colour comes from SliderProgressColorConverter with a constant true first
            // input. The decrease button uses the same converter but passes ShowTrackProgress in
            // that first slot.
            progressBorder.Bind(Border.BackgroundProperty, new MultiBinding
            {
                Converter = SliderProgressColorConverter.Instance,
                Bindings =
                {
                    new ReflectionBinding { Source = true },
                    TemplatedParentBinding("UseSystemAccentColor"),
                    TemplatedParentBinding("AccentColor")
                }
            });

            // Added after the fill, so this outline draws above it.
            var progressOutline = new Border();
            progressBar.Children.Add(progressOutline);
            progressOutline.SetValue(Border.CornerRadiusProperty, new CornerRadius(4), BindingPriority.Template);
            progressOutline.SetValue(Border.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
            BindResource(progressOutline, Border.BorderBrushProperty, "SliderProgressBorderBrush");

            // Added last among the progress bar's children, so this layer draws above the track,
            // fill and outline.
            var styleBackground = new Border();
            progressBar.Children.Add(styleBackground);
            styleBackground.SetValue(Border.CornerRadiusProperty, new CornerRadius(4), BindingPriority.Template);
            BindResource(styleBackground, Border.BackgroundProperty, "SliderStyleBackgroundBrush");

            // No row is set here, so the top tick bar stays in row 0. Bottom alignment places it
            // against the track.
            AddTickBar(horizontalTemplate, nameScope, "TopTickBar", VerticalAlignment.Bottom, TickBarPlacement.Top);

            // The bottom tick bar is moved to row 2 and aligned to the top, so it sits just under
            // the track.
            var bottomTickBar = AddTickBar(horizontalTemplate, nameScope, "BottomTickBar", VerticalAlignment.Top, TickBarPlacement.Bottom);
            bottomTickBar.SetValue(Grid.RowProperty, 2, BindingPriority.Template);

            // The Avalonia slider finds its Track and repeat buttons by the PART_ names used here,
            // so these names must not change.
            var track = new Track { Name = "PART_Track" };
            horizontalTemplate.Children.Add(track);
            nameScope.Register("PART_Track", track);
            track.SetValue(Grid.RowProperty, 1, BindingPriority.Template);
            track.SetValue(Grid.ColumnSpanProperty, 3, BindingPriority.Template);
            track.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
            track.SetValue(Layoutable.MarginProperty, new Thickness(0), BindingPriority.Template);
            track.Bind(Track.MinimumProperty, new TemplateBinding(RangeBase.MinimumProperty).ProvideValue());
            track.Bind(Track.MaximumProperty, new TemplateBinding(RangeBase.MaximumProperty).ProvideValue());
            // TwoWay mode lets dragging the thumb write the new value back to the slider's Value.
            track.Bind(Track.ValueProperty, new TemplateBinding(RangeBase.ValueProperty) { Mode = BindingMode.TwoWay }.ProvideValue());
            track.Bind(Track.IsDirectionReversedProperty, new TemplateBinding(Avalonia.Controls.Slider.IsDirectionReversedProperty).ProvideValue());
            track.SetValue(Track.OrientationProperty, Orientation.Horizontal, BindingPriority.Template);

            // The button is handed to the Track through DecreaseButton instead of being added as a
            // child; the Track lays it out between the start of the range and the thumb.
            var decreaseButton = new RepeatButton { Name = "PART_DecreaseButton" };
            track.SetValue(Track.DecreaseButtonProperty, decreaseButton, BindingPriority.Template);
            nameScope.Register("PART_DecreaseButton", decreaseButton);
            // The theme comes from a resource. The "as" cast yields null if the key holds
            // something other than a ControlTheme.
            decreaseButton.SetValue(StyledElement.ThemeProperty, slider.FindResource("HadoukenSliderLeftRepeatButton") as ControlTheme, BindingPriority.Template);
            // Not focusable, so clicking the button leaves keyboard focus on the slider.
            decreaseButton.SetValue(InputElement.FocusableProperty, false, BindingPriority.Template);
            decreaseButton.Bind(TemplatedControl.BackgroundProperty, new MultiBinding
            {
                Converter = SliderProgressColorConverter.Instance,
                Bindings =
                {
                    TemplatedParentBinding("ShowTrackProgress"),
                    TemplatedParentBinding("UseSystemAccentColor"),
                    TemplatedParentBinding("AccentColor")
                }
            });

            var increaseButton = new RepeatButton { Name = "PART_IncreaseButton" };
            track.SetValue(Track.IncreaseButtonProperty, increaseButton, BindingPriority.Template);
            nameScope.Register("PART_IncreaseButton", increaseButton);
            increaseButton.SetValue(StyledElement.ThemeProperty, slider.FindResource("HadoukenSliderRightRepeatButton") as ControlTheme, BindingPriority.Template);
            increaseButton.SetValue(InputElement.FocusableProperty, false, BindingPriority.Template);

            // The Track positions and sizes this thumb through its Thumb property. Its name is
            // registered so it can be reached by name.
            var thumb = new Thumb { Name = "thumb" };
            track.Thumb = thumb;
            nameScope.Register("thumb", thumb);
            BindResource(thumb, Layoutable.WidthProperty, "SliderHorizontalThumbWidth");
            BindResource(thumb, Layoutable.HeightProperty, "SliderHorizontalThumbHeight");
            thumb.SetValue(Layoutable.MarginProperty, new Thickness(0), BindingPriority.Template);
            thumb.SetValue(TemplatedControl.PaddingProperty, new Thickness(0), BindingPriority.Template);
            BindResource(thumb, TemplatedControl.BackgroundProperty, "SliderThumbBackground");
            thumb.SetValue(TemplatedControl.BorderThicknessProperty, new Thickness(0), BindingPriority.Template);
            thumb.SetValue(StyledElement.ThemeProperty, slider.FindResource("HadoukenSliderThumbTheme") as ControlTheme, BindingPriority.Template);
            // The thumb's DataContext is bound to the current Value, so bindings inside the thumb
            // theme can read it.
            thumb.Bind(StyledElement.DataContextProperty, new TemplateBinding(RangeBase.ValueProperty).ProvideValue());

            return root;
        }

        /// <summary>
        /// Creates a tick bar, adds it to the parent and registers it under the given name. It
        /// spans all three columns and takes its ticks, frequency, orientation and range from the
        /// slider. It is returned so the caller can change its row.
        /// </summary>
        private static TickBar AddTickBar(Panel parent, INameScope nameScope, string name, VerticalAlignment verticalAlignment, TickBarPlacement placement)
        {
            var tickBar = new TickBar { Name = name };
            parent.Children.Add(tickBar);
            nameScope.Register(name, tickBar);
            tickBar.SetValue(Grid.ColumnSpanProperty, 3, BindingPriority.Template);
            tickBar.Bind(TickBar.TicksProperty, new TemplateBinding(Avalonia.Controls.Slider.TicksProperty).ProvideValue());
            tickBar.Bind(TickBar.TickFrequencyProperty, new TemplateBinding(Avalonia.Controls.Slider.TickFrequencyProperty).ProvideValue());
            tickBar.Bind(TickBar.OrientationProperty, new TemplateBinding(Avalonia.Controls.Slider.OrientationProperty).ProvideValue());
            tickBar.Bind(TickBar.MinimumProperty, new TemplateBinding(RangeBase.MinimumProperty).ProvideValue());
            tickBar.Bind(TickBar.MaximumProperty, new TemplateBinding(RangeBase.MaximumProperty).ProvideValue());
            BindResource(tickBar, Layoutable.HeightProperty, "SliderOutsideTickBarThemeHeight");
            tickBar.SetValue(Layoutable.MarginProperty, new Thickness(0), BindingPriority.Template);
            tickBar.SetValue(Layoutable.VerticalAlignmentProperty, verticalAlignment, BindingPriority.Template);
            tickBar.SetValue(TickBar.PlacementProperty, placement, BindingPriority.Template);
            // Every tick bar starts hidden at Template priority; only a value of higher priority
            // can show it.
            tickBar.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);
            BindResource(tickBar, TickBar.FillProperty, "SliderTickBarFill");
            return tickBar;
        }

        /// <summary>
        /// Builds a reflection binding whose path is read from the templated parent, that is the
        /// slider, so properties not reachable by template binding (and negated paths) can be used.
        /// </summary>
        private static ReflectionBinding TemplatedParentBinding(string path)
        {
            return new ReflectionBinding(path)
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
            };
        }

        /// <summary>
        /// Binds the property to an observable of the resource found by key from the target, at
        /// Template priority. The value therefore follows later changes to that resource, such as a
        /// theme switch.
        /// </summary>
        private static void BindResource(Control target, AvaloniaProperty property, string key)
        {
            target.Bind(property, target.GetResourceObservable(key), BindingPriority.Template);
        }
    }
}
