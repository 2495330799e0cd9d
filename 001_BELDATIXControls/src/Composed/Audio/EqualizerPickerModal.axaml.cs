/*
 * A modal body for an EqualizerPicker, which it holds and drives. A tap records whether the
 * advanced option was chosen, copies that choice to the picker, runs the picker's command with its
 * payload when allowed, and closes the picker.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using CommunityToolkit.Mvvm.Input;

namespace BELDATIX.Controls.Composed.Audio
{
    internal partial class EqualizerPickerModal : UserControl
    {
        public bool? IsAdvancedSelected
        {
            get => _isAdvancedSelected;
            set
            {
                _isAdvancedSelected = value;
            }
        }

        private bool? _isAdvancedSelected;

        private EqualizerPicker _picker;

        public EqualizerPickerModal(EqualizerPicker picker)
        {
            InitializeComponent(true);
            _picker = picker;
        }

        [RelayCommand]
        public void OnClose(object param)
        {
            _picker.IsOpened = false;
        }

        protected override void OnLoaded(RoutedEventArgs e)
        {
            base.OnLoaded(e);
        }

        private void OnTapped(object sender, TappedEventArgs e)
        {
            // Any sender other than PART_Advance counts as false, so the value is never null here,
            // which the .Value read below relies on.
            IsAdvancedSelected = sender == PART_Advance;

            if (_picker != null)
            {
                _picker.IsAdvancedSelected = _isAdvancedSelected.Value;

                if (_picker.Command != null)
                {
                    if (_picker.Command.CanExecute(_picker.Payload))
                    {
                        _picker.Command.Execute(_picker.Payload);
                    }
                }
                // Closing happens whether or not a command exists or could run.
                _picker.IsOpened = false;
            }
        }
    }
}
