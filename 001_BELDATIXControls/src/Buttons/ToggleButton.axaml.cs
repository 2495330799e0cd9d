/*
 * A templated Avalonia toggle button that shows optional text and an optional icon, and can be
 * drawn as a fixed-width rounded button. Changes to the registered properties arrive in
 * OnPropertyChanged. There, the private flags IsTextVisible and IsIconVisible are derived from
 * Text, IconPath and ShowIconOnly, and the layout is resized through UpdateWidth when IsRounded
 * changes. OnApplyTemplate finds the content stack panel and reapplies the current IsRounded
 * value, because UpdateWidth does nothing until that panel has been found.
 */
using System.Diagnostics.CodeAnalysis;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Primitives;

namespace BELDATIX.Controls.Buttons
{
    [TemplatePart(PartContent, typeof(StackPanel))]
    public partial class ToggleButton : Avalonia.Controls.Primitives.ToggleButton
    {
        /// <summary>
        /// Name the control template must give its StackPanel. Without a StackPanel of this name,
        /// the rounded width and margin changes are never applied.
        /// </summary>
        private const string PartContent = "PART_Content";

        public static readonly StyledProperty<bool> IsRoundedProperty;
        /// <summary>
        /// Direct properties kept in the backing fields below. The two visibility flags have
        /// private accessors and are only computed in OnPropertyChanged, but they are registered so
        /// that the template can bind to them.
        /// </summary>
        public static readonly DirectProperty<ToggleButton, bool> IsTextVisibleProperty;
        public static readonly DirectProperty<ToggleButton, bool> IsIconVisibleProperty;
        public static readonly DirectProperty<ToggleButton, bool> ShowIconOnlyProperty;
        public static readonly StyledProperty<string?> TextProperty;
        public static readonly StyledProperty<string?> IconPathProperty;

        private bool _isTextVisible;
        private bool _isIconVisible;
        private bool _showIconOnly;
        private StackPanel? _spContent;

        static ToggleButton()
        {
            IsRoundedProperty =
                AvaloniaProperty.Register<ToggleButton, bool>(nameof(IsRounded));

            IsTextVisibleProperty =
                AvaloniaProperty.RegisterDirect<ToggleButton, bool>(
                    nameof(IsTextVisible),
                    o => o.IsTextVisible,
                    (o, v) => o.IsTextVisible = v);

            IsIconVisibleProperty =
                AvaloniaProperty.RegisterDirect<ToggleButton, bool>(
                    nameof(IsIconVisible),
                    o => o.IsIconVisible,
                    (o, v) => o.IsIconVisible = v);

            ShowIconOnlyProperty =
                AvaloniaProperty.RegisterDirect<ToggleButton, bool>(
                    nameof(ShowIconOnly),
                    o => o.ShowIconOnly,
                    (o, v) => o.ShowIconOnly = v);

            // Text is registered with data validation enabled, so binding validation errors can be
            // reported on this property.
            TextProperty =
                AvaloniaProperty.Register<ToggleButton, string?>(nameof(Text), enableDataValidation: true);

            IconPathProperty =
                AvaloniaProperty.Register<ToggleButton, string?>(nameof(IconPath));

        }

        public ToggleButton()
        {
            InitializeComponent();
        }

        private bool IsTextVisible
        {
            get => _isTextVisible;
            set => SetAndRaise(IsTextVisibleProperty, ref _isTextVisible, value);
        }

        private bool IsIconVisible
        {
            get => _isIconVisible;
            set => SetAndRaise(IsIconVisibleProperty, ref _isIconVisible, value);
        }

        public bool ShowIconOnly
        {
            get => _showIconOnly;
            set => SetAndRaise(ShowIconOnlyProperty, ref _showIconOnly, value);
        }

        public string? Text
        {
            get => GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string? IconPath
        {
            get => GetValue(IconPathProperty);
            set => SetValue(IconPathProperty, value);
        }

        public bool IsRounded
        {
            get => GetValue(IsRoundedProperty);
            set => SetValue(IsRoundedProperty, value);
        }

        protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
        {
            base.OnApplyTemplate(e);
            // Get control parts

            _spContent = e.NameScope.Find<StackPanel>(PartContent);

            // Reapplies the current IsRounded value. A value set before the template was applied
            // reached UpdateWidth while _spContent was still null and was dropped.
            UpdateWidth(IsRounded);
        }

        private void UpdateWidth(bool isRounded)
        {
            if (_spContent is null)
                return;

            // Rounded mode fixes the width at 32 and removes the content margin.
            if (isRounded)
            {
                Width = 32;
                _spContent.Margin = new(0);
            }
            else
            {
                // NaN restores automatic width, and the content gets 14 units of horizontal margin
                // on each side.
                Width = double.NaN;
                _spContent.Margin = new(14, 0);
            }
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            if (change.Property == TextProperty)
            {
                // ShowIconOnly hides the text whatever Text holds. Otherwise any non-null Text,
                // including an empty string, marks the text as visible.
                if (ShowIconOnly)
                    IsTextVisible = false;
                else
                    IsTextVisible = (change.NewValue is not null);
            }
            else if (change.Property == IconPathProperty)
            {
                // The icon is marked visible for any non-null path. An empty path still counts as
                // visible.
                IsIconVisible = change.NewValue is not null;
            }
            else if (change.Property == ShowIconOnlyProperty
                && change.NewValue is not null
                && (bool)change.NewValue)
            {
                // Only the change to true is handled here. When ShowIconOnly goes back to false,
                // IsTextVisible stays false until Text changes again.
                IsTextVisible = false;
            }

            // This is a separate if rather than another else branch, so IsRounded is checked on
            // its own, apart from the chain above.
            if(change.Property == IsRoundedProperty)
            {
                UpdateWidth(change.GetNewValue<bool>());
            }
        }
    }
}
