using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace BELDATIX.Controls.Dialogs
{
    /// <summary>
    /// The panel of a modal: a rounded surface in the theme's panel colour with a thin outline,
    /// holding the modal's content.
    /// </summary>
    public class Modal : Border
    {
        public Modal()
        {
            CornerRadius = new CornerRadius(8);
            BorderThickness = new Thickness(1);
            ClipToBounds = true;

            var background = new SolidColorBrush();
            background.Bind(SolidColorBrush.ColorProperty, this.GetResourceObservable("ColorPanelLight"));
            Background = background;

            var border = new SolidColorBrush();
            border.Bind(SolidColorBrush.ColorProperty, this.GetResourceObservable("ColorShadesBlack10"));
            BorderBrush = border;
        }
    }

    /// <summary>
    /// The content of a tool tip: its text on a dark rounded plate.
    /// </summary>
    public class Tooltip : Border
    {
        public static readonly StyledProperty<string?> TextProperty =
            AvaloniaProperty.Register<Tooltip, string?>(nameof(Text));

        public string? Text
        {
            get => GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Tooltip()
        {
            CornerRadius = new CornerRadius(4);
            Padding = new Thickness(8, 4);
            Background = new SolidColorBrush(Color.Parse("#E6262626"));
            var text = new TextBlock { Foreground = Brushes.White, FontSize = 12, TextWrapping = TextWrapping.Wrap };
            text.Bind(TextBlock.TextProperty, this.GetObservable(TextProperty));
            Child = text;
        }
    }
}
