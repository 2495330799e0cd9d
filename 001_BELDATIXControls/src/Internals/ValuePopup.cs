using System;
using System.Globalization;
using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Media;
using BELDATIX.Controls.Commons;

namespace BELDATIX.Controls.Internals
{
    /// <summary>
    /// A small rounded bubble that shows a value as text, with an arrow on the side named by
    /// ArrowPosition pointing at what it describes (a slider thumb, for example).
    /// </summary>
    public class ValuePopup : TemplatedControl
    {
        /// <summary>
        /// Both the arrow's depth and half its base width. MeasureOverride and Render must agree on
        /// it.
        /// </summary>
        private const double ArrowSize = 6;
        private const double HorizontalPadding = 8;
        private const double VerticalPadding = 4;

        public static readonly StyledProperty<object?> ValueProperty =
            AvaloniaProperty.Register<ValuePopup, object?>(nameof(Value));

        public static readonly StyledProperty<ArrowPosition> ArrowPositionProperty =
            AvaloniaProperty.Register<ValuePopup, ArrowPosition>(nameof(ArrowPosition), ArrowPosition.Bottom);

        public object? Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public ArrowPosition ArrowPosition
        {
            get => GetValue(ArrowPositionProperty);
            set => SetValue(ArrowPositionProperty, value);
        }

        static ValuePopup()
        {
            // The text and the arrow's side change the size, while the colours only need a
            // repaint.
            AffectsMeasure<ValuePopup>(ValueProperty, ArrowPositionProperty, FontSizeProperty);
            AffectsRender<ValuePopup>(BackgroundProperty, ForegroundProperty);
            BackgroundProperty.OverrideDefaultValue<ValuePopup>(new SolidColorBrush(Color.FromRgb(0x2B, 0x2B, 0x2B)));
            ForegroundProperty.OverrideDefaultValue<ValuePopup>(Brushes.White);
            FontSizeProperty.OverrideDefaultValue<ValuePopup>(12d);
        }

        /// <summary>
        /// Rebuilt from the current Value in both measure and render. A null Value formats as empty
        /// text, so the bubble still keeps its padding.
        /// </summary>
        private FormattedText CreateText() =>
            new(Convert.ToString(Value, CultureInfo.CurrentCulture) ?? string.Empty, CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight, new Typeface(FontFamily, FontStyle, FontWeight), FontSize,
                Foreground ?? Brushes.White);

        protected override Size MeasureOverride(Size availableSize)
        {
            var text = CreateText();
            double width = text.Width + HorizontalPadding * 2;
            double height = text.Height + VerticalPadding * 2;
            // The arrow adds its depth on its own side. For example, a 30 by 16 text with the
            // default Bottom arrow measures 46 wide and 30 high: a 24-high body plus 6 for the
            // arrow.
            return ArrowPosition switch
            {
                ArrowPosition.Top or ArrowPosition.Bottom => new Size(width, height + ArrowSize),
                ArrowPosition.Left or ArrowPosition.Right => new Size(width + ArrowSize, height),
                _ => new Size(width, height),
            };
        }

        public override void Render(DrawingContext context)
        {
            var bounds = new Rect(Bounds.Size);
            // The body leaves an ArrowSize strip free on the arrow's side. Any other ArrowPosition
            // value fills the whole bounds and draws no arrow.
            var body = ArrowPosition switch
            {
                ArrowPosition.Top => new Rect(0, ArrowSize, bounds.Width, bounds.Height - ArrowSize),
                ArrowPosition.Bottom => new Rect(0, 0, bounds.Width, bounds.Height - ArrowSize),
                ArrowPosition.Left => new Rect(ArrowSize, 0, bounds.Width - ArrowSize, bounds.Height),
                ArrowPosition.Right => new Rect(0, 0, bounds.Width - ArrowSize, bounds.Height),
                _ => bounds,
            };

            context.DrawRectangle(Background, null, body, 4, 4);

            var c = body.Center;
            // A closed triangle 12 wide at its base, centred on the body's side, with its tip on
            // the outer edge.
            Point[]? arrow = ArrowPosition switch
            {
                ArrowPosition.Top => [new(c.X - ArrowSize, body.Top), new(c.X, 0), new(c.X + ArrowSize, body.Top)],
                ArrowPosition.Bottom => [new(c.X - ArrowSize, body.Bottom), new(c.X, bounds.Bottom), new(c.X + ArrowSize, body.Bottom)],
                ArrowPosition.Left => [new(body.Left, c.Y - ArrowSize), new(0, c.Y), new(body.Left, c.Y + ArrowSize)],
                ArrowPosition.Right => [new(body.Right, c.Y - ArrowSize), new(bounds.Right, c.Y), new(body.Right, c.Y + ArrowSize)],
                _ => null,
            };
            if (arrow != null)
                context.DrawGeometry(Background, null, new PolylineGeometry(arrow, true));

            var text = CreateText();
            // The text is centred on the body, not on the whole bounds, so the arrow does not
            // shift it.
            context.DrawText(text, new Point(c.X - text.Width / 2, c.Y - text.Height / 2));
        }
    }
}
