/*
 * Holds an in-progress edit of key calibration settings on a preview keyboard. Selecting a key
 * snapshots its values and applies the shared UiSetup template, deselecting it restores the
 * snapshot, and the Set methods change every selected key plus the template. A pending change is
 * committed by the next selection or by a double-click: the selected keys are marked active, the
 * selection is cleared and a preset built from all active keys is sent, tagged with the base id.
 * RegisterKeyPressed must run before presses are handled, and UnregisterKeyPressed undoes it. The
 * SOCD methods park the selection and active state while binding labels are shown, then restore
 * them.
 */
using CommunicationHub;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Common.Items;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using BELDATIX.Messages;
using BELDATIX.Messages.Calibration;
using BELDATIX.Models.Keys;
using BELDATIX.Models.Storages.Calibration;
using BELDATIX.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Action = System.Action;

namespace BELDATIX.Models.Calibration;

public class CalibrationEditState
{
    /// <summary>
    /// Set by any Set call and cleared on commit or deselection. While it is true, the next key
    /// selection or double-click commits the current selection before doing anything else.
    /// </summary>
    private bool _valueChanged = false;
    /// <summary>
    /// Maps each currently selected element to a snapshot of the values it had before selection;
    /// ResetKeyToOriginal writes that snapshot back when the key is deselected.
    /// </summary>
    public Dictionary<CalibrationElement, CalibrationStorageKey> SelectedKeys { get; set; } = [];
    /// <summary>
    /// Template copied onto each newly selected key. The Set calls update it too, so keys selected
    /// later get the same values as those already selected.
    /// </summary>
    public CalibrationStorageKey UiSetup { get; private set; } = new CalibrationStorageKey("", "")
    {
        ActuationPoint = 1.0,
        IsRapidTriggerEnabled = false,
        SyncRapidTriggerPressRelease = false,
        RapidTriggerPress = 0.1,
        RapidTriggerRelease = 2.4
    };

    /// <summary>
    /// Token for ApplyCalibrationPresetMessage, so only recipients registered with the same id
    /// receive the preset.
    /// </summary>
    private readonly ulong _baseId;
    public CalibrationPreviewConfig PreviewConfig { get; set; }
    /// <summary>
    /// Raised after every press handled by OnKeyPressed, whatever the action or its outcome,
    /// including a null element.
    /// </summary>
    public event Action? OnKeyPressedChanged;

    private QuickSelectViewModel _quickSelectViewModel;

    public CalibrationEditState(ulong baseId, CalibrationPreviewConfig previewConfig)
    {
        _baseId = baseId;
        PreviewConfig = previewConfig;
    }

    /// <summary>
    /// Subscribes to preview presses and builds a quick-select view model from all key layouts,
    /// then asks the shell header to show that view model.
    /// </summary>
    public void RegisterKeyPressed()
    {
        PreviewConfig.KeyPressed += OnKeyPressed;

        // Initialize or update items
        var allItems = PreviewConfig.KeyLayouts.Cast<RenderElementBase>().ToList();
        _quickSelectViewModel = new QuickSelectViewModel
        {
            Items = CommonUtils.GetQuickSelectItems(allItems)
        };
        _quickSelectViewModel.QuickSelectActionClicked += QuickSelectActionClicked;

        WeakReferenceMessenger.Default.Send(new NavigateShellHeaderMessage
        {
            ViewModel = _quickSelectViewModel
        });
    }

    /// <summary>
    /// Undoes RegisterKeyPressed: it unsubscribes, drops the quick-select view model and sends a
    /// null header view model to clear the shell header.
    /// </summary>
    public void UnregisterKeyPressed()
    {
        PreviewConfig.KeyPressed -= OnKeyPressed;

        if (_quickSelectViewModel is not null)
        {
            _quickSelectViewModel.QuickSelectActionClicked -= QuickSelectActionClicked;
            _quickSelectViewModel = null;
        }

        WeakReferenceMessenger.Default.Send(new NavigateShellHeaderMessage
        {
            ViewModel = null
        });
    }

