/*
 * Builds, in code, the vertical control template for BalanceSlider: a DataValidationErrors root
 * holding a notch layer and a three-column grid with the progress bar, two tick bars and the
 * Track. BuildTemplate creates each element, registers the looked-up ones in a single name scope,
 * and wires their properties to the templated slider through template bindings, reflection
 * bindings and dynamic resources. The two fill halves take their heights from multi-bindings that
 * read Value, Minimum, Maximum and the ProgressBar's bounds, so ProgressBar is registered before
 * those bindings are created. The static helpers at the end build the repeated pieces: notch
 * columns and rectangles, tick bars and resource bindings.
 */
using System;
using Avalonia;
using BELDATIX.Controls.Commons;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Styling;
using BELDATIX.Controls.Converters;
using BELDATIX.Controls.Sliders.Converters;

namespace BELDATIX.Controls.Sliders;

public partial class BalanceSlider : Slider
{
    private partial class TemplateBuilder
    {
        /// <summary>
        /// Fixed values are set at Avalonia's Template priority, which outranks style setters but
        /// yields to local values, animations and style triggers.
        /// </summary>
        private const BindingPriority TemplatePriority = BindingPriority.Template;

        public static object BuildTemplate(System.IServiceProvider serviceProvider)
        {
            // Uses the name scope supplied by the caller when there is one. Otherwise a fresh
            // scope still lets the ElementName binding to ProgressBar resolve inside this
            // template.
            INameScope nameScope = serviceProvider.GetService(typeof(INameScope)) as INameScope ?? new NameScope();

            // Sets Name and registers the element under the same name, then returns it so creation
            // and naming fit in one expression. Each name in this template is registered only
            // once.
            T Named<T>(T element, string name) where T : StyledElement
            {
                element.Name = name;
                nameScope.Register(name, element);
                return element;
            }

            // Binds a property of the templated slider by its path name, resolved through
            // reflection at runtime.
            ReflectionBinding ParentBinding(string path) => new ReflectionBinding(path)
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
            };

            // The converter receives Value, Minimum, Maximum, the current Bounds of the
            // ProgressBar grid, the half flag and a constant true, in that order. Because Bounds
            // is an input, the fill height is recomputed whenever the bar is resized as well as
            // when the value changes. The lowerHalf flag is the only difference between the two
            // fills' bindings.
            MultiBinding FillHeightBinding(bool lowerHalf) => new MultiBinding
            {
                Converter = BalanceSliderWidthConverter.Instance,
                Bindings =
                {
                    ParentBinding("Value"),
                    ParentBinding("Minimum"),
                    ParentBinding("Maximum"),
                    new ReflectionBindingExtension("Bounds")
                    {
                        ElementName = "ProgressBar"
                    }.ProvideValue(new NameScopeServiceProvider(nameScope)),
                    new ReflectionBinding { Source = lowerHalf },
                    new ReflectionBinding { Source = true }
                }
            };

            // A new MultiBinding is built on each call. The converter receives a constant true
            // followed by the slider's UseSystemAccentColor and AccentColor.
            MultiBinding ProgressBrushBinding() => new MultiBinding
            {
                Converter = SliderProgressColorConverter.Instance,
                Bindings =
                {
                    new ReflectionBinding { Source = true },
                    ParentBinding("UseSystemAccentColor"),
                    ParentBinding("AccentColor")
                }
            };

            // Sets Theme at template priority when the resolved object is a ControlTheme. When it
            // is a binding, Theme is bound to it instead. Any other object leaves Theme untouched.
            void ApplyTheme(StyledElement element, string key)
            {
                object? theme = new DynamicResourceExtension(key);
                if (theme is ControlTheme controlTheme)
                {
                    element.SetValue(StyledElement.ThemeProperty, controlTheme, TemplatePriority);
                }
                else if (theme is BindingBase binding)
                {
                    element.Bind(StyledElement.ThemeProperty, binding);
                }
            }

            // DataValidationErrors wraps the whole template so validation errors on the slider are
            // shown around it.
            DataValidationErrors root = new DataValidationErrors();

            Grid container = Named(new Grid(), "SliderContainer");
            root.Content = container;

            // Rows are 5px, star and 5px. The end notches sit in the two fixed rows and the centre
            // notch fills the middle.
            Grid notch = Named(new Grid(), "PART_Notch");
            container.Children.Add(notch);
            notch.RowDefinitions = new RowDefinitions
            {
                new RowDefinition(new GridLength(5, GridUnitType.Pixel)),
                new RowDefinition(new GridLength(1, GridUnitType.Star)),
                new RowDefinition(new GridLength(5, GridUnitType.Pixel))
            };

