/*
 * Backs a preset drop-down. Presets holds the entries and CurrentItem tracks the one shown.
 * MenuChanged selects an entry and passes its PresetData to OnMenuChanged listeners.
 * UpdateCurrentPreset and RemovePreset keep the selection and the list in step with outside preset
 * objects.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace BELDATIX.ViewModels
{
    public partial class PresetComboboxViewModel : ObservableRecipient
    {
        public event Action<object> OnMenuChanged;

        [ObservableProperty]
        private PresetComboboxItem _currentItem = new PresetComboboxItem { Name = "New Preset" };

        [ObservableProperty]
        private ObservableCollection<PresetComboboxItem> _presets = [];

        [ObservableProperty]
        private bool _isDropDownEnabled = true;

        [RelayCommand]
        public void MenuChanged(PresetComboboxItem item)
        {
            // The selection changes even for a null item or one without data, but listeners are
            // told only when there is PresetData to act on.
            CurrentItem = item;

            if (item?.PresetData is not null)
                OnMenuChanged?.Invoke(item.PresetData);
        }

        internal void UpdateCurrentPreset(object targerPreset)
        {
            // Two object operands compare by reference, so only the exact stored instance matches;
            // with no match CurrentItem stays unchanged.
            var currentItem = Presets.FirstOrDefault(item => item.PresetData == targerPreset);

            if (currentItem is not null)
                CurrentItem = currentItem;
        }

        internal void RemovePreset(object targerPreset)
        {
            // Only the first matching entry is removed, and CurrentItem is left as it was even if
            // it pointed to that entry.
            var current = Presets.FirstOrDefault(item => item.PresetData == targerPreset);

            if (current is not null)
                Presets.Remove(current);
        }
    }

    public partial class PresetComboboxItem : ObservableRecipient
    {
        [ObservableProperty]
        private string _name;

        [ObservableProperty]
        private object _presetData;
    }
}
