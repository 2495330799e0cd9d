using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using BELDATIX.Controls.Colors;
using BELDATIX.Controls.Previews.Models;

namespace BELDATIX.Controls.Previews
{
    /// <summary>
    /// A key area of a colour-mode preview, painted in the key's fill colour; its colour can be
    /// changed through a colour modal.
    /// </summary>
    public class HeadsetButton : Border
    {
        public static readonly StyledProperty<KeyElement?> KeyProperty =
            AvaloniaProperty.Register<HeadsetButton, KeyElement?>(nameof(Key));

        public KeyElement? Key
        {
            get => GetValue(KeyProperty);
            set => SetValue(KeyProperty, value);
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            if (change.Property == KeyProperty)
            {
                if (change.GetOldValue<KeyElement?>() is { } oldKey)
                    oldKey.PropertyChanged -= Key_PropertyChanged;
                if (change.GetNewValue<KeyElement?>() is { } newKey)
                    newKey.PropertyChanged += Key_PropertyChanged;
                UpdateBackground();
            }
        }

        private void Key_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(KeyElement.FillColor))
                UpdateBackground();
        }

        private void UpdateBackground() =>
            Background = Key != null ? new SolidColorBrush(Key.FillColor) : Brushes.Transparent;

        /// <summary>
        /// Opens a colour modal next to the button; the colour picked there becomes the key's fill
        /// colour.
        /// </summary>
        public void ShowColorModal()
        {
            if (Key == null)
                return;

            var key = Key;
            var modal = new ColorModal { Color = new ColorItem(key.FillColor) };
            modal.PropertyChanged += (_, e) =>
            {
                if (e.Property == ColorModal.ColorProperty && modal.Color is { } color)
                    key.FillColor = color.SolidColor;
            };
            new Flyout { Content = modal }.ShowAt(this);
        }
    }
}