            // In this 5px-high top row, each rectangle has a top margin of 4 and a height of 1, so
            // the line lands on the row's last pixel, y = 4.
            Grid endNotch1 = Named(new Grid(), "PART_EndNotch1");
            notch.Children.Add(endNotch1);
            endNotch1.ColumnDefinitions = CreateNotchColumns();
            endNotch1.SetValue(Layoutable.HeightProperty, 5.0, TemplatePriority);
            endNotch1.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Top, TemplatePriority);
            endNotch1.Children.Add(CreateNotchRectangle(0, new Thickness(1, 4, 0, 0)));
            endNotch1.Children.Add(CreateNotchRectangle(2, new Thickness(0, 4, 1, 0)));

            Grid centerNotch = Named(new Grid(), "PART_CenterNotch");
            notch.Children.Add(centerNotch);
            centerNotch.SetValue(Grid.RowProperty, 1, TemplatePriority);
            centerNotch.ColumnDefinitions = CreateNotchColumns();
            // With no vertical margin, the 1px lines are centred in the star row, at the slider's
            // mid-height.
            centerNotch.Children.Add(CreateNotchRectangle(0, new Thickness(1, 0, 0, 0)));
            centerNotch.Children.Add(CreateNotchRectangle(2, new Thickness(0, 0, 1, 0)));

