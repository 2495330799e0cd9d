/*
 * Draws a ColorItem as a round swatch. A solid color fills the outer template border. A gradient
 * with at least two stops is shown either as a left-to-right linear gradient or as a pie of up to
 * three hard-edged slices. Template parts are looked up when the template is applied, and until
 * then drawing and sizing skip the parts that are missing. A new Color moves the ColorChanged
 * subscription and redraws, while GradientMode and size changes resize the parts and then redraw;
 * IsSelected toggles the :selected pseudo-class and a pointer press opens the optional Flyout.
 */
using Avalonia;
using Avalonia.Animation;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using BELDATIX.Controls.Commons;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace BELDATIX.Controls.Colors
{
    [PseudoClasses(":selected")]
    public partial class Swatch : UserControl, ISelectable
    {
        /// <summary>
        /// Template parts set in OnApplyTemplate. They are null before that, and DrawColors and
        /// UpdateLayout return or skip while they are.
        /// </summary>
        private Border _PART_OuterBorder;
        private Border _PART_InnerBorder;
        private Grid _PART_Content;

        public static readonly StyledProperty<bool> IsSelectedProperty =
            AvaloniaProperty.Register<Swatch, bool>(nameof(IsSelected), false);

        /// <summary>
        /// Its default is a solid ColorItem, so Color is non-null unless it is set to null.
        /// </summary>
        public static readonly StyledProperty<ColorItem> ColorProperty =
            AvaloniaProperty.Register<Swatch, ColorItem>(nameof(Color), new ColorItem(ColorType.Solid));

        /// <summary>
        /// Only matters for gradient colors: PieChart sends DrawColors to DrawPieChart and makes
        /// UpdateLayout scale every size by 10.
        /// </summary>
        public static readonly StyledProperty<SwatchGradientMode> GradientModeProperty =
            AvaloniaProperty.Register<Swatch, SwatchGradientMode>(nameof(GradientMode), SwatchGradientMode.Gradient);

        public static readonly StyledProperty<FlyoutBase> FlyoutProperty =
            AvaloniaProperty.Register<Swatch, FlyoutBase>(nameof(Flyout), null);

        public bool IsSelected
        {
            get => GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public ColorItem Color
        {
            get => GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public SwatchGradientMode GradientMode
        {
            get => GetValue(GradientModeProperty);
            set => SetValue(GradientModeProperty, value);
        }

        public FlyoutBase? Flyout
        {
            get => GetValue(FlyoutProperty);
            set => SetValue(FlyoutProperty, value);
        }

        public Swatch()
        {
            InitializeComponent();
        }

        protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
        {
            base.OnApplyTemplate(e);

            // Each lookup may yield null if the template lacks that name; later code checks each
            // part separately.
            _PART_OuterBorder = e.NameScope.Find<Border>("PART_OuterBorder");
            _PART_InnerBorder = e.NameScope.Find<Border>("PART_InnerBorder");
            _PART_Content = e.NameScope.Find<Grid>("PART_Content");

            // Sizes corner radius, thickness and content to the current Bounds now that the parts
            // exist.
            UpdateLayout();
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            if (change.Property == IsSelectedProperty)
            {
                UpdatePseudoClasses();
            }

            if (change.Property == ColorProperty)
            {
                // Unhooks the replaced ColorItem so its later edits stop repainting this swatch,
                // then hooks the new one so edits inside it redraw through ColorItem_ColorChanged.
                if (change.GetOldValue<ColorItem>() is ColorItem oldColors)
                {
                    oldColors.ColorChanged -= ColorItem_ColorChanged;
                }
                if (change.GetNewValue<ColorItem>() is ColorItem newColors)
                {
                    newColors.ColorChanged += ColorItem_ColorChanged;
                }

                DrawColors();
            }

            if (change.Property == GradientModeProperty)
            {
                UpdateLayout();
                DrawColors();
            }

            // Corner radius and part size derive from Bounds, so a resize must rerun both layout
            // and drawing.
            if (change.Property == BoundsProperty)
            {
                UpdateLayout();
                DrawColors();
            }
        }

        private void ColorItem_ColorChanged(object? sender, EventArgs e)
        {
            DrawColors();
        }

        private void SwatchCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            DrawColors();
        }

        private void DrawColors()
        {
            // Runs only after the template has supplied the outer border; the other parts are not
            // needed to paint.
            if (Color == null || _PART_OuterBorder == null)
                return;

            if (Color.ColorType == ColorType.Gradient)
            {
                // A gradient needs two stops, so fewer gets a plain brush built from the value 0
                // and no gradient; this also guarantees the draw methods below can index the first
                // and last stop.
                if (Color.Colors.Count < 2)
                {
                    _PART_OuterBorder.Background = new SolidColorBrush(0);
                    return;
                }

                if (GradientMode == SwatchGradientMode.PieChart)
                {
                    DrawPieChart();
                }
                else
                {
                    DrawGradient();
                }
            }
            else
            {
                // The second argument sets the brush opacity to 1.
                _PART_OuterBorder.Background = new SolidColorBrush(Color.SolidColor, 1);
            }
        }

        private void DrawPieChart()
        {
            var brush = new ConicGradientBrush();
            brush.Center = new RelativePoint(.5, .5, RelativeUnit.Relative);

            // DrawColors only calls this with at least two stops, so this return is not reached
            // from there.
            if (Color.Colors.Count == 0)
                return;

            List<Color> colors = new List<Color>();
            // More than three stops are reduced to first, middle and last: with 6 stops that is
            // indices 0, 3 and 5.
            if (Color.Colors.Count > 3)
            {
                colors.Add(Color.Colors[0].Color);
                colors.Add(Color.Colors[Color.Colors.Count / 2].Color);
                colors.Add(Color.Colors[Color.Colors.Count - 1].Color);
            }
            else
            {
                colors = Color.Colors.Select(o => o.Color).ToList();
            }

            // Each slice is an equal share of the circle. With 3 colors the fraction is 1/3:
            // colors[1] spans 0–1/3 and colors[2] spans 1/3–2/3.
            double fraction = 1 / (double)colors.Count;

            for (int i = 1; i < colors.Count; ++i)
            {
                var color = colors[i];
                // Two stops of one color at both ends of a slice give hard edges instead of a
                // blend.
                brush.GradientStops.Add(new GradientStop(color, (i - 1) * fraction));
                brush.GradientStops.Add(new GradientStop(color, i * fraction));
            }

            // The first color fills the last slice, 2/3–1 in the three-color case.
            brush.GradientStops.Add(new GradientStop(colors[0], (colors.Count - 1) * fraction));
            brush.GradientStops.Add(new GradientStop(colors[0], (colors.Count) * fraction));

            _PART_OuterBorder.Background = brush;
        }

        private void DrawGradient()
        {
            var brush = new LinearGradientBrush();
            brush.StartPoint = new RelativePoint(0.0, 0.5, RelativeUnit.Relative);
            brush.EndPoint = new RelativePoint(1.0, 0.5, RelativeUnit.Relative);

            // When the first stop is not at 0, a wrap-around stop at 0 blends the last and first
            // colors. With first at 0.2 and last at 0.9, a = 0.1 and b = 0.2, so the fraction
            // passed is 1/3.
            if (Color.Colors[0].Position != 0)
            {
                double a = (1 - Color.Colors[Color.Colors.Count - 1].Position);
                double b = Color.Colors[0].Position;

                brush.GradientStops.Insert(0, new GradientStop(
                    ColorUtils.InterpolateColor(Color.Colors[Color.Colors.Count - 1].Color, Color.Colors[0].Color, a / (a + b)),
                    0
                ));
            }

            foreach (var stop in Color.Colors)
            {
                brush.GradientStops.Add(new GradientStop(stop.Color, stop.Position));
            }

            // Uses the same formula as the stop at 0, so both ends of the bar get the same
            // wrap-around color.
            if (Color.Colors[Color.Colors.Count - 1].Position < 1)
            {
                double a = (1 - Color.Colors[Color.Colors.Count - 1].Position);
                double b = Color.Colors[0].Position;

                brush.GradientStops.Add(new GradientStop(
                    ColorUtils.InterpolateColor(Color.Colors[Color.Colors.Count - 1].Color, Color.Colors[0].Color, a / (a + b)),
                    1
                ));
            }

            _PART_OuterBorder.Background = brush;
        }

        private void UpdatePseudoClasses()
        {
            PseudoClasses.Set(":selected", IsSelected);
        }

        private void UpdateLayout()
        {
            // Pie charts scale content, corner radius and border thicknesses by 10; everything
            // else uses factor 1.
            double factor = 1;

            if (Color != null && Color.ColorType == ColorType.Gradient &&
                GradientMode == SwatchGradientMode.PieChart)
                factor = 10;

            if (_PART_Content != null)
            {
                _PART_Content.Width = Bounds.Width * factor;
                _PART_Content.Height = Bounds.Height * factor;
            }

            // Half the shorter side makes the corners round. With bounds 20×30 the radius is 10,
            // or 100 in pie mode.
            double cornerRadius = Math.Min(Bounds.Width, Bounds.Height) / 2 * factor;
            if (_PART_OuterBorder != null)
            {
                _PART_OuterBorder.CornerRadius = new CornerRadius(cornerRadius);
                _PART_OuterBorder.BorderThickness = new Thickness(factor);
            }

            if (_PART_InnerBorder != null)
            {
                // The inner border sits inside the outer one by factor, so its radius shrinks by
                // the same amount to stay concentric.
                _PART_InnerBorder.CornerRadius = new CornerRadius(cornerRadius - factor);
                _PART_InnerBorder.Margin = new Thickness(factor);

                // The dark theme gets an inner border of factor; any other theme gets 1.5 ×
                // factor.
                if (Application.Current?.ActualThemeVariant == Avalonia.Styling.ThemeVariant.Dark)
                    _PART_InnerBorder.BorderThickness = new Thickness(factor);
                else
                    _PART_InnerBorder.BorderThickness = new Thickness(factor * 1.5);
            }
        }
        
        protected override void OnPointerPressed(PointerPressedEventArgs e)
        {
            base.OnPointerPressed(e);
            // Opens the flyout anchored to this swatch on each press; without a Flyout nothing
            // happens.
            Flyout?.ShowAt(this);
        }
    }
}