    /// <summary>
    /// Each setter writes the value to every selected element and to UiSetup, then flags a pending
    /// change. With nothing selected, only the template changes. Example: with two keys selected,
    /// SetActuationPoint(2.0) gives both keys and UiSetup 2.0.
    /// </summary>
    public void SetActuationPoint(double actuationPoint)
    {
        foreach (var key in SelectedKeys.Keys)
        {
            key.ActuationPoint = actuationPoint;
        }
        UiSetup.ActuationPoint = actuationPoint;
        _valueChanged = true;
    }

    public void SetRapidTriggerRelease(double rapidTriggerRelease)
    {
        foreach (var key in SelectedKeys.Keys)
        {
            key.RapidTriggerRelease = rapidTriggerRelease;
        }

        UiSetup.RapidTriggerRelease = rapidTriggerRelease;
        _valueChanged = true;
    }

    public void SetRapidTriggerPress(double rapidTriggerPress)
    {
        foreach (var key in SelectedKeys.Keys)
        {
            key.RapidTriggerPress = rapidTriggerPress;
        }

        UiSetup.RapidTriggerPress = rapidTriggerPress;
        _valueChanged = true;
    }

    public void SetSyncRapidTriggerPressRelease(bool isSync)
    {
        foreach (var key in SelectedKeys.Keys)
        {
            key.SyncRapidTriggerPressRelease = isSync;
        }

        UiSetup.SyncRapidTriggerPressRelease = isSync;
        _valueChanged = true;
    }

    public void SetIsRapidTriggerEnabled(bool isEnable)
    {
        foreach (var key in SelectedKeys.Keys)
        {
            key.IsRapidTriggerEnabled = isEnable;
        }
        UiSetup.IsRapidTriggerEnabled = isEnable;
        _valueChanged = true;
    }

    /// <summary>
    /// Select toggles the element. When it becomes selected, a pending change first commits the
    /// previous selection, and then the element is snapshotted and given the UiSetup values. When
    /// it becomes unselected, its snapshot is restored. DoubleClick only commits a pending change.
    /// </summary>
    private void OnKeyPressed(KeyPressAction action, CalibrationElement? calibrationElement)
    {
        if (action == KeyPressAction.Select && calibrationElement is not null)
        {
            calibrationElement.IsSelected = !calibrationElement.IsSelected;
            if (calibrationElement.IsSelected)
            {
                // Committing before adding means the new key joins a fresh selection instead of
                // the one whose edits are pending.
                if (_valueChanged)
                {
                    SetActiveSelectedKeys();
                }

                AddedSelectedKey(calibrationElement);
            }
            else
            {
                ResetKeyToOriginal(calibrationElement);
            }
        }
        else if (action == KeyPressAction.DoubleClick)
        {
            if (_valueChanged)
            {
                SetActiveSelectedKeys();
            }
        }

        OnKeyPressedChanged?.Invoke();
    }

    /// <summary>
    /// Commits the selection. Each selected element is unselected and marked active (or inactive
    /// when isActive is false), and the snapshots are discarded so the applied values stay. Then a
    /// preset of every active layout is sent on the _baseId channel.
    /// </summary>
    private void SetActiveSelectedKeys(bool isActive = true)
    {
        foreach (var pair in SelectedKeys)
        {
            pair.Key.IsSelected = false;
            pair.Key.IsActive = isActive;
        }
        // Once the snapshots are cleared, deselecting these keys later can no longer restore their
        // old values.
        SelectedKeys.Clear();
        _valueChanged = false;

        if (PreviewConfig is not null)
        {
            // SaveElementsToPreset is called without SOCD items, so the preset's SocdItems is left
            // as the constructor set it.
            var preset = new CalibrationStoragePreset();
            SaveElementsToPreset(preset, PreviewConfig.KeyLayouts);

            var applyPresetMessage = new ApplyCalibrationPresetMessage
            {
                Preset = preset
            };

            WeakReferenceMessenger.Default.Send<ApplyCalibrationPresetMessage, ulong>(applyPresetMessage, _baseId);
        }
    }

