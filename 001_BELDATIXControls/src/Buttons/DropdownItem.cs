/*
 * Keeps the item's shown Content equal to its Text: each change of TextProperty copies the new
 * string into Content, while the item keeps the theme's combo-box item style.
 */
using System;
using Avalonia;
using Avalonia.Controls;

namespace BELDATIX.Controls.Buttons
{
    /// <summary>
    /// One entry of a <see cref="Dropdown"/>, showing its Text.
    /// </summary>
    public class DropdownItem : ComboBoxItem
    {
        public static readonly StyledProperty<string?> TextProperty =
            AvaloniaProperty.Register<DropdownItem, string?>(nameof(Text));

        public string? Text
        {
            get => GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        protected override Type StyleKeyOverride => typeof(ComboBoxItem);

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            // Content set directly afterwards stays until Text changes again.
            if (change.Property == TextProperty)
                Content = Text;
        }
    }
}