            Grid endNotch2 = Named(new Grid(), "PART_EndNotch2");
            notch.Children.Add(endNotch2);
            endNotch2.SetValue(Grid.RowProperty, 2, TemplatePriority);
            endNotch2.ColumnDefinitions = CreateNotchColumns();
            endNotch2.SetValue(Layoutable.HeightProperty, 5.0, TemplatePriority);
            endNotch2.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Bottom, TemplatePriority);
            // A bottom margin of 4 in the 5px row puts the line on the row's first pixel.
            endNotch2.Children.Add(CreateNotchRectangle(0, new Thickness(1, 0, 0, 4)));
            endNotch2.Children.Add(CreateNotchRectangle(2, new Thickness(0, 0, 1, 4)));

            Grid verticalTemplate = Named(new Grid(), "VerticalTemplate");
            container.Children.Add(verticalTemplate);
            BindResource(verticalTemplate, Layoutable.MinWidthProperty, "SliderVerticalWidth");
            verticalTemplate.RowDefinitions = new RowDefinitions
            {
                new RowDefinition(new GridLength(1, GridUnitType.Star)),
                new RowDefinition(new GridLength(0, GridUnitType.Auto)),
                new RowDefinition(new GridLength(0, GridUnitType.Auto))
            };
            // The columns are 7 + 8 + 7 = 22px in total. The bar and Track use the 8px middle
            // column, and the tick bars use the outer ones.
            verticalTemplate.ColumnDefinitions = new ColumnDefinitions
            {
                new ColumnDefinition(new GridLength(7, GridUnitType.Pixel)),
                new ColumnDefinition(new GridLength(8, GridUnitType.Pixel)),
                new ColumnDefinition(new GridLength(7, GridUnitType.Pixel))
            };

            Grid progressBar = Named(new Grid(), "ProgressBar");
            verticalTemplate.Children.Add(progressBar);
            progressBar.SetValue(Grid.RowSpanProperty, 3, TemplatePriority);
            progressBar.SetValue(Grid.ColumnProperty, 1, TemplatePriority);
            // Two equal star rows split the bar exactly at its centre, so the fills grow from the
            // middle.
            progressBar.RowDefinitions = new RowDefinitions
            {
                new RowDefinition(new GridLength(1, GridUnitType.Star)),
                new RowDefinition(new GridLength(1, GridUnitType.Star))
            };

            // The track border spans both rows and draws the full outline behind the fills.
            Border trackBorder = new Border();
            progressBar.Children.Add(trackBorder);
            trackBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(4), TemplatePriority);
            trackBorder.SetValue(Border.BorderThicknessProperty, new Thickness(1), TemplatePriority);
            trackBorder.SetValue(Grid.RowSpanProperty, 2, TemplatePriority);
            BindResource(trackBorder, Border.BorderBrushProperty, "BalanceSliderTrackBorderBrush");
            BindResource(trackBorder, Border.BackgroundProperty, "BalanceSliderTrackBackgroundBrush");

            // The lower fill sits in the bottom half and is aligned to the top, so a growing
            // height extends it downward from the centre line.
            Grid lowerFill = new Grid();
            progressBar.Children.Add(lowerFill);
            lowerFill.SetValue(Grid.RowProperty, 1, TemplatePriority);
            lowerFill.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Top, TemplatePriority);
            lowerFill.Bind(Layoutable.HeightProperty, FillHeightBinding(true));

            Border lowerFillBackground = new Border();
            lowerFill.Children.Add(lowerFillBackground);
            // CornerRadius order is top-left, top-right, bottom-right, bottom-left, so only the
            // outer bottom corners are rounded.
            lowerFillBackground.SetValue(Border.CornerRadiusProperty, new CornerRadius(0, 0, 4, 4), TemplatePriority);
            lowerFillBackground.Bind(Border.BackgroundProperty, ProgressBrushBinding());

            Border lowerFillBorder = new Border();
            lowerFill.Children.Add(lowerFillBorder);
            lowerFillBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(0, 0, 4, 4), TemplatePriority);
            lowerFillBorder.SetValue(Grid.RowProperty, 1, TemplatePriority);
            lowerFillBorder.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Top, TemplatePriority);
            lowerFillBorder.SetValue(Border.BorderThicknessProperty, new Thickness(1), TemplatePriority);
            BindResource(lowerFillBorder, Border.BorderBrushProperty, "BalanceSliderProgressBorderBrush");

            // The upper fill stays in row 0 and is aligned to the bottom, so it grows upward from
            // the centre.
            Grid upperFill = new Grid();
            progressBar.Children.Add(upperFill);
            upperFill.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Bottom, TemplatePriority);
            upperFill.Bind(Layoutable.HeightProperty, FillHeightBinding(false));

            Border upperFillBackground = new Border();
            upperFill.Children.Add(upperFillBackground);
            // Only the top corners are rounded, mirroring the lower fill.
            upperFillBackground.SetValue(Border.CornerRadiusProperty, new CornerRadius(4, 4, 0, 0), TemplatePriority);
            upperFillBackground.Bind(Border.BackgroundProperty, ProgressBrushBinding());

            Border upperFillBorder = new Border();
            upperFill.Children.Add(upperFillBorder);
            upperFillBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(4, 4, 0, 0), TemplatePriority);
            upperFillBorder.SetValue(Border.BorderThicknessProperty, new Thickness(1), TemplatePriority);
            BindResource(upperFillBorder, Border.BorderBrushProperty, "BalanceSliderProgressBorderBrush");

            // Added last among the bar's children, this border draws over the track and both fills
            // across the whole bar.
            Border styleBackground = new Border();
            progressBar.Children.Add(styleBackground);
            styleBackground.SetValue(Border.CornerRadiusProperty, new CornerRadius(4), TemplatePriority);
            BindResource(styleBackground, Border.BackgroundProperty, "VerticalBalanceSliderStyleBackgroundBrush");

            TickBar leftTickBar = Named(new TickBar(), "LeftTickBar");
            verticalTemplate.Children.Add(leftTickBar);
            // The left bar sits in column 0, hugs the track's left side with a 4px right margin,
            // and draws its ticks on the left.
            ConfigureTickBar(leftTickBar, 0, new Thickness(0, 0, 4, 0), HorizontalAlignment.Right, TickBarPlacement.Left);

            TickBar rightTickBar = Named(new TickBar(), "RightTickBar");
            verticalTemplate.Children.Add(rightTickBar);
            ConfigureTickBar(rightTickBar, 2, new Thickness(4, 0, 0, 0), HorizontalAlignment.Left, TickBarPlacement.Right);

            // The Slider base class looks up its parts by the PART_ names used here for the Track
            // and the repeat buttons.
            Track track = Named(new Track(), "PART_Track");
            verticalTemplate.Children.Add(track);
            track.SetValue(Grid.RowSpanProperty, 3, TemplatePriority);
            track.SetValue(Grid.ColumnProperty, 1, TemplatePriority);
            track.SetValue(Grid.ColumnSpanProperty, 1, TemplatePriority);
            track.Bind(Track.MinimumProperty, new TemplateBinding(RangeBase.MinimumProperty));
            track.Bind(Track.MaximumProperty, new TemplateBinding(RangeBase.MaximumProperty));
            // Only Value is two-way, so thumb drags and button presses in the Track write back to
            // the slider. Minimum, Maximum and direction flow only from the slider.
            track.Bind(Track.ValueProperty, new TemplateBinding(RangeBase.ValueProperty) { Mode = BindingMode.TwoWay });
            track.Bind(Track.IsDirectionReversedProperty, new TemplateBinding(Slider.IsDirectionReversedProperty));
            track.SetValue(Track.OrientationProperty, Orientation.Vertical, TemplatePriority);

            // The button is assigned to the Track first and named afterward. Named only sets the
            // name and registers it, so this order has no effect on layout.
            RepeatButton decreaseButton = new RepeatButton();
            track.SetValue(Track.DecreaseButtonProperty, decreaseButton, TemplatePriority);
            Named(decreaseButton, "PART_DecreaseButton");
            ApplyTheme(decreaseButton, "HadoukenSliderBottomRepeatButton");
            // The decrease button's background follows the slider's Foreground.
            decreaseButton.Bind(TemplatedControl.BackgroundProperty, new TemplateBinding(TemplatedControl.ForegroundProperty));
            // Both repeat buttons are non-focusable, so keyboard focus stays on the slider itself.
            decreaseButton.SetValue(InputElement.FocusableProperty, false, TemplatePriority);

            RepeatButton increaseButton = new RepeatButton();
            track.SetValue(Track.IncreaseButtonProperty, increaseButton, TemplatePriority);
            Named(increaseButton, "PART_IncreaseButton");
            ApplyTheme(increaseButton, "HadoukenSliderTopRepeatButton");
            increaseButton.SetValue(InputElement.FocusableProperty, false, TemplatePriority);

            Thumb thumb = new Thumb();
            track.Thumb = thumb;
            Named(thumb, "thumb");
            BindResource(thumb, Layoutable.WidthProperty, "SliderVerticalThumbWidth");
            BindResource(thumb, Layoutable.HeightProperty, "SliderVerticalThumbHeight");
            thumb.SetValue(Layoutable.MarginProperty, new Thickness(0), TemplatePriority);
            thumb.SetValue(TemplatedControl.PaddingProperty, new Thickness(0), TemplatePriority);
            BindResource(thumb, TemplatedControl.BackgroundProperty, "SliderThumbBackground");
            thumb.SetValue(TemplatedControl.BorderThicknessProperty, new Thickness(0), TemplatePriority);
            ApplyTheme(thumb, "HadoukenSliderThumbTheme");
            // Bindings inside the thumb that read the data context see the slider's current Value.
            thumb.Bind(StyledElement.DataContextProperty, new TemplateBinding(RangeBase.ValueProperty));

            return root;
        }

        private static void BindResource(AvaloniaObject target, AvaloniaProperty property, string key)
        {
            // A dynamic resource binding re-reads the resource when it changes, for example on a
            // theme switch.
            target.Bind(property, new DynamicResourceExtension(key));
        }

        private static ColumnDefinitions CreateNotchColumns()
        {
            // The 5px columns hold the notch lines. The star column leaves the middle, under the
            // track, empty.
            return new ColumnDefinitions
            {
                new ColumnDefinition(new GridLength(5, GridUnitType.Pixel)),
                new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(5, GridUnitType.Pixel))
            };
        }

        private static Rectangle CreateNotchRectangle(int column, Thickness margin)
        {
            Rectangle rectangle = new Rectangle();
            // Column 0 is Grid's default, so the attached value is set only for other columns.
            if (column != 0)
            {
                rectangle.SetValue(Grid.ColumnProperty, column, TemplatePriority);
            }
            BindResource(rectangle, Shape.FillProperty, "BalanceSliderNotchBrush");
            rectangle.SetValue(Layoutable.HeightProperty, 1.0, TemplatePriority);
            rectangle.SetValue(Layoutable.MarginProperty, margin, TemplatePriority);
            return rectangle;
        }

        private static void ConfigureTickBar(TickBar tickBar, int column, Thickness margin, HorizontalAlignment alignment, TickBarPlacement placement)
        {
            // Each tick bar spans all three rows, the same height as the Track.
            tickBar.SetValue(Grid.RowSpanProperty, 3, TemplatePriority);
            if (column != 0)
            {
                tickBar.SetValue(Grid.ColumnProperty, column, TemplatePriority);
            }
            // Ticks, frequency, orientation and range come from the slider, so tick positions
            // match the Track's scale.
            tickBar.Bind(TickBar.TicksProperty, new TemplateBinding(Slider.TicksProperty));
            tickBar.Bind(TickBar.TickFrequencyProperty, new TemplateBinding(Slider.TickFrequencyProperty));
            tickBar.Bind(TickBar.OrientationProperty, new TemplateBinding(Slider.OrientationProperty));
            tickBar.Bind(TickBar.MinimumProperty, new TemplateBinding(RangeBase.MinimumProperty));
            tickBar.Bind(TickBar.MaximumProperty, new TemplateBinding(RangeBase.MaximumProperty));
            BindResource(tickBar, Layoutable.WidthProperty, "SliderOutsideTickBarThemeHeight");
            tickBar.SetValue(Layoutable.MarginProperty, margin, TemplatePriority);
            tickBar.SetValue(Layoutable.HorizontalAlignmentProperty, alignment, TemplatePriority);
            tickBar.SetValue(TickBar.PlacementProperty, placement, TemplatePriority);
            // Tick bars start hidden. Because this is set at template priority, style setters
            // alone cannot show them.
            tickBar.SetValue(Visual.IsVisibleProperty, false, TemplatePriority);
            BindResource(tickBar, TickBar.FillProperty, "SliderTickBarFill");
        }
    }
}