    /// <summary>
    /// The snapshot is taken before the element is overwritten. A null ActuationPoint is stored as
    /// 1, so restoring that key gives 1 rather than null.
    /// </summary>
    private void AddedSelectedKey(CalibrationElement calibrationElement)
    {
        var key = new CalibrationStorageKey("", "")
        {
            ActuationPoint = calibrationElement.ActuationPoint ?? 1,
            IsRapidTriggerEnabled = calibrationElement.IsRapidTriggerEnabled,
            SyncRapidTriggerPressRelease = calibrationElement.SyncRapidTriggerPressRelease,
            RapidTriggerPress = calibrationElement.RapidTriggerPress,
            RapidTriggerRelease = calibrationElement.RapidTriggerRelease,
        };

        calibrationElement.ActuationPoint = UiSetup.ActuationPoint;
        calibrationElement.IsRapidTriggerEnabled = UiSetup.IsRapidTriggerEnabled;
        calibrationElement.SyncRapidTriggerPressRelease = UiSetup.SyncRapidTriggerPressRelease;
        calibrationElement.RapidTriggerPress = UiSetup.RapidTriggerPress;
        calibrationElement.RapidTriggerRelease = UiSetup.RapidTriggerRelease;

        SelectedKeys.Add(calibrationElement, key);
    }

    /// <summary>
    /// Does nothing for an element without a snapshot. Otherwise it writes the snapshot back,
    /// removes the entry and clears the pending flag.
    /// </summary>
    private void ResetKeyToOriginal(CalibrationElement calibrationElement)
    {
        if (SelectedKeys.TryGetValue(calibrationElement, out CalibrationStorageKey? originalData))
        {
            calibrationElement.ActuationPoint = originalData.ActuationPoint;
            calibrationElement.IsRapidTriggerEnabled = originalData.IsRapidTriggerEnabled;
            calibrationElement.SyncRapidTriggerPressRelease = originalData.SyncRapidTriggerPressRelease;
            calibrationElement.RapidTriggerPress = originalData.RapidTriggerPress;
            calibrationElement.RapidTriggerRelease = originalData.RapidTriggerRelease;

            SelectedKeys.Remove(calibrationElement);
            _valueChanged = false;
        }
    }

    /// <summary>
    /// Reset writes fixed values (actuation 1, rapid trigger off, press and release 1) to the
    /// selected layouts and commits them as inactive. All and the key-group actions send each
    /// layout whose selection differs from selected through OnKeyPressed, so snapshots and commits
    /// happen just as for a click.
    /// </summary>
    private void QuickSelectActionClicked(QuickSelectAction action, bool selected)
    {
        switch (action)
        {
            case QuickSelectAction.Reset:
                // resetItems is a deferred query, so Count and the loop each run the filter over
                // KeyLayouts again.
                var resetItems = PreviewConfig.KeyLayouts.Where(x => x.IsSelected);
                if (resetItems.Count() > 0)
                {
                    foreach (var item in resetItems)
                    {
                        if (item.IsSelected)
                        {
                            item.ActuationPoint = 1;
                            item.IsRapidTriggerEnabled = false;
                            item.SyncRapidTriggerPressRelease = false;
                            item.RapidTriggerPress = 1;
                            item.RapidTriggerRelease = 1;
                        }
                    }
                    // Keys held in SelectedKeys are marked inactive here. The sent preset holds
                    // only active layouts, so it leaves these keys out.
                    SetActiveSelectedKeys(false);
                }
                break;
            case QuickSelectAction.All:
                foreach (var item in PreviewConfig.KeyLayouts)
                {
                    // Skipping layouts already in the requested state stops Select's toggle from
                    // flipping them the wrong way.
                    if (item.IsSelected != selected)
                        OnKeyPressed(KeyPressAction.Select, item);
                }
                break;
            default:
                var keyCodes = action.GetQuickSelectKeyCodes();
                if (keyCodes.Count > 0)
                {
                    // The set gives quick lookups of each layout's UnifiedKey target. Layouts with
                    // any other context type are never matched.
                    var keyCodeSet = new HashSet<object>(keyCodes);
                    foreach (var item in PreviewConfig.KeyLayouts)
                    {
                        if (item.IsSelected != selected &&
                            item.Context is UnifiedKey { Target: var t } && keyCodeSet.Contains(t))
                        {
                            OnKeyPressed(KeyPressAction.Select, item);
                        }
                    }
                }
                break;
        }
    }

