/*
 * Extends CheckBox with a Text property that sets the label Content and an IsRounded flag that
 * toggles the ":rounded" pseudo-class for styling. OnPropertyChanged keeps both in step with their
 * properties.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using Avalonia.Media;

using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using System;
using Avalonia.Controls.Metadata;

namespace BELDATIX.Controls.Selection
{
    [PseudoClasses(":rounded")]
   public partial class Checkbox : CheckBox
    {
        /// <summary>
        /// Defaults to true, so the rounded look applies unless a style or binding turns it off.
        /// </summary>
        public static readonly StyledProperty<bool> IsRoundedProperty =
            AvaloniaProperty.Register<Checkbox, bool>(nameof(IsRounded), true, defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Reuses TextBlock's Text property definition through AddOwner instead of registering a
        /// new one.
        /// </summary>
        public static readonly StyledProperty<string?> TextProperty =
            TextBlock.TextProperty.AddOwner<Checkbox>();

        public string Text
        {
            get => GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public bool IsRounded
        {
            get => GetValue(IsRoundedProperty);
            set => SetValue(IsRoundedProperty, value);
        }

        public Checkbox()
        {
            this.InitializeComponent();
            // The default IsRounded value raises no change notification, so the pseudo-class is
            // set here once.
            UpdatePseudoClasses();
        }
        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            if (change.Property == TextProperty)
            {
                // Trims first, so null or whitespace-only text clears Content, and "  Agree "
                // shows as "Agree".
                var text = change.GetNewValue<string?>()?.Trim();
                if (string.IsNullOrEmpty(text))
                    Content = null;
                else
                    Content = text;
            }

            if (change.Property == IsRoundedProperty)
            {
                UpdatePseudoClasses();
            }
        }

        private void UpdatePseudoClasses()
        {
            PseudoClasses.Set(":rounded", IsRounded);
        }


       
    }
}
