/*
 * Shows content under an optional header line and helper text, loading its layout from the paired
 * markup. Setting Header or HelperText passes through OnPropertyChanged, which turns each value
 * into a private visibility flag. That flag is true whenever the text is non-null, so the section
 * and its markup never compute visibility on their own.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace BELDATIX.Controls.Containers
{
    public partial class HeaderedSection : ContentControl
    {
        private bool _isHeaderVisible;
        private bool _isHelperVisible;

        /// <summary>
        /// Private read-write flag, set only from OnPropertyChanged, registered as a direct
        /// property so its changes are raised to bindings.
        /// </summary>
        private static readonly DirectProperty<HeaderedSection, bool> IsHeaderVisibleProperty =
            AvaloniaProperty.RegisterDirect<HeaderedSection, bool>(
                nameof(IsHeaderVisible), 
                o => o.IsHeaderVisible, 
                (o, v) => o.IsHeaderVisible = v);

        private static readonly DirectProperty<HeaderedSection, bool> IsHelperVisibleProperty =
            AvaloniaProperty.RegisterDirect<HeaderedSection, bool>(
                nameof(IsHelperVisible), 
                o => o.IsHelperVisible, 
                (o, v) => o.IsHelperVisible = v);

        public static readonly StyledProperty<string> HeaderProperty =
            AvaloniaProperty.Register<HeaderedSection, string>(nameof(Header), enableDataValidation: true);

        public static readonly StyledProperty<string> HelperTextProperty =
            AvaloniaProperty.Register<HeaderedSection, string>(nameof(HelperText));

        private bool IsHeaderVisible
        {
            get => _isHeaderVisible;
            // SetAndRaise stores the value and raises a change notification only when it differs
            // from the current one.
            set => SetAndRaise(IsHeaderVisibleProperty, ref _isHeaderVisible, value);
        }

        private bool IsHelperVisible
        {
            get => _isHelperVisible;
            set => SetAndRaise(IsHelperVisibleProperty, ref _isHelperVisible, value);
        }

        public string Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public string HelperText
        {
            get => GetValue(HelperTextProperty);
            set => SetValue(HelperTextProperty, value);
        }

        /// <summary>
        /// Loads the XAML paired with this class into this instance.
        /// </summary>
        public HeaderedSection() => AvaloniaXamlLoader.Load(this);

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);
            if (change.Property == HeaderProperty)
                IsHeaderVisible = change.NewValue != null;
            else if (change.Property == HelperTextProperty)
                IsHelperVisible = change.NewValue != null;
        }
    }
}
