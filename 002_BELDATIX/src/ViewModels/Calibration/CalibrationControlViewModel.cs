/*
 * View model for one device's calibration tab. It keeps a list of calibration presets and the one
 * selected, writes the selected preset's per-key settings into the preview key elements, sends the
 * matching key press/release and SOCD setups to the device through CommunicationHubManager, and
 * writes the preset list back to storage. Selecting a preset, whether from code or from the
 * status-bar combobox, goes through OnCurrentPresetChanged, which applies, saves and syncs the
 * combobox. Activation registers messenger handlers keyed by BaseId and publishes a combobox view
 * model, and deactivation removes both. Editing happens in an overlay view model whose result
 * returns as a SaveOrCancelPresetMessage.
 */
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.Messages.Calibration;
using BELDATIX.Models.Keys;
using System;
using System.Collections.Generic;
using Splat;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using BELDATIX.Models.Storages.Calibration;
using BELDATIX.Commons;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Common.Device;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Calibration
{
    public partial class CalibrationControlViewModel : ObservableRecipient, IDeviceTabViewModel
    {
        /// <summary>
        /// Device identifier, also used as the messenger token so that overlay, save/cancel and
        /// apply messages reach only this device's tab.
        /// </summary>
        [ObservableProperty] private ulong _baseId;
        [ObservableProperty] private ObservableCollection<CalibrationStoragePreset> _presets = [];
        [ObservableProperty] private CalibrationStoragePreset? _currentPreset;
        [ObservableProperty] private CalibrationStorageData? _storageData;
        [ObservableProperty] private CalibrationPreviewConfig? _previewConfig;
        [ObservableProperty] private PresetComboboxViewModel? _presetCombobox;
        /// <summary>
        /// True while an edit overlay is open; if the tab is deactivated in that state, the current
        /// preset is re-applied to undo the overlay's unsaved effects.
        /// </summary>
        private bool _isEditing = false;
        /// <summary>
        /// While set, a CurrentPreset change does not call UpdateCurrentPreset on the combobox, so
        /// a selection that came from the combobox, or a save whose list RefreshPresetCombobox will
        /// rebuild, is not pushed back into it.
        /// </summary>
        private bool _ignoreComboboxUpdated = false;
        private readonly CommunicationHubManager _communicationHubManager;

        [RelayCommand]
        public void NewPreset()
        {
            if (PreviewConfig is not null)
            {
                // The new preset is not added to Presets here; it is added only when the overlay
                // reports a save whose Id matches no existing preset.
                CalibrationStoragePreset newPreset = new CalibrationStoragePreset();
                // Loads the preview from the blank preset, so every key with no stored entry shows
                // default values before the editor opens.
                LoadPresetToElements(newPreset, PreviewConfig.KeyLayouts);

                _isEditing = true;
                WeakReferenceMessenger.Default.Send(new NavigateDeviceContentOverlayMessage()
                {
                    OverlayViewModel = CalibrationEditViewModel.Create(BaseId, newPreset, PreviewConfig, PresetCombobox),
                    IsShowTab = false
                }, BaseId);
            }
        }

        /// <summary>
        /// Opens the editor on an existing preset; unlike NewPreset, the preview is left as it is.
        /// </summary>
        [RelayCommand]
        public void EditPreset(CalibrationStoragePreset preset)
        {
            if (PreviewConfig is not null)
            {
                _isEditing = true;
                WeakReferenceMessenger.Default.Send(new NavigateDeviceContentOverlayMessage()
                {
                    OverlayViewModel = CalibrationEditViewModel.Create(BaseId, preset, PreviewConfig, PresetCombobox),
                    IsShowTab = false
                }, BaseId);
            }
        }

        [RelayCommand]
        public void DeletePreset(CalibrationStoragePreset preset)
        {
            // Captured before removal, because the selection must move only when the deleted
            // preset was the selected one.
            var removeCurrentPreset = CurrentPreset == preset;
            var index = Presets.IndexOf(preset);

            if (index >= 0)
            {
                // The combobox entry is removed before the list entry so both views drop the same
                // item.
                PresetCombobox?.RemovePreset(preset);
                Presets.RemoveAt(index);

                if (removeCurrentPreset)
                {
                    // Assigning CurrentPreset runs OnCurrentPresetChanged, which applies and
                    // saves, so no explicit Save is needed on this branch; removing the last
                    // preset sets it to null and the save stores SelectedIndex -1.
                    CurrentPreset = Presets.Count > 0 ? Presets.First() : null;
                }
                else if (StorageData is not null)
                {
                    // The selection is unchanged, but the shorter list must still be written to
                    // storage.
                    Save(StorageData, CurrentPreset);
                }
            }
        }

        /// <summary>
        /// Minimum and maximum sizes are equal, so the tab has a fixed 816 by 296 size.
        /// </summary>
        public Size MinSize => new(816, 296);

        public Size MaxSize => new(816, 296);

        public CalibrationControlViewModel() : base()
        {
            // Sample presets for the designer; with StorageData left null, setting CurrentPreset
            // here neither applies nor saves.
            if (Design.IsDesignMode)
            {
                // Design-time data
                BaseId = 007799076;
                var first = new CalibrationStoragePreset() { Name = "Jordan" };
                Presets = new ObservableCollection<CalibrationStoragePreset>()
                {
                    first,
                    new CalibrationStoragePreset() { Name = "Casey" },
                    new CalibrationStoragePreset() { Name = "Riley" }
                };
                CurrentPreset = first;
            }

            // Resolved in every case, including design mode, because ApplyPreset relies on it.
            _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            // Reset all flags
            _isEditing = false;

            // Register message - Save or Cancel Preset
            WeakReferenceMessenger.Default.Register<SaveOrCancelPresetMessage, ulong>(this, BaseId, (recipient, saveOrCancelMessage) =>
            {
                // A save with a null Preset only closes the overlay.
                if (saveOrCancelMessage.IsSaveClick)
                {
                    if (saveOrCancelMessage.Preset is not null)
                    {
                        _ignoreComboboxUpdated = true;

                        var editPreset = Presets.FirstOrDefault(p => p.Id == saveOrCancelMessage.Preset.Id);
                        // When no preset has that Id, editPreset is null and IndexOf returns -1,
                        // so the preset is appended instead of replacing one.
                        var index = Presets.IndexOf(editPreset!);

                        // Add new Preset to User Profile if user can't find existing
                        if (index >= 0)
                        {
                            Presets[index] = saveOrCancelMessage.Preset;
                            // Setting CurrentPreset here applies and saves through
                            // OnCurrentPresetChanged while the flag keeps the combobox untouched.
                            CurrentPreset = Presets[index];
                        }
                        else
                        {
                            Presets.Add(saveOrCancelMessage.Preset);
                            CurrentPreset = saveOrCancelMessage.Preset;
                        }

                        _ignoreComboboxUpdated = false;
                    }
                }
                else
                {
                    // On cancel, the preview and the device are reloaded from the selected preset,
                    // replacing whatever the overlay changed.
                    ApplyPreset(CurrentPreset);
                }

                _isEditing = false;
                // Rebuilds the combobox items so renamed or added presets appear, then the overlay
                // is closed by navigating to a null view model.
                RefreshPresetCombobox(PresetCombobox, Presets, CurrentPreset);
                WeakReferenceMessenger.Default.Send(new NavigateDeviceContentOverlayMessage()
                {
                    OverlayViewModel = null
                }, BaseId);
            });

            // Register message - Apply calibration preset
            WeakReferenceMessenger.Default.Register<ApplyCalibrationPresetMessage, ulong>(this, BaseId, (recipient, applyPresetMessage) =>
            {
                // Applies without changing CurrentPreset or storage, so a preset can be tried on
                // the device without being saved.
                if (applyPresetMessage.Preset is not null)
                {
                    ApplyPreset(applyPresetMessage.Preset);
                }
            });

            // Refreshes the preview elements from the stored selection each time the tab becomes
            // active.
            if (PreviewConfig is not null)
            {
                // Load Preset to UI
                LoadPresetToElements(CurrentPreset, PreviewConfig.KeyLayouts);
            }

            // Create preset combobox view model
            PresetCombobox = new PresetComboboxViewModel();
            // The handler is detached in OnDeactivated; each activation creates a fresh combobox
            // view model.
            PresetCombobox.OnMenuChanged += PresetCombobox_OnMenuChanged;

            // Refresh and push preset combobox view model to Shell Status Bar
            RefreshPresetCombobox(PresetCombobox, Presets, CurrentPreset);
            WeakReferenceMessenger.Default.Send(new NavigateShellStatusMessage()
            {
                ViewModel = PresetCombobox,
            });
        }

        protected override void OnDeactivated()
        {
            // Unregister all messages
            WeakReferenceMessenger.Default.Unregister<SaveOrCancelPresetMessage, ulong>(this, BaseId);
            WeakReferenceMessenger.Default.Unregister<ApplyCalibrationPresetMessage, ulong>(this, BaseId);

            // Unregister events
            if (PresetCombobox is not null)
            {
                // Detached before the reference is dropped, so the old combobox cannot keep
                // changing this view model's selection.
                PresetCombobox.OnMenuChanged -= PresetCombobox_OnMenuChanged;
                PresetCombobox = null;
            }

            // Push null view model to Shell Status Bar
            WeakReferenceMessenger.Default.Send(new NavigateShellStatusMessage()
            {
                ViewModel = null,
            });

            // Runs after the overlay handlers are unregistered, so an abandoned edit is reverted
            // even though no cancel message will arrive.
            if (_isEditing)
            {
                ApplyPreset(CurrentPreset);
                _isEditing = false;
            }

            base.OnDeactivated();
        }

        private void PresetCombobox_OnMenuChanged(object? presetData)
        {
            // Menu data that is not a calibration preset is ignored.
            if (presetData is CalibrationStoragePreset newPreset)
            {
                _ignoreComboboxUpdated = true;
                // The finally block clears the flag even if applying or saving the preset throws,
                // so later selections still update the combobox.
                try
                {
                    CurrentPreset = newPreset;
                }
                finally
                {
                    _ignoreComboboxUpdated = false;
                }
            }
        }

        private void RefreshPresetCombobox(PresetComboboxViewModel? presetCombobox, ObservableCollection<CalibrationStoragePreset> presets, CalibrationStoragePreset? currentPreset)
        {
            // With no selection, the combobox is left as it was and its list is not rebuilt.
            if (presetCombobox is null || currentPreset is null)
            {
                return;
            }

            // CurrentItem is a new wrapper, not one of the list items built below; both refer to
            // the same preset through PresetData.
            presetCombobox.CurrentItem = new PresetComboboxItem()
            {
                Name = currentPreset.Name,
                PresetData = currentPreset
            };

            presetCombobox.Presets = new ObservableCollection<PresetComboboxItem>(presets.Select(preset => new PresetComboboxItem()
            {
                Name = preset.Name,
                PresetData = preset,
            }));
        }

        /// <summary>
        /// Does nothing until StorageData is set. The order is: push the preset to the preview and
        /// the device, write storage, then sync the combobox.
        /// </summary>
        partial void OnCurrentPresetChanged(CalibrationStoragePreset? oldValue, CalibrationStoragePreset? newValue)
        {
            if (StorageData is not null)
            {
                ApplyPreset(newValue);
                Save(StorageData, newValue);

                if (!_ignoreComboboxUpdated)
                {
                    PresetCombobox?.UpdateCurrentPreset(newValue);
                }
            }
        }

        partial void OnPreviewConfigChanged(CalibrationPreviewConfig? value)
        {
            // Only the preview and the device are refreshed here; storage is not written.
            if (value is not null && CurrentPreset is not null)
            {
                ApplyPreset(CurrentPreset);
            }
        }

        /// <summary>
        /// A null preset resets every key element to defaults and sends default press/release
        /// setups, but leaves the device's SOCD configuration untouched.
        /// </summary>
        private void ApplyPreset(CalibrationStoragePreset? currentPreset)
        {
            if (PreviewConfig is not null)
            {
                // Load Preset to UI
                LoadPresetToElements(currentPreset, PreviewConfig.KeyLayouts);

                // Reset Key Press and Release of Device which is belong this.
                _communicationHubManager.SetResetKeyPressAndRelease(BaseId);
                
                // Generate list of key press and release setup
                var pressAndReleaseSetups = GetKeyPressAndReleaseSetups(currentPreset, PreviewConfig.KeyLayouts);
                
                // Send Key Press and Release Propety setup to Device
                _communicationHubManager.SetKeyPressAndReleaseSetup(BaseId, pressAndReleaseSetups);

                if (currentPreset is not null)
                {
                    // SOCD
                    _communicationHubManager.SetCreateResetSOCD(BaseId);

                    // With no SOCD items, only the reset is sent, which clears any SOCD
                    // configuration that was there.
                    if (currentPreset.SocdItems.Count > 0)
                    {
                        _communicationHubManager.SetCreateSOCDSetup(BaseId, currentPreset.SocdItems);
                    }
                }
            }
        }

        private void Save(CalibrationStorageData storageData, CalibrationStoragePreset? newPreset)
        {
            if (storageData is not null)
            {
                // The stored list is rebuilt from Presets, so its order and contents always match
                // the in-memory list.
                storageData.StoragePresets.Clear();
                foreach (var preset in Presets)
                {
                    storageData.StoragePresets.Add(preset);
                }

                // Set Selected index
                if (newPreset is not null)
                {
                    var newIndex = Presets.IndexOf(newPreset);
                    // A preset missing from the list stores index 0; a null preset with presets
                    // remaining leaves SelectedIndex unchanged.
                    storageData.SelectedIndex = newIndex == -1 ? 0 : newIndex;
                }
                else if (newPreset is null && storageData.StoragePresets.Count == 0)
                {
                    storageData.SelectedIndex = -1;
                }

                // Save changes
                StorageCenter.Instance.SaveAppStorage();
            }
        }

        private void LoadPresetToElements(CalibrationStoragePreset? preset, ObservableCollection<CalibrationElement> keyLayouts)
        {
            foreach (var element in keyLayouts)
            {
                // Elements whose Context is not a UnifiedKey keep their current values.
                if (element.Context is UnifiedKey key)
                {
                    // A stored key matches when its Target, resolved with its TargetType into an
                    // enum value, equals the element's key target; with duplicate entries the
                    // first one wins.
                    var selectedKeyStorage = preset is null ? default : preset.StorageKeys.FirstOrDefault(x => Equals(key.Target, CommonUtils.ResolveObjectToEnum(x.Target, x.TargetType)));

                    if (selectedKeyStorage is not null)
                    {
                        // Load calibration setup from preset
                        element.ActuationPoint = selectedKeyStorage.ActuationPoint;
                        element.IsRapidTriggerEnabled = selectedKeyStorage.IsRapidTriggerEnabled;
                        element.SyncRapidTriggerPressRelease = selectedKeyStorage.SyncRapidTriggerPressRelease;
                        element.RapidTriggerPress = selectedKeyStorage.RapidTriggerPress;
                        element.RapidTriggerRelease = selectedKeyStorage.RapidTriggerRelease;
                        element.IsActive = true;
                    }
                    else
                    {
                        // Reset to default calibration setup and set IsActive to false to clear color of element
                        element.ActuationPoint = 1d;
                        element.IsRapidTriggerEnabled = false;
                        element.SyncRapidTriggerPressRelease = false;
                        element.RapidTriggerPress = 0d;
                        element.RapidTriggerRelease = 0d;
                        element.IsActive = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns one setup per UnifiedKey element, in layout order. For example, a layout of
        /// three keys where the preset stores only the second gives three setups: defaults, the
        /// stored values, then defaults.
        /// </summary>
        private List<CalibrationStorageKey> GetKeyPressAndReleaseSetups(CalibrationStoragePreset? preset, ObservableCollection<CalibrationElement> keyLayouts)
        {
            List<CalibrationStorageKey> setups = new List<CalibrationStorageKey>();

            foreach (var element in keyLayouts)
            {
                if (element.Context is UnifiedKey key)
                {
                    var selectedKeyStorage = preset is null ? default : preset.StorageKeys.FirstOrDefault(x => Equals(key.Target, CommonUtils.ResolveObjectToEnum(x.Target, x.TargetType)));

                    if (selectedKeyStorage is not null)
                    {
                        // The setup is built from the resolved target and its assembly-qualified
                        // type name, so a new object is sent rather than the stored entry.
                        var target = CommonUtils.ResolveObjectToEnum(selectedKeyStorage.Target, selectedKeyStorage.TargetType);

                        // If the target resolves to null, that key gets no setup in the list at
                        // all, not a default one.
                        if (target is not null)
                        {
                            CalibrationStorageKey setup = new CalibrationStorageKey(target, target.GetType().AssemblyQualifiedName)
                            {
                                ActuationPoint = selectedKeyStorage.ActuationPoint,
                                IsRapidTriggerEnabled = selectedKeyStorage.IsRapidTriggerEnabled,
                                SyncRapidTriggerPressRelease = selectedKeyStorage.SyncRapidTriggerPressRelease,
                                RapidTriggerPress = selectedKeyStorage.RapidTriggerPress,
                                RapidTriggerRelease = selectedKeyStorage.RapidTriggerRelease
                            };

                            setups.Add(setup);
                        }
                    }
                    else
                    {
                        // Add default values for key configuration
                        CalibrationStorageKey setup = new CalibrationStorageKey(key.Target, key.Target.GetType().AssemblyQualifiedName)
                        {
                            ActuationPoint = 1d,
                            IsRapidTriggerEnabled = false,
                            SyncRapidTriggerPressRelease = false,
                            RapidTriggerPress = 0d,
                            RapidTriggerRelease = 0d
                        };

                        setups.Add(setup);
                    }
                }
            }

            return setups;
        }

        public static CalibrationControlViewModel Create(DeviceInformation deviceInfo, CalibrationStorageData calibrationStorageData, CalibrationPreviewConfig previewConfig)
        {
            // OfType drops stored entries that are not calibration presets.
            var presets = new ObservableCollection<CalibrationStoragePreset>(calibrationStorageData.StoragePresets.OfType<CalibrationStoragePreset>());

            // Initializer order matters: CurrentPreset is set while StorageData is still null, so
            // nothing is applied or saved then; setting PreviewConfig last runs
            // OnPreviewConfigChanged, which applies the selected preset to the preview and the
            // device.
            var viewModel = new CalibrationControlViewModel()
            {
                BaseId = deviceInfo.BaseId,
                Presets = presets,
                CurrentPreset = presets.Count > 0 ? presets[calibrationStorageData.SelectedIndex] : null,
                StorageData = calibrationStorageData,
                PreviewConfig = previewConfig,
            };

            return viewModel;
        }
    }
}
