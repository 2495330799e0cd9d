/*
 * Builds, in code, the control tree used as the slider's vertical template. The tree is a
 * DataValidationErrors root holding a border, a padded grid and a layout grid whose middle column
 * stacks the progress visuals and the Track. BuildVerticalTemplate creates each element and
 * registers it by name in the supplied name scope through Register. It ties each element's
 * properties to the templated slider by template bindings, reflection bindings on the templated
 * parent (ParentBinding) or resource lookups. The Track takes the two repeat buttons and the thumb
 * as its parts, and BuildTickBar produces left and right tick bars that differ only in name,
 * margin, alignment and placement.
 */
using System;
using System.Linq;
using BELDATIX.Controls.Converters;
using BELDATIX.Controls.Sliders.Converters;

using Avalonia;
using Avalonia.Markup.Xaml.MarkupExtensions;
using BELDATIX.Controls.Commons;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Styling;
using Avalonia.Data;


namespace BELDATIX.Controls.Sliders
{
    public partial class Slider : Avalonia.Controls.Slider
    {
        /// <summary>
        /// nameScope must be the scope the template is applied with, because the named lookups used
        /// below, "#PART_Track" and ElementName "ProgressBar", resolve through it.
        /// </summary>
        protected static Control BuildVerticalTemplate(Slider slider, INameScope nameScope)
        {
            var root = new DataValidationErrors();

            var border = new Border();
            // The outer border copies the slider's own border brush, thickness and corner radius,
            // and the slider's Padding becomes the container's margin.
            TemplateBind(border, Border.BorderBrushProperty, TemplatedControl.BorderBrushProperty);
            TemplateBind(border, Border.BorderThicknessProperty, TemplatedControl.BorderThicknessProperty);
            TemplateBind(border, Border.CornerRadiusProperty, TemplatedControl.CornerRadiusProperty);
            root.Content = border;

            var container = new Grid();
            Register(nameScope, container, "SliderContainer");
            container.SetValue(Grid.RowProperty, 1, BindingPriority.Template);
            BindResource(container, Panel.BackgroundProperty, "SliderContainerBackground");
            TemplateBind(container, Layoutable.MarginProperty, TemplatedControl.PaddingProperty);
            // Every TickBar under the container gets its ReservedSpace from the thumb's Bounds.
            // The path starts at the element named PART_Track and reads its Thumb, so the tick
            // layout accounts for the thumb's size.
            container.Styles.Add(new Style(x => x.OfType<TickBar>())
            {
                Setters =
                {
                    new Setter(TickBar.ReservedSpaceProperty, new ReflectionBindingExtension("#PART_Track.Thumb.Bounds").ProvideValue(new NameScopeServiceProvider(nameScope)))
                }
            });
            border.Child = container;

            // Rows are "*,Auto,Auto" and columns are 7, 8 and 7 pixels: the progress visuals and
            // the track sit in the 8-pixel middle column and span all three rows, and the tick
            // bars use the outer columns.
            var verticalTemplate = new Grid
            {
                RowDefinitions = new RowDefinitions("*,Auto,Auto"),
                ColumnDefinitions = new ColumnDefinitions("7,8,7")
            };
            Register(nameScope, verticalTemplate, "VerticalTemplate");
            BindResource(verticalTemplate, Layoutable.MinWidthProperty, "SliderVerticalWidth");
            container.Children.Add(verticalTemplate);

            var progressBar = new Grid();
            Register(nameScope, progressBar, "ProgressBar");
            progressBar.SetValue(Grid.RowSpanProperty, 3, BindingPriority.Template);
            progressBar.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
            verticalTemplate.Children.Add(progressBar);

            var trackBorder = new Border();
            trackBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(4), BindingPriority.Template);
            trackBorder.SetValue(Border.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
            BindResource(trackBorder, Border.BorderBrushProperty, "SliderTrackBorderBrush");
            BindResource(trackBorder, Border.BackgroundProperty, "SliderTrackBackgroundBrush");
            progressBar.Children.Add(trackBorder);

            var progressFill = new Grid();
            // With bottom alignment, the fill's height, computed by SliderWidthConverter from
            // Value, Minimum, Maximum, the ProgressBar bounds and a constant true, grows upward
            // from the track's bottom.
            progressFill.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Bottom, BindingPriority.Template);
            progressFill.Bind(Layoutable.HeightProperty, new MultiBinding
            {
                Converter = SliderWidthConverter.Instance,
                Bindings =
                {
                    ParentBinding("Value"),
                    ParentBinding("Minimum"),
                    ParentBinding("Maximum"),
                    new ReflectionBindingExtension("Bounds") { ElementName = "ProgressBar" }.ProvideValue(new NameScopeServiceProvider(nameScope)),
                    new ReflectionBinding { Source = true }
                }
            });
            progressBar.Children.Add(progressFill);

