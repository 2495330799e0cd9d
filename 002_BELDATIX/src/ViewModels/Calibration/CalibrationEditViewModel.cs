/*
 * Runs the editing screen for one calibration preset. Create stores the device's BaseId, the
 * preset, a shared preview config and the preset combobox, and copies the preset's SOCD items into
 * a new collection. On activation it builds a CalibrationEditState, turns on free key selection
 * and locks the combobox dropdown. Each feature chosen in the list then swaps in a sub-view model
 * that works on that same edit state. PreviousView ends editing by sending a
 * SaveOrCancelPresetMessage on the channel keyed by BaseId, writing the edits back into the preset
 * first when saving. Deactivation undoes the preview and combobox changes.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Assets.Languages;
using BELDATIX.Common.Device;
using BELDATIX.Common.Items;
using BELDATIX.Messages.Calibration;
using BELDATIX.Models.Calibration;
using BELDATIX.Models.Storages.Calibration;
using System.Collections.ObjectModel;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Media.Imaging;
using BELDATIX.Configurations;
using BELDATIX.Extensions;
using BELDATIX.ViewModels.Keys;
using BELDATIX.Controls.Previews.Models;

namespace BELDATIX.ViewModels.Calibration;

public partial class CalibrationEditViewModel : ObservableRecipient
{
    [ObservableProperty]
    private ObservableCollection<CalibrationFeatureItem> _calibrationItems = [];

    [ObservableProperty]
    private ulong _baseId;

    [ObservableProperty]
    private CalibrationStoragePreset _currentPreset;

    [ObservableProperty]
    private string _presetName = string.Empty;

    [ObservableProperty]
    private CalibrationFeatureItem _currentCalibrationItem;

    [ObservableProperty]
    private object _currentCalibrationView;

    [ObservableProperty]
    private CalibrationPreviewConfig _previewConfig;

    [ObservableProperty]
    private PresetComboboxViewModel _presetCombobox;

    [ObservableProperty]
    private ObservableCollection<SOCDBindingItem> _socdItems = [];

    /// <summary>
    /// Built only in OnActivated from BaseId and PreviewConfig, so it is null before the first
    /// activation; PreviousView copes with that through null-conditional calls.
    /// </summary>
    private CalibrationEditState _editState;
    
    public CalibrationEditViewModel()
    {
        // Sample values so the designer previewer has something to show; at runtime Create
        // supplies the real ones.
        if (Design.IsDesignMode)
        {
            BaseId = 7799076;
            CurrentPreset = new CalibrationStoragePreset
            {
                Name = "Demo Preset"
            };
        }

        // Order matters: OnActivated selects index 0, so ActuationPoint is always the first
        // sub-view shown.
        CalibrationItems = new ObservableCollection<CalibrationFeatureItem>()
        {
            new CalibrationFeatureItem
            {
                CalibrationType = CalibrationType.ActuationPoint,
                DisplayName = Resources.ActuationPointSubtitle
            },
            new CalibrationFeatureItem
            {
                CalibrationType = CalibrationType.RapidTrigger,
                DisplayName = Resources.RapidTriggerSubtitle
            },
            new CalibrationFeatureItem
            {
                CalibrationType = CalibrationType.SOCD,
                DisplayName = Resources.SOCDModeSubtitle
            }
        };
    }

    /// <summary>
    /// Only keys that are currently selected are changed: each is deselected and its IsActive set
    /// to setActive, while unselected keys keep their IsActive; without a preview config nothing
    /// happens.
    /// </summary>
    private void ClearSelectionAndSetActiveState(bool setActive)
    {
        if (PreviewConfig is null)
            return;

        foreach (var item in PreviewConfig.KeyLayouts.Where(x => x.IsSelected))
        {
            item.IsSelected = false;
            item.IsActive = setActive;
        }
    }

    /// <summary>
    /// Properties are set in initializer order, so OnPresetNameChanged runs while PresetCombobox is
    /// still null and leaves the combobox alone; preset must not be null because preset.Name and
    /// preset.SocdItems are read.
    /// </summary>
    internal static CalibrationEditViewModel Create(ulong baseId, CalibrationStoragePreset preset, CalibrationPreviewConfig previewConfig, PresetComboboxViewModel presetCombobox)
    {
        return new CalibrationEditViewModel
        {
            BaseId = baseId,
            CurrentPreset = preset,
            PreviewConfig = previewConfig,
            PresetName = preset.Name,
            PresetCombobox = presetCombobox,
            SocdItems = new ObservableCollection<SOCDBindingItem>(preset.SocdItems)
        };
    }

    [RelayCommand]
    public void PreviousView(string param)
    {
        if (PreviewConfig is not null && CurrentPreset is not null)
        {
            // Runs on both the save and the cancel path, before the branch.
            _editState?.RestoreSocdBindingsFromKeyLayouts();

            var message = new SaveOrCancelPresetMessage();
            // Only the exact string "Primary" saves; any other value, null included, cancels.
            if (param == "Primary")
            {
                // Saving leaves the previously selected keys active, while cancelling below marks
                // them inactive.
                ClearSelectionAndSetActiveState(true);
                _editState?.SaveElementsToPreset(CurrentPreset, PreviewConfig.KeyLayouts, SocdItems);
                if (CurrentPreset is not null)
                {
                    // A null name falls back to the untitled title; an empty string is kept as is.
                    CurrentPreset.Name = PresetName ?? Resources.UntitlePresetTitle;
                }

                message.Preset = CurrentPreset;
                message.IsSaveClick = true;
            }
            else
            {
                ClearSelectionAndSetActiveState(false);
                message.Preset = null;
                message.IsSaveClick = false;
            }

            // Sent with BaseId as the token, so only recipients registered for this device's
            // channel get it; nothing is sent when PreviewConfig or CurrentPreset is null.
            WeakReferenceMessenger.Default.Send(message, BaseId);
        }
    }

    protected override void OnActivated()
    {
        base.OnActivated();
        // Must come before setting CurrentCalibrationItem, because that change handler passes
        // _editState to the sub-view it creates.
        _editState = new CalibrationEditState(BaseId, PreviewConfig);
        CurrentCalibrationItem = CalibrationItems[0];

        if (PreviewConfig is not null)
        {
            PreviewConfig.FreeSelectionMode = true;
            if (PresetCombobox is not null)
            {
                PresetCombobox.IsDropDownEnabled = false;
                PresetCombobox.CurrentItem = new PresetComboboxItem
                {
                    Name = CurrentPreset?.Name,
                    PresetData = CurrentPreset
                };
            }
        }
    }

    protected override void OnDeactivated()
    {
        // Resetting to null makes the next activation's assignment of item 0 count as a change, so
        // the view is rebuilt with the new edit state; the handler ignores null, so the old view
        // object stays set until then.
        CurrentCalibrationItem = null;
        
        if(PreviewConfig is not null)
        {
            PreviewConfig.FreeSelectionMode = false;
        }

        if(PresetCombobox is not null)
        {
            PresetCombobox.IsDropDownEnabled = true;
        }

        base.OnDeactivated();
    }

    partial void OnCurrentCalibrationItemChanged(CalibrationFeatureItem? value)
    {
        // With no preview config the previous view is left in place.
        if (value is not null && PreviewConfig is not null)
        {
            switch (value.CalibrationType)
            {
                case CalibrationType.ActuationPoint:
                    CurrentCalibrationView = ActuationPointViewModel.Create(_editState);
                    break;

                case CalibrationType.RapidTrigger:
                    CurrentCalibrationView = RapidTriggerViewModel.Create(_editState);
                    break;

                case CalibrationType.SOCD:
                    CurrentCalibrationView = SOCDViewModel.Create(_editState, SocdItems);
                    break;

                default:
                    CurrentCalibrationView = null;
                    break;
            }
        }
    }

    /// <summary>
    /// Mirrors each edit of the name box into the combobox label while editing.
    /// </summary>
    partial void OnPresetNameChanged(string value)
    {
        if (PresetCombobox is not null && PresetCombobox.CurrentItem is not null)
        {
            PresetCombobox.CurrentItem.Name = value;
        }
    }
}
