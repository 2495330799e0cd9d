/*
 * Draws a battery gauge from two styled properties, Status and Level. The constructor builds the
 * whole tree once: a 34 by 20 grid holding an SVG icon with a level bar over it, then a percentage
 * text. Each child binds back to this view's own properties through Bind, so later changes to
 * Status or Level update the children with no further code. Status picks the icon and whether the
 * bar and the text show; Level sets the bar's width and colour and the text.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Layout;
using SvgControl = Avalonia.Svg.Svg;
using BELDATIX.Controls.Status.Converters;

namespace BELDATIX.Controls.Status
{
    /// <summary>
    /// A battery gauge: the battery icon for the status, the level bar inside it while not
    /// charging, and the level in percent next to it for any known status.
    /// </summary>
    public class BatteryView : StackPanel
    {
        public static readonly StyledProperty<BatteryStatusType> StatusProperty =
            AvaloniaProperty.Register<BatteryView, BatteryStatusType>(nameof(Status));

        public static readonly StyledProperty<double> LevelProperty =
            AvaloniaProperty.Register<BatteryView, double>(nameof(Level));

        public BatteryStatusType Status
        {
            get => GetValue(StatusProperty);
            set => SetValue(StatusProperty, value);
        }

        public double Level
        {
            get => GetValue(LevelProperty);
            set => SetValue(LevelProperty, value);
        }

        public BatteryView()
        {
            Orientation = Orientation.Horizontal;
            Spacing = 6;
            Height = 20;

            var gauge = new Grid { Width = 34, Height = 20 };
            var icon = new SvgControl(new System.Uri("avares://BELDATIX.Controls/Status/BatteryView"));
            icon.Bind(SvgControl.PathProperty, Bind(StatusProperty, BatteryStatusConverters.Icon));
            // The icon's CSS follows the resource observable, so it picks up a new value when that
            // resource changes, such as on a theme switch.
            icon.Bind(SvgControl.CssProperty, icon.GetResourceObservable("IconCssThemeDefault"));
            gauge.Children.Add(icon);

            // Left alignment plus the 2 px margin anchors the bar inside the icon, so a bound
            // width grows it from the left.
            var level = new Border
            {
                Height = 8,
                CornerRadius = new CornerRadius(1),
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(2, 0, 0, 0),
            };
            level.Bind(WidthProperty, Bind(LevelProperty, BatteryStatusConverters.BatteryLevelToWidth));
            level.Bind(Border.BackgroundProperty, Bind(LevelProperty, BatteryStatusConverters.BatteryBrush));
            level.Bind(IsVisibleProperty, Bind(StatusProperty, BatteryStatusConverters.LevelIsVisible));
            gauge.Children.Add(level);
            Children.Add(gauge);

            var text = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            text.Classes.Add("Text");
            // The "0" format rounds to a whole number, so a Level of 57.6 shows as "58%".
            text.Bind(TextBlock.TextProperty, new Binding(nameof(Level)) { Source = this, StringFormat = "{0:0}%" });
            text.Bind(IsVisibleProperty, Bind(StatusProperty, BatteryStatusConverters.TextIsVisible));
            Children.Add(text);
        }

        /// <summary>
        /// The binding path is the property's name with this view as its source, so it suits
        /// properties this view registers or inherits.
        /// </summary>
        private Binding Bind(AvaloniaProperty property, Avalonia.Data.Converters.IValueConverter converter) =>
            new(property.Name) { Source = this, Converter = converter };
    }
}
