/*
 * Shows a device's key layout image and lets the user remap keys on the base layer, keeping an
 * undo history and writing the result to the device on save. Setting BaseId creates the hardware
 * manager and starts reading current assignments; activation waits for that read, applies it to
 * the layout, hooks key presses and publishes a history/save view model in the shell header. Key
 * selection, assignment messages and reset messages change KeyAssignment state and the KeyElement
 * visuals, then commit a KeyState snapshot to history. Undo replays snapshots onto the layout, and
 * save sends only remapped keys to hardware. Deactivation unhooks everything and starts a fresh
 * read for the next activation.
 */
using Avalonia.Media.Imaging;

using CommunicationHub;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;

using BELDATIX.Common.Device;
using BELDATIX.Configurations;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using BELDATIX.Messages;
using BELDATIX.Messages.Keys;
using BELDATIX.Models;
using BELDATIX.Models.Buttons;
using BELDATIX.Models.Keys;
using BELDATIX.Models.Storages.Keys;
using BELDATIX.ViewModels.Apps;

using System.Collections.ObjectModel;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Buttons
{
    public partial class GamePadPreviewViewModel : PreviewViewModelBase
    {
        [ObservableProperty]
        private UInt64 _baseId;

        [ObservableProperty]
        private KeysPreviewConfig _config;

        /// <summary>
        /// Every edit, snapshot and save in this class works on this one layer; other layers are
        /// only read during Load.
        /// </summary>
        private readonly SwitchLayer _layer = SwitchLayer.Base;
        /// <summary>
        /// The key the next KeyAssignmentMessage applies to; set by Select and cleared by Reset,
        /// Unselect and reset-all.
        /// </summary>
        private KeyElement _previewKey;
        private KeyAssignedHardwareManager _hardwareManager;

        OnboardProfileSaveViewModel _onboardProfileViewModel;

        /// <summary>
        /// Pending hardware read; InitializeAndLoadAsync awaits it so the layout is never loaded
        /// from stale states.
        /// </summary>
        Task? _preloadTask;

        protected override void OnActivated()
        {
            base.OnActivated();

            // Not awaited, so the handlers below are registered before loading finishes; an edit
            // arriving earlier finds no history view model and CommitToHistory skips recording it.
            this.InitializeAndLoadAsync();

            WeakReferenceMessenger.Default.Register<KeyAssignmentMessage, UInt64>(this, this.BaseId, (recipient, keyAssignmentMessage) =>
            {
                var assignedKey = keyAssignmentMessage.Assigned;

                if (_previewKey != null)
                {
                    var assignmentInfo = _previewKey.Context as KeyAssignment;
                    if (assignmentInfo != null)
                    {
                        // The new key is stored only on the base layer; GetDisplayName and
                        // GetIconPath then read that entry, so the label shows the assigned key
                        // instead of the original.
                        assignmentInfo.SetAssignedKey(_layer, assignedKey);

                        _previewKey.DisplayName = GetDisplayName(assignmentInfo, _layer);
                        _previewKey.IconPath = GetIconPath(assignmentInfo, _layer);
                        _previewKey.IsSelected = false;
                        _previewKey.IsActive = true;

                        this.CommitToHistory(Config);
                    }
                }
            });

            WeakReferenceMessenger.Default.Register<ResetFunctionAssignmentMessage, UInt64>(this, this.BaseId, (recipient, keyAssignmentMessage) =>
            {
                if (Config == null)
                    return;

                // Only keys with a non-null base-layer entry are reset, and history receives a
                // single snapshot after the loop rather than one per key.
                foreach(var keyElement in Config.KeyLayouts)
                {
                    if(keyElement.Context is KeyAssignment assignmentInfo 
                        && assignmentInfo.KeyStatus.TryGetValue(_layer, out KeyAssignmentState state) 
                        && state != null)
                    {
                        this.ResetToOrigin(keyElement, _layer);
                        _previewKey = null;
                    }
                }

                this.CommitToHistory(Config);
            });
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();

            // Key-press handler and header view model are only removed when Config exists; the
            // header is cleared only when a hardware manager exists, because only then was one
            // published.
            if (Config != null)
            {
                Config.KeyPressed -= PreviewConfig_KeyPressed;

                if (_hardwareManager != null)
                {
                    _onboardProfileViewModel?.Clear();
                    _onboardProfileViewModel = null;

                    WeakReferenceMessenger.Default.Send(new NavigateShellHeaderMessage { ViewModel = null });
                }
            }

            WeakReferenceMessenger.Default.Unregister<KeyAssignmentMessage, UInt64>(this, this.BaseId);
            WeakReferenceMessenger.Default.Unregister<ResetFunctionAssignmentMessage, UInt64>(this, this.BaseId);

            // Starts a new hardware read now so the next activation waits for current device state
            // instead of reusing assignments from this session.
            _preloadTask = _hardwareManager?.GetAssignedKeyFromHardwareAsync();
        }

        private async Task InitializeAndLoadAsync()
        {
            // With BaseId still 0 (its default), OnBaseIdChanged never ran, so there is no manager
            // and nothing loads.
            if (_hardwareManager == null || Config == null)
                return;

            // Must Wait For Preload
            if (_preloadTask != null)
            {
                await _preloadTask;
                _preloadTask = null;
            }

            this.Load(Config, _hardwareManager);

            Config.KeyPressed += PreviewConfig_KeyPressed;

            var keyStates = this.SnapshotKeyStates(Config.KeyLayouts);
            // The initial snapshot seeds the history so undo can return to the state read from
            // hardware.
            _onboardProfileViewModel = OnboardProfileSaveViewModel.Create(keyStates);
            _onboardProfileViewModel.OnHistoryRestored += (current) =>
            {
                // History stores plain objects; anything that is not a KeyState list is ignored.
                if (current is not List<KeyState> keyStates) return;

                this.ApplyKeyStateSnapshot(Config.KeyLayouts, keyStates);
            };

            _onboardProfileViewModel.OnSaveRequested += () =>
            {
                this.SetAssignedKeyToHardware(Config.KeyLayouts);
            };

            WeakReferenceMessenger.Default.Send(new NavigateShellHeaderMessage
            {
                ViewModel = _onboardProfileViewModel,
                Alignment = Avalonia.Layout.HorizontalAlignment.Stretch
            });
        }

        void Load(KeysPreviewConfig value,
            KeyAssignedHardwareManager hardwareManager)
        {
            // Each key is matched to a hardware state by comparing its original key's Target with
            // SourceKeyCode. A match marks the key active even when its AssignedKeyCode is null,
            // and uses the state's own layer for the label. Keys with no match get their base
            // assignment cleared and are shown inactive with the original key.
            foreach (var previewKey in value?.KeyLayouts ?? Enumerable.Empty<KeyElement>())
            {
                if (previewKey.Context is KeyAssignment assignmentInfo)
                {
                    var sourceKey = assignmentInfo.OriginalKey.Target;

                    // Find matching hardware state
                    var matchingState = hardwareManager.CurrentStates
                        .FirstOrDefault(s => s.SourceKeyCode.Equals(sourceKey));

                    if (matchingState != null)
                    {
                        if (matchingState.AssignedKeyCode != null)
                        {
                            var unifiedKey = new UnifiedKey(matchingState.AssignedKeyCode);
                            assignmentInfo.SetAssignedKey(matchingState.Layer, unifiedKey);
                        }

                        previewKey.DisplayName = GetDisplayName(assignmentInfo, matchingState.Layer);
                        previewKey.IconPath = GetIconPath(assignmentInfo, matchingState.Layer);
                        previewKey.IsSelected = false;
                        previewKey.IsActive = true;
                    }
                    else
                    {
                        assignmentInfo.SetAssignedKey(_layer, null);
                        previewKey.DisplayName = GetDisplayName(assignmentInfo, _layer);
                        previewKey.IconPath = GetIconPath(assignmentInfo, _layer);
                        previewKey.IsSelected = false;
                        previewKey.IsActive = false;
                    }
                }
            }
        }

        private List<KeyState> SnapshotKeyStates(ObservableCollection<KeyElement> keyLayouts)
        {
            var keyStates = new List<KeyState>();
            foreach (var keyElement in keyLayouts)
            {
                if (keyElement.Context is KeyAssignment assignmentInfo
                    && assignmentInfo.KeyStatus.TryGetValue(_layer, out KeyAssignmentState keyState)
                    && keyState != null)
                {
                    // A null assigned key is recorded as null so restoring the snapshot clears the
                    // mapping rather than keeping the current one.
                    object assignedKeyCode = keyState.AssignedKey != null ? keyState.AssignedKey.Target : null;
                    // → Create KeyState for this key
                    var state = new KeyState(
                        assignmentInfo.OriginalKey.Target,
                        assignedKeyCode,
                        keyElement.IsActive);
                    keyStates.Add(state);
                }
            }

            return keyStates;
        }

        private void ApplyKeyStateSnapshot(
            ObservableCollection<KeyElement> keyLayouts,
            List<KeyState> keyStates)
        {
            // Keys with no entry in the snapshot are left untouched; if several states share a
            // source key, the first one wins.
            foreach (var keyElement in keyLayouts)
            {
                if (keyElement.Context is KeyAssignment assignmentInfo
                    && assignmentInfo.KeyStatus.TryGetValue(_layer, out KeyAssignmentState keyState)
                    && keyState != null)
                {
                    var sourceKey = assignmentInfo.OriginalKey.Target;

                    // 1️⃣ 해당 키의 KeyState 찾기
                    var matchingState = keyStates.FirstOrDefault(s => s.SourceKeyCode.Equals(sourceKey));

                    if (matchingState != null)
                    {
                        var unifiedKey = matchingState.AssignedKeyCode != null
                            ? new UnifiedKey(matchingState.AssignedKeyCode)
                            : null;
                        assignmentInfo.SetAssignedKey(_layer, unifiedKey);
                        keyElement.DisplayName = GetDisplayName(assignmentInfo, _layer);
                        keyElement.IconPath = GetIconPath(assignmentInfo, _layer);
                        // IsActive comes from the snapshot rather than from whether a key is
                        // assigned, so undo restores the exact highlight state.
                        keyElement.IsActive = matchingState.IsActive;
                        keyElement.IsSelected = false;
                    }
                }
            }
        }

        private void PreviewConfig_KeyPressed(KeyPressAction pressAction, KeyElement currentKey)
        {
            // Deselects the previously chosen key before handling the new press, so at most one
            // key looks selected.
            this.RevertPreviousKey(_previewKey, currentKey);

            switch (pressAction)
            {
                case KeyPressAction.Select:
                    if (currentKey != null)
                    {
                        // Pressing the selected key again toggles it off, but _previewKey still
                        // points at it.
                        currentKey.IsSelected = !currentKey.IsSelected;
                        _previewKey = currentKey;
                    }
                    break;
                case KeyPressAction.Reset:
                    // Reset clears only this key and records history; Select and Unselect change
                    // nothing that is saved, so they record none.
                    this.ResetToOrigin(currentKey, SwitchLayer.Base);
                    _previewKey = null;

                    this.CommitToHistory(Config);
                    break;
                case KeyPressAction.Unselect:
                    // Only forgets the target; the key's IsSelected flag is left for the view to
                    // manage.
                    _previewKey = null;
                    break;
            }
        }

        private void RevertPreviousKey(KeyElement previousKey, KeyElement currentKey)
        {
            if (previousKey != null && previousKey != currentKey)
            {
                if (previousKey.IsSelected)
                {
                    previousKey.IsSelected = false;
                }
            }
        }

        private static String GetDisplayName(KeyAssignment assignmentInfo,
            SwitchLayer layer)
        {
            // Falls back to the original key when the layer has no entry or nothing is assigned,
            // so a reset key shows its factory label.
            var nextAssignedKey = assignmentInfo.KeyStatus.TryGetValue(layer, out var keyState) && keyState.AssignedKey != null
                ? keyState.AssignedKey
                : assignmentInfo.OriginalKey;

            return nextAssignedKey.GetNormalName();
        }

        private static String GetIconPath(KeyAssignment assignmentInfo, 
            SwitchLayer layer)
        {
            var nextAssignedKey = assignmentInfo.KeyStatus.TryGetValue(layer, out var keyState) && keyState.AssignedKey != null
                ? keyState.AssignedKey
                : assignmentInfo.OriginalKey;

            return nextAssignedKey.GetIconPath();
        }

        private void ResetToOrigin(KeyElement keyElement,
            SwitchLayer layer)
        {
            if (keyElement != null)
            {
                var assignmentInfo = keyElement.Context as KeyAssignment;

                if (assignmentInfo != null)
                {
                    // Clearing the assignment makes GetDisplayName and GetIconPath fall back to
                    // the original key.
                    assignmentInfo.SetAssignedKey(layer, null);

                    keyElement.DisplayName = GetDisplayName(assignmentInfo, layer);
                    keyElement.IconPath = GetIconPath(assignmentInfo, layer);
                    keyElement.IsActive = false;
                    keyElement.IsSelected = false;
                }
            }
        }

        private void CommitToHistory(KeysPreviewConfig previewConfig)
        {
            if (previewConfig == null)
                return;

            var list = this.SnapshotKeyStates(previewConfig.KeyLayouts);

            // Execute pushes the snapshot into the history view model, which later hands it back
            // through OnHistoryRestored.
            _onboardProfileViewModel?.Execute(list);
        }

        private void SetAssignedKeyToHardware(ObservableCollection<KeyElement> keyLayouts)
        {
            var keys = new ObservableCollection<FunctionAssignmentStorage>();

            foreach (var keyElement in keyLayouts)
            {
                if (keyElement.Context is KeyAssignment assignmentInfo
                    && assignmentInfo.KeyStatus.TryGetValue(_layer, out KeyAssignmentState keyState)
                    && keyState != null)
                {
                    var storage = new FunctionAssignmentStorage();
                    // Keys with no assigned key are left out of the list. Example: with three keys
                    // and one remapped, one entry is sent and the reset flag is false.
                    if (keyState.AssignedKey != null)
                    {
                        storage.Init(false, _layer, assignmentInfo.OriginalKey, keyState.AssignedKey);
                        keys.Add(storage);
                    }
                }
            }

            // A save with no remapped key is a reset: the device is told to clear the layer.
            _hardwareManager?.SetAssignedKeyToHardware(_layer, keys, keys.Count == 0);
        }

        public override void UpdatePreviewImage(SKUColor skuColor, DeviceInformation deviceInfo)
        {
            // Only the image changes for the new color; layout and assignments stay as they are.
            var bitmap =
                deviceInfo.DeviceModel.GetDeviceKeyConfiguration().GetKeyLayoutImage(deviceInfo.CountryCode, skuColor);

            if (Config is null)
                return;

            Config.Image = bitmap;
        }

        public static GamePadPreviewViewModel Create(DeviceInformation deviceInfo)
        {
            var configuration =
                deviceInfo.DeviceModel.GetDeviceKeyConfiguration();

            var bitmap =
                configuration.GetKeyLayoutImage(deviceInfo.CountryCode,
                                                deviceInfo.SKUColor);
            var layouts =
                configuration.GetKeyLayout(deviceInfo.CountryCode);

            var previewConfig = new KeysPreviewConfig
            {
                Image = bitmap,
                KeyLayouts = layouts
            };

            // BaseId is set before Config, which triggers OnBaseIdChanged and starts the hardware
            // read before the view is activated.
            var viewModel = new GamePadPreviewViewModel
            {
                BaseId = deviceInfo.BaseId,
                Config = previewConfig,
            };
            return viewModel;
        }

        partial void OnBaseIdChanged(UInt64 value)
        {
            // Each BaseId change replaces the manager and its pending read; the manager is only
            // asked about the base layer.
            _hardwareManager = new KeyAssignedHardwareManager(this.BaseId, [SwitchLayer.Base]);
            _preloadTask = _hardwareManager.GetAssignedKeyFromHardwareAsync();
        }
    }
}