    // Cache for SOCD Binding: Stores the selection and active state of elements before SOCD binding is applied.
    private HashSet<object> _socdPreBindingSelectedKeys = [];
    private HashSet<object> _socdPreBindingActiveKeys = [];
    /// <summary>
    /// Hides selection and activity while SOCD bindings are shown. It caches the Context of each
    /// selected or active layout and clears both flags. Layouts whose key code is bound are
    /// labelled with the behaviour's display name, other layouts lose their label, and detail is
    /// turned off on all layouts. Any earlier cache is discarded first.
    /// </summary>
    internal void ApplySocdBindingsToKeyLayouts(Dictionary<KeyboardKeyCode, SOCDBehaviour> socdBindingKeys)
    {
        _socdPreBindingSelectedKeys.Clear();
        _socdPreBindingActiveKeys.Clear();

        foreach (var layout in PreviewConfig.KeyLayouts)
        {
            if (layout.IsSelected)
            {
                _socdPreBindingSelectedKeys.Add(layout.Context);
                layout.IsSelected = false;
            }
            if (layout.IsActive)
            {
                _socdPreBindingActiveKeys.Add(layout.Context);
                layout.IsActive = false;
            }

            // Set the binding state and text based on the SOCD binding keys and behaviours
            if (CommonUtils.TryParseKeyboardKeyCode(layout.Context, out var keyCode) &&
                socdBindingKeys.ContainsKey(keyCode))
            {
                layout.IsBinding = true;
                layout.BindingText = socdBindingKeys[keyCode].GetDisplayName();
            }
            else
            {
                layout.IsBinding = false;
                layout.BindingText = null;
            }
            layout.EnableDetail = false;
        }

    }

    /// <summary>
    /// Reverses ApplySocdBindingsToKeyLayouts: it removes binding labels, turns detail back on and
    /// empties both caches.
    /// </summary>
    internal void RestoreSocdBindingsFromKeyLayouts()
    {
        // Restore the selection and active state of elements based on the values cached before SOCD binding
        foreach (var layout in PreviewConfig.KeyLayouts)
        {
            if (layout.Context is not null)
            {
                // An empty cache leaves the current flag as it is rather than clearing it, and
                // layouts with a null Context are never changed here.
                if (_socdPreBindingSelectedKeys.Count > 0)
                {
                    layout.IsSelected = _socdPreBindingSelectedKeys.Contains(layout.Context);
                }

                if (_socdPreBindingActiveKeys.Count > 0)
                {
                    layout.IsActive = _socdPreBindingActiveKeys.Contains(layout.Context);
                }
            }

            layout.IsBinding = false;
            layout.BindingText = null;
            layout.EnableDetail = true;
        }
        _socdPreBindingSelectedKeys.Clear();
        _socdPreBindingActiveKeys.Clear();
    }

    /// <summary>
    /// Rebuilds preset.StorageKeys from scratch, with one entry per active layout whose Context is
    /// a UnifiedKey. Each entry is keyed by its Target and by that target type's assembly-qualified
    /// name, and a null ActuationPoint is saved as 1.
    /// </summary>
    internal void SaveElementsToPreset(CalibrationStoragePreset preset, ObservableCollection<CalibrationElement> keyLayouts, ObservableCollection<SOCDBindingItem>? socdItems = null)
    {
        preset.StorageKeys.Clear();

        // Save calibration element settings
        foreach (var element in keyLayouts.Where(x => x.IsActive))
        {
            if (element.Context is UnifiedKey unifiedKey &&
                element.IsActive)
            {
                var key = new CalibrationStorageKey(unifiedKey.Target, unifiedKey.Target.GetType().AssemblyQualifiedName)
                {
                    ActuationPoint = element.ActuationPoint ?? 1,
                    IsRapidTriggerEnabled = element.IsRapidTriggerEnabled,
                    SyncRapidTriggerPressRelease = element.SyncRapidTriggerPressRelease,
                    RapidTriggerPress = element.RapidTriggerPress,
                    RapidTriggerRelease = element.RapidTriggerRelease,
                };
                preset.StorageKeys.Add(key);
            }
        }

        // Save SOCD bindings if provided
        if (socdItems is not null)
        {
            // Only pairs with both keys set are kept. When socdItems is null, the preset's
            // existing SocdItems stays as it was.
            preset.SocdItems = socdItems.Where(x => x.Key1.HasValue && x.Key2.HasValue).ToList();
        }
    }
}
