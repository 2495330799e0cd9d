/*
 * Shows and hides an overlay for a control that draws nothing itself (its opacity is 0) and only
 * holds picker state. Setting IsOpened to true makes an EqualizerPickerModal, hands it this
 * picker, copies IsAdvancedSelected into it and adds it to the window's root panel. Setting
 * IsOpened to false removes that modal and discards it. Detaching the picker from the visual tree
 * removes any open modal as well.
 */
using Avalonia;
using Avalonia.Controls;
using System.Windows.Input;

namespace BELDATIX.Controls.Composed.Audio
{
    public class EqualizerPicker : Control
    {
        /// <summary>
        /// Two-way by default, so a bound source is updated when IsOpened is changed on this
        /// control.
        /// </summary>
        public static readonly StyledProperty<bool> IsOpenedProperty =
            AvaloniaProperty.Register<EqualizerPicker, bool>(nameof(IsOpened), defaultValue: false, defaultBindingMode: Avalonia.Data.BindingMode.TwoWay);

        /// <summary>
        /// Copied into the modal each time it opens; later changes are not passed on while it is
        /// open.
        /// </summary>
        public static readonly StyledProperty<bool?> IsAdvancedSelectedProperty =
            AvaloniaProperty.Register<EqualizerPicker, bool?>(nameof(IsAdvancedSelected), defaultBindingMode: Avalonia.Data.BindingMode.TwoWay);

        public static readonly StyledProperty<object?> PayloadProperty =
            AvaloniaProperty.Register<EqualizerPicker, object?>(nameof(Payload), defaultBindingMode: Avalonia.Data.BindingMode.OneWay);

        public static readonly StyledProperty<ICommand?> CommandProperty =
            AvaloniaProperty.Register<EqualizerPicker, ICommand?>(nameof(Command), defaultBindingMode: Avalonia.Data.BindingMode.OneWay);

        public bool IsOpened
        {
            get => GetValue(IsOpenedProperty);
            set => SetValue(IsOpenedProperty, value);
        }

        public object? Payload
        {
            get => GetValue(PayloadProperty);
            set => SetValue(PayloadProperty, value);
        }

        public bool? IsAdvancedSelected
        {
            get => GetValue(IsAdvancedSelectedProperty);
            set => SetValue(IsAdvancedSelectedProperty, value);
        }

        public ICommand? Command
        {
            get => GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// Null while closed, so each opening builds a new modal.
        /// </summary>
        private EqualizerPickerModal? _modal;

        public EqualizerPicker()
        {
            Opacity = 0;
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            // Avalonia raises this only when the value actually changes, so setting true twice
            // does not add the modal twice.
            if (change.Property == IsOpenedProperty)
            {
                ShowPickerModal(IsOpened);
            }
        }

        private void ShowPickerModal(bool show)
        {
            // When the top level is not a Window, opening and closing both do nothing and _modal
            // is left as it was.
            if (TopLevel.GetTopLevel(this) is Window window)
            {
                // If the window content is not a Panel, canvas is null, so the modal is created
                // but not shown.
                var canvas = window.Content as Panel;

                if (show)
                {
                    if (_modal == null)
                    {
                        _modal = new EqualizerPickerModal(this);
                    }

                    _modal.IsAdvancedSelected = this.IsAdvancedSelected;

                    canvas?.Children.Add(_modal);
                }
                else
                {
                    if (_modal != null)
                    {
                        canvas?.Children.Remove(_modal);
                        _modal = null;
                    }
                }
            }
        }

        protected override void OnDetachedFromVisualTree(VisualTreeAttachmentEventArgs e)
        {
            base.OnDetachedFromVisualTree(e);

            if (_modal != null)
            {
                // The modal is removed through its own parent because the window may no longer be
                // reachable once the picker is detached.
                if (_modal.Parent is Panel panel)
                {
                    panel.Children.Remove(_modal);
                }
                _modal = null;
            }
        }
    }
}