            var progressFillBorder = new Border();
            progressFillBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(4), BindingPriority.Template);
            // The "!" path prefix negates the flag, so this colored fill is visible only while
            // IsSnapToValuesEnabled is false.
            progressFillBorder.Bind(Visual.IsVisibleProperty, ParentBinding("!IsSnapToValuesEnabled"));
            progressFillBorder.Bind(Border.BackgroundProperty, new MultiBinding
            {
                Converter = SliderProgressColorConverter.Instance,
                Bindings =
                {
                    new ReflectionBinding { Source = true },
                    ParentBinding("UseSystemAccentColor"),
                    ParentBinding("AccentColor")
                }
            });
            progressFill.Children.Add(progressFillBorder);

            var progressBorder = new Border();
            progressBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(4), BindingPriority.Template);
            progressBorder.SetValue(Border.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
            BindResource(progressBorder, Border.BorderBrushProperty, "SliderProgressBorderBrush");
            progressBar.Children.Add(progressBorder);

            // Children of progressBar stack in the order they are added, so this overlay draws
            // above the track border, the fill and the progress outline.
            var styleBackground = new Border();
            styleBackground.SetValue(Border.CornerRadiusProperty, new CornerRadius(4), BindingPriority.Template);
            BindResource(styleBackground, Border.BackgroundProperty, "VerticalSliderStyleBackgroundBrush");
            progressBar.Children.Add(styleBackground);

            // The left tick bar keeps the default column 0; the right one is moved to column 2
            // explicitly.
            var leftTickBar = BuildTickBar(nameScope, "LeftTickBar", new Thickness(0, 0, 4, 0), HorizontalAlignment.Right, TickBarPlacement.Left);
            verticalTemplate.Children.Add(leftTickBar);

            var rightTickBar = BuildTickBar(nameScope, "RightTickBar", new Thickness(4, 0, 0, 0), HorizontalAlignment.Left, TickBarPlacement.Right);
            rightTickBar.SetValue(Grid.ColumnProperty, 2, BindingPriority.Template);
            verticalTemplate.Children.Add(rightTickBar);

            var track = new Track();
            Register(nameScope, track, "PART_Track");
            track.SetValue(Grid.RowSpanProperty, 3, BindingPriority.Template);
            track.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
            track.SetValue(Grid.ColumnSpanProperty, 1, BindingPriority.Template);
            TemplateBind(track, Track.MinimumProperty, RangeBase.MinimumProperty);
            TemplateBind(track, Track.MaximumProperty, RangeBase.MaximumProperty);
            // Only Value binds two-way, so a position changed by the thumb or the repeat buttons
            // is written back to the slider. Minimum, Maximum and direction flow from the slider
            // to the track only.
            TemplateBind(track, Track.ValueProperty, RangeBase.ValueProperty, BindingMode.TwoWay);
            TemplateBind(track, Track.IsDirectionReversedProperty, IsDirectionReversedProperty);
            track.SetValue(Track.OrientationProperty, Orientation.Vertical, BindingPriority.Template);
            verticalTemplate.Children.Add(track);

            var decreaseButton = new RepeatButton();
            Register(nameScope, decreaseButton, "PART_DecreaseButton");
            SetTheme(slider, decreaseButton, "HadoukenSliderBottomRepeatButton");
            // The repeat buttons are not focusable, so clicking them never moves keyboard focus
            // onto them.
            decreaseButton.SetValue(InputElement.FocusableProperty, false, BindingPriority.Template);
            decreaseButton.Bind(TemplatedControl.BackgroundProperty, new MultiBinding
            {
                Converter = SliderProgressColorConverter.Instance,
                Bindings =
                {
                    ParentBinding("ShowTrackProgress"),
                    ParentBinding("UseSystemAccentColor"),
                    ParentBinding("AccentColor")
                }
            });
            // As the Track's DecreaseButton, this button is sized and placed by the Track relative
            // to the thumb; the increase button below is set up the same way but has no background
            // binding.
            track.SetValue(Track.DecreaseButtonProperty, decreaseButton, BindingPriority.Template);

            var increaseButton = new RepeatButton();
            Register(nameScope, increaseButton, "PART_IncreaseButton");
            SetTheme(slider, increaseButton, "HadoukenSliderTopRepeatButton");
            increaseButton.SetValue(InputElement.FocusableProperty, false, BindingPriority.Template);
            track.SetValue(Track.IncreaseButtonProperty, increaseButton, BindingPriority.Template);

            var thumb = new Thumb();
            // The ReservedSpace style above reaches this thumb through Track.Thumb, not through
            // this name.
            Register(nameScope, thumb, "thumb");
            BindResource(thumb, Layoutable.WidthProperty, "SliderVerticalThumbWidth");
            BindResource(thumb, Layoutable.HeightProperty, "SliderVerticalThumbHeight");
            thumb.SetValue(Layoutable.MarginProperty, new Thickness(0), BindingPriority.Template);
            thumb.SetValue(TemplatedControl.PaddingProperty, new Thickness(0), BindingPriority.Template);
            BindResource(thumb, TemplatedControl.BackgroundProperty, "SliderThumbBackground");
            thumb.SetValue(TemplatedControl.BorderThicknessProperty, new Thickness(0), BindingPriority.Template);
            SetTheme(slider, thumb, "HadoukenSliderThumbTheme");
            // The thumb's DataContext follows the slider's Value, so bindings inside the thumb
            // theme can read the current value directly.
            TemplateBind(thumb, StyledElement.DataContextProperty, RangeBase.ValueProperty);
            track.Thumb = thumb;

            return root;
        }

        /// <summary>
        /// Each tick bar copies ticks, tick frequency, orientation and range from the slider, takes
        /// its width and fill from resources, and spans all three rows.
        /// </summary>
        private static TickBar BuildTickBar(INameScope nameScope, string name, Thickness margin, HorizontalAlignment alignment, TickBarPlacement placement)
        {
            var tickBar = new TickBar();
            Register(nameScope, tickBar, name);
            tickBar.SetValue(Grid.RowSpanProperty, 3, BindingPriority.Template);
            TemplateBind(tickBar, TickBar.TicksProperty, TicksProperty);
            TemplateBind(tickBar, TickBar.TickFrequencyProperty, TickFrequencyProperty);
            TemplateBind(tickBar, TickBar.OrientationProperty, OrientationProperty);
            TemplateBind(tickBar, TickBar.MinimumProperty, RangeBase.MinimumProperty);
            TemplateBind(tickBar, TickBar.MaximumProperty, RangeBase.MaximumProperty);
            BindResource(tickBar, Layoutable.WidthProperty, "SliderOutsideTickBarThemeHeight");
            tickBar.SetValue(Layoutable.MarginProperty, margin, BindingPriority.Template);
            tickBar.SetValue(Layoutable.HorizontalAlignmentProperty, alignment, BindingPriority.Template);
            tickBar.SetValue(TickBar.PlacementProperty, placement, BindingPriority.Template);
            // Both tick bars start hidden at template priority; nothing in this method makes them
            // visible.
            tickBar.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);
            BindResource(tickBar, TickBar.FillProperty, "SliderTickBarFill");
            return tickBar;
        }

        private static void Register(INameScope nameScope, Control control, string name)
        {
            // The control gets both its Name and a scope entry, so it can be found by name and
            // through lookups in nameScope such as the "#PART_Track" path.
            control.Name = name;
            nameScope.Register(name, control);
        }

        private static void TemplateBind(AvaloniaObject target, AvaloniaProperty targetProperty, AvaloniaProperty sourceProperty, BindingMode mode = BindingMode.Default)
        {
            // ProvideValue turns the TemplateBinding into a binding on the templated parent's
            // property. Mode stays Default unless a caller passes one, which only the Value
            // binding does.
            target.Bind(targetProperty, new TemplateBinding(sourceProperty) { Mode = mode }.ProvideValue());
        }

        private static void SetTheme(Slider slider, StyledElement target, string key)
        {
            // FindResource searches upward from the slider. If the key is missing or the resource
            // is not a ControlTheme, the as-cast yields null and Theme is set to null at template
            // priority.
            target.SetValue(ThemeProperty, slider.FindResource(key) as ControlTheme, BindingPriority.Template);
        }

        private static ReflectionBinding ParentBinding(string path)
        {
            // The path is resolved by reflection against the templated slider, so it can name
            // slider members such as AccentColor and use the "!" negation prefix.
            return new ReflectionBinding(path)
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
            };
        }
    }
}
