/*
 * Runs the gamepad calibration tab for one device. It keeps the device's list of stored presets
 * and the selected one, previews each selection's thumbstick, vibration and trigger deadzone
 * values, and writes presets to storage and to the hardware. Editing happens in an overlay opened
 * through messages keyed by BaseId, and the overlay answers with a GamepadPresetApplyMessage that
 * this view model adds, replaces or discards. Activation keeps the stored selection only if it
 * matches what the hardware holds, then builds the header view model that records undo history and
 * triggers saving. A hardware read is started whenever HardwareManager is assigned or the tab is
 * deactivated, and the next activation waits for it.
 */
using System.Collections.Frozen;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Extensions;
using BELDATIX.Messages;
using BELDATIX.Messages.Calibration;
using BELDATIX.Models.Calibration;
using BELDATIX.Models.Storages.Calibration;
using BELDATIX.ViewModels.Apps;
using System.Collections.Immutable;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Calibration.Gamepad
{
    public partial class CalibrationControlViewModel : ObservableRecipient, IDeviceTabViewModel
    {
        /// <summary>
        /// Used as the messenger token for every message sent or registered here except the shell
        /// header messages, so overlays, previews and apply messages reach only this device's
        /// recipients.
        /// </summary>
        [ObservableProperty]
        private ulong _baseId;
        /// <summary>
        /// Working list shown in the UI; Save copies it into StorageData.StoragePresets, and
        /// _presetsSnapshot holds an immutable copy of it for history states.
        /// </summary>
        [ObservableProperty] private ObservableCollection<GamepadInputStoragePreset> _presets = new();
        /// <summary>
        /// Selected preset, or null when no stored selection matches the hardware; each non-null
        /// assignment sends a preview through OnCurrentPresetChanged.
        /// </summary>
        [ObservableProperty]
        private GamepadInputStoragePreset _currentPreset;
        /// <summary>
        /// Persistent calibration data whose StoragePresets and SelectedIndex are rewritten by
        /// Save.
        /// </summary>
        [ObservableProperty]
        private CalibrationStorageData _storageData;
        /// <summary>
        /// Assigning a non-null manager starts a hardware read through OnHardwareManagerChanged.
        /// </summary>
        [ObservableProperty]
        private CalibrationHardwareManager _hardwareManager;

        /// <summary>
        /// Header view model that records history states and raises the save request; created at
        /// the end of InitializeAndLoadAsync and released on deactivation, so it is null before
        /// loading finishes and while the tab is inactive.
        /// </summary>
        private OnboardProfileSaveViewModel? _onboardProfileViewModel;

        // 防止歷史還原與 UI 互動互相觸發
        private bool _applyingHistory = false;

        // 目前的列表快照（用來作為歷史座標）
        private ImmutableArray<GamepadInputStoragePreset> _presetsSnapshot = ImmutableArray<GamepadInputStoragePreset>.Empty;

        // 用於 Reset 的硬體預讀 Task
        private Task? _preloadTask;

        /// <summary>
        /// Equal minimum and maximum sizes fix the tab at 816 by 296.
        /// </summary>
        public Size MinSize => new(816, 296);
        public Size MaxSize => new(816, 296);

        public CalibrationControlViewModel() {
            // Design-time sample data only, three named presets with the first selected; at
            // runtime this constructor leaves every property at its default and Create fills them.
            if (Design.IsDesignMode) {
                BaseId = 7799076;
                var firstPreset = new GamepadInputStoragePreset { Name = "Player One" };
                Presets = new ObservableCollection<GamepadInputStoragePreset> { firstPreset, new() { Name = "Player Two" }, new() { Name = "Player Three" }, };
                CurrentPreset = firstPreset;
            }
        }

        #region Relay Commands

        /// <summary>
        /// The blank preset is not added to Presets here; it appears in the list only when the
        /// overlay sends it back in a GamepadPresetApplyMessage and its Id matches no listed
        /// preset.
        /// </summary>
        [RelayCommand]
        public void NewPreset() {
            var newPreset = new GamepadInputStoragePreset();
            WeakReferenceMessenger.Default.Send(new NavigateDeviceContentOverlayMessage() {
                                                                                              OverlayViewModel = CalibrationEditViewModel.Create(BaseId,
                                                                                                                                                 newPreset,
                                                                                                                                                 HardwareManager),
                                                                                              IsShowTab = false
                                                                                          },
                                                BaseId);
        }

        /// <summary>
        /// Edits go to a deep clone, so the listed preset stays unchanged until the apply handler
        /// replaces it by Id; a null argument opens nothing.
        /// </summary>
        [RelayCommand]
        public void EditPreset(GamepadInputStoragePreset preset) {
            if (preset != null) {
                var clonedPreset = preset.DeepClone();

                WeakReferenceMessenger.Default.Send(new NavigateDeviceContentOverlayMessage() {
                                                                                                  OverlayViewModel = CalibrationEditViewModel.Create(BaseId,
                                                                                                                                                     clonedPreset,
                                                                                                                                                     HardwareManager),
                                                                                                  IsShowTab = false
                                                                                              },
                                                    BaseId);
            }
        }

        /// <summary>
        /// Removal and the selection change run with _applyingHistory set, so
        /// OnCurrentPresetChanged records nothing and the single Execute call records the whole
        /// change as one history state. For presets [A, B, C] with C selected, deleting A leaves C
        /// at index 1 and Save stores SelectedIndex 1. A preset not in the list changes nothing and
        /// saves nothing.
        /// </summary>
        [RelayCommand]
        public void DeletePreset(GamepadInputStoragePreset preset) {
            _applyingHistory = true;
            try {
                var wasCurrentPreset = CurrentPreset == preset;
                var index = Presets.IndexOf(preset);

                if (index >= 0) {
                    Presets.RemoveAt(index);

                    // Deleting the selected preset falls back to the first remaining one, or to
                    // null when the list is now empty.
                    if (wasCurrentPreset) CurrentPreset = Presets.Count > 0 ? Presets.First() : null;

                    // 更新快照供 ViewModel 追蹤
                    _presetsSnapshot = Presets.ToArray().ToImmutableArray();

                    // 如果 OnboardProfileViewModel 已初始化，更新其狀態
                    if (_onboardProfileViewModel != null) _onboardProfileViewModel.Execute(new GamepadCalibrationState(_presetsSnapshot, CurrentPreset) { });

                    // Runs before Save so that an emptied list turns saving off and a null
                    // selection previews the hardware values; Save then stores -1 for an empty
                    // list, or the selected preset's new index.
                    ResetToHardwareStateIfNoPreset();
                    Save(StorageData, CurrentPreset);
                }
            } finally {
                _applyingHistory = false;
            }
        }

        /// <summary>
        /// 如果當前沒有選中 Preset，則還原至硬體狀態
        /// </summary>
        private void ResetToHardwareStateIfNoPreset() {
            // 只有當 OnboardProfileViewModel 已初始化時才執行

            if (_onboardProfileViewModel != null && _presetsSnapshot.Length == 0) _onboardProfileViewModel.CanSave = false;

            // With no selection the preview falls back to the thumbstick, vibration and trigger
            // deadzone values held in HardwareManager.CurrentState.
            if (CurrentPreset == null && HardwareManager != null) {
                var previewMessage = new GamepadPreviewApplyMessage(HardwareManager.CurrentState.Thumbstick,
                                                                    HardwareManager.CurrentState.VibrationMotors,
                                                                    HardwareManager.CurrentState.TriggerDeadzones);
                WeakReferenceMessenger.Default.Send(previewMessage, BaseId);
            }
        }

        #endregion

        /// <summary>
        /// 獲取當前在 UI 上被選中的 Preset
        /// </summary>
        private GamepadInputStoragePreset GetCurrentStoragePreset(ObservableCollection<GamepadInputStoragePreset> presets, CalibrationStorageData storageData) {
            // Ignores its presets argument and reads the Presets property; an index outside the
            // list, such as -1, or 3 with three presets, gives null.
            if (storageData.SelectedIndex < 0 || Presets.Count <= storageData.SelectedIndex) return null;
            return Presets[storageData.SelectedIndex];
        }

        protected override void OnActivated() {
            base.OnActivated();

            // Loading is not awaited, so it may still be running when the handler below is
            // registered, and the handler can then see a null _onboardProfileViewModel.
            _ = InitializeAndLoadAsync(HardwareManager);

            // 1. 處理來自 CalibrationEditViewModel 的應用訊息
            WeakReferenceMessenger.Default.Register<GamepadPresetApplyMessage, ulong>(this,
                                                                                      BaseId,
                                                                                      (
                                                                                          recipient,
                                                                                          message
                                                                                      ) => {
                                                                                          // A non-null preset means the overlay saved a new or
                                                                                          // edited preset; null means the overlay closed
                                                                                          // without one.
                                                                                          if (message.Preset != null) {
                                                                                              // Edit 或 New 存檔
                                                                                              var previewMessage = new GamepadPreviewApplyMessage(message.Preset.Thumbstick,
                                                                                                message.Preset.VibrationMotors,
                                                                                                message.Preset.TriggerDeadzones);
                                                                                              // The preview goes out before the list changes; the
                                                                                              // CurrentPreset assignment below sends the same
                                                                                              // values again whenever the selected reference
                                                                                              // changes.
                                                                                              WeakReferenceMessenger
                                                                                                  .Default.Send(previewMessage, BaseId);

                                                                                              try {
                                                                                                  _applyingHistory = true; // 禁止在此過程中觸發 ObservePropertyHistory

                                                                                                  // Matching by Id rather than by reference is what
                                                                                                  // recognises an edited clone as the preset it was
                                                                                                  // copied from.
                                                                                                  var existingPreset =
                                                                                                      Presets.FirstOrDefault(x => x
                                                                                                          .Id == message.Preset.Id);

                                                                                                  if (existingPreset != null) {
                                                                                                      // --- 編輯模式：更新現有項目 ---
                                                                                                      var index = Presets.IndexOf(existingPreset);
                                                                                                      // 使用索引賦值確保 ObservableCollection 觸發
                                                                                                      Presets[index] = message.Preset;
                                                                                                      // The edited preset takes the old one's position, so
                                                                                                      // list order and the stored index stay the same.
                                                                                                      CurrentPreset  = Presets[index];
                                                                                                  } else {
                                                                                                      // --- 新增模式：加入新項目 ---
                                                                                                      Presets.Add(message.Preset);
                                                                                                      // A new preset is appended and becomes the
                                                                                                      // selection.
                                                                                                      CurrentPreset = Presets.Last();
                                                                                                  }

                                                                                                  // 更新歷史快照
                                                                                                  _presetsSnapshot =
                                                                                                      Presets.ToArray().ToImmutableArray();

                                                                                                  // One history state covers the whole add or replace;
                                                                                                  // the Save call that follows leaves the stored
                                                                                                  // SelectedIndex as it was.
                                                                                                  _onboardProfileViewModel?.Execute(new GamepadCalibrationState(_presetsSnapshot, CurrentPreset));

                                                                                                  // 持久化至 JSON
                                                                                                  Save(StorageData, CurrentPreset, false);
                                                                                              } finally {
                                                                                                  _applyingHistory = false;
                                                                                              }
                                                                                          } else {
                                                                                              // Preset 為 null 表示使用者取消編輯或頁面關閉
                                                                                              // 如果當前沒有選中的 Preset，嘗試讀取硬體預設值來還原
                                                                                              if (CurrentPreset != null
                                                                                                  && message
                                                                                                      .SavingToHardware
                                                                                                  && HardwareManager != null) CurrentPreset = null;

                                                                                              var thumbstick = CurrentPreset?.Thumbstick
                                                                                                               ?? HardwareManager?.CurrentState
                                                                                                                   .Thumbstick;
                                                                                              var vibration = CurrentPreset?.VibrationMotors
                                                                                                              ?? HardwareManager?.CurrentState
                                                                                                                  .VibrationMotors;
                                                                                              var triggers = CurrentPreset?.TriggerDeadzones
                                                                                                             ?? HardwareManager?.CurrentState
                                                                                                                 .TriggerDeadzones;

                                                                                              // Each part comes from the selected preset or else
                                                                                              // from the hardware state; with neither available no
                                                                                              // preview is sent.
                                                                                              if (thumbstick != null
                                                                                                  && vibration != null
                                                                                                  && triggers != null) {
                                                                                                  var previewMessage = new GamepadPreviewApplyMessage(thumbstick,
                                                                                                      vibration,
                                                                                                      triggers);
                                                                                                  WeakReferenceMessenger.Default.Send(previewMessage, BaseId);
                                                                                              }
                                                                                          }

                                                                                          // 恢復 UI 狀態
                                                                                          WeakReferenceMessenger
                                                                                              .Default.Send(new
                                                                                                  NavigateDeviceContentOverlayMessage() {
                                                                                                                                            OverlayViewModel
                                                                                                                                                =
                                                                                                                                                null
                                                                                                                                        },
                                                                                                            BaseId);

                                                                                          // These closing steps run for both branches: the
                                                                                          // overlay is dismissed, all gamepad display elements
                                                                                          // are shown again, and the shell header gets
                                                                                          // _onboardProfileViewModel back, which is still null
                                                                                          // if loading has not finished.
                                                                                          WeakReferenceMessenger
                                                                                              .Default
                                                                                              .Send(new
                                                                                                      GamepadDisplayElementMessage(DisplayType
                                                                                                          .All),
                                                                                                    BaseId);

                                                                                          // 設定 Shell Header的ViewModel
                                                                                          WeakReferenceMessenger
                                                                                              .Default
                                                                                              .Send<NavigateShellHeaderMessage>(new NavigateShellHeaderMessage() {
                                                                                                  ViewModel = _onboardProfileViewModel,
                                                                                                  Alignment = HorizontalAlignment.Stretch
                                                                                              });
                                                                                      });
        }

        /// <summary>
        /// Calls GetPresetFromHardwareAsync with 1u before teardown, so the next
        /// InitializeAndLoadAsync waits for this read before comparing; replacing _preloadTask also
        /// makes a load still waiting from an earlier activation stop after its await.
        /// </summary>
        protected override void OnDeactivated() {
            base.OnDeactivated();

            // 在離開頁面前，先啟動非同步預讀硬體狀態
            _preloadTask = HardwareManager?.GetPresetFromHardwareAsync(1u);

            // The header view model is cleared and released; the next activation creates a new one
            // from the list as it then stands.
            _onboardProfileViewModel?.Clear();
            _onboardProfileViewModel = null;

            WeakReferenceMessenger.Default.Send(new NavigateShellHeaderMessage() { ViewModel = null });

            // Unregistering keeps apply messages for this BaseId from reaching an inactive tab;
            // OnActivated registers the handler again.
            WeakReferenceMessenger.Default.Unregister<GamepadPresetApplyMessage, ulong>(this, BaseId);
        }

        /// <summary>
        /// 持久化至 AppStorage
        /// saveSelectedIndex 是否要更新 SelectedIndex
        /// 刪除 selectedIndex == 0 || selectedIndex == -1，新增／編輯來保存不更新
        /// </summary>
        private void Save(CalibrationStorageData storageData, GamepadInputStoragePreset newPreset, bool saveSelectedIndex = true) {
            // A null storageData skips everything, including the call to StorageCenter.
            if (storageData != null) {
                // 初始化 StorageData
                storageData.StoragePresets.Clear();

                // The stored list is rebuilt from Presets each time, so deletions and replacements
                // carry over instead of being merged.
                foreach (var preset in Presets) storageData.StoragePresets.Add(preset);

                // SelectedIndex becomes the position of newPreset, or 0 if it is not in the list;
                // with a null newPreset it becomes -1 only for an empty list and otherwise stays
                // unchanged. Saving with the third preset selected stores 2.
                if (saveSelectedIndex)
                    if (newPreset != null) {
                        var newIndex = Presets.IndexOf(newPreset);
                        storageData.SelectedIndex = newIndex == -1 ? 0 : newIndex;
                    } else if (newPreset == null && storageData.StoragePresets.Count == 0) storageData.SelectedIndex = -1;

                StorageCenter.Instance.SaveAppStorage();
            }
        }

        /// <summary>
        /// 初始化與核心同步
        /// </summary>
        private async Task InitializeAndLoadAsync(CalibrationHardwareManager hardwareManager) {
            // Without hardware or storage there is nothing to compare, so the selection is cleared
            // and no header view model is created.
            if (hardwareManager == null || StorageData == null) {
                CurrentPreset = null;
                return;
            }

            // 等待預讀任務完成
            if (_preloadTask != null) {
                // The task is copied so that, after the await, the code can tell whether
                // OnDeactivated or OnHardwareManagerChanged started a newer read meanwhile; in
                // that case, or if the tab is no longer active, this load stops and leaves the
                // newer task for the next activation.
                var preloadTask = _preloadTask;
                await preloadTask;
                if (_preloadTask != preloadTask || !IsActive) return;
                _preloadTask = null; // 任務已消耗，清除狀態
            }

            // The stored SelectedIndex picks the candidate, but it stays selected only if
            // IsMatchingHardwareState finds the same thumbstick, vibration and trigger deadzone
            // values on the hardware; a null candidate ends as a null selection either way.
            var currentPreset = GetCurrentStoragePreset(Presets, StorageData);


            // 使用精確比對檢查硬體值與選中的 Preset 是否一致
            var isActualPreset = hardwareManager.IsMatchingHardwareState(currentPreset?.Thumbstick,
                currentPreset?.VibrationMotors,
                currentPreset?.TriggerDeadzones);

            // 恢復 CurrentPreset
            CurrentPreset = isActualPreset ? currentPreset : null;

            // The header view model does not exist yet at this point, so this call can only send
            // the hardware preview, not change CanSave.
            ResetToHardwareStateIfNoPreset();

            // The snapshot taken here becomes the first history state of the new header view
            // model.
            _presetsSnapshot = Presets.ToArray().ToImmutableArray();
            _onboardProfileViewModel = OnboardProfileSaveViewModel.Create(new GamepadCalibrationState(_presetsSnapshot, CurrentPreset) { });

            // Undo and redo hand back a stored GamepadCalibrationState; the list and selection are
            // rebuilt from it with _applyingHistory set, so the restore is not recorded as a new
            // state.
            _onboardProfileViewModel.OnHistoryRestored += (current) => {
                _applyingHistory = true;
                try {
                    if (current is GamepadCalibrationState oldState) {
                        Presets.Clear();
                        foreach (var preset in oldState.Presets) Presets.Add(preset);
                        _presetsSnapshot = oldState.Presets;

                        // Restores the selection saved with that state, which may be null; null
                        // then falls back to the hardware preview.
                        CurrentPreset = oldState.CurrentPreset;
                        ResetToHardwareStateIfNoPreset();
                    }
                } finally {
                    _applyingHistory = false;
                }
            };
            // Saving writes the selected preset to the hardware with 1u, the same argument the
            // hardware reads use, then persists the list with SelectedIndex set to that preset's
            // position; with no selection only storage is written.
            _onboardProfileViewModel.OnSaveRequested += () => {
                                                            if (HardwareManager != null && CurrentPreset != null) HardwareManager.SetPresetToHardware(CurrentPreset, 1u);

                                                            Save(StorageData, CurrentPreset);
                                                        };

            // Like the other header messages, this is sent without the BaseId token.
            WeakReferenceMessenger.Default.Send<NavigateShellHeaderMessage>(new() {
                ViewModel = _onboardProfileViewModel,
                Alignment = HorizontalAlignment.Stretch
            });
        }

        /// <summary>
        /// 建立實例並初始化
        /// </summary>
        public static CalibrationControlViewModel Create(
            DeviceInformation deviceInfo,
            CalibrationStorageData calibrationStorageData,
            CalibrationHardwareManager hardwareManager
        ) {
            // Only stored entries that are GamepadInputStoragePreset enter the working list, and
            // the next Save rebuilds StoragePresets from this list alone.
            var presets = new ObservableCollection<GamepadInputStoragePreset>(calibrationStorageData.StoragePresets.OfType<GamepadInputStoragePreset>());

            // HardwareManager is assigned last in the initializer, and its change handler starts
            // the first hardware read, so that read is under way before the first activation.
            return new CalibrationControlViewModel
                   {
                       BaseId = deviceInfo.BaseId, Presets = presets, StorageData = calibrationStorageData, HardwareManager = hardwareManager
                   };
        }

        /// <summary>
        /// A null selection does nothing here; the hardware fallback preview is sent by the code
        /// that clears the selection. Outside history restores and list edits, each new selection
        /// is recorded as a history state against the current snapshot.
        /// </summary>
        partial void OnCurrentPresetChanged(GamepadInputStoragePreset value) {
            if (value != null) {
                // 現場還原或切換項目時，同步更新 OnboardProfileViewModel 的狀態
                if (!_applyingHistory) _onboardProfileViewModel?.Execute(new GamepadCalibrationState(_presetsSnapshot, value));

                var previewMessage = new GamepadPreviewApplyMessage(value.Thumbstick, value.VibrationMotors, value.TriggerDeadzones);
                WeakReferenceMessenger.Default.Send(previewMessage, BaseId);
            }
        }

        /// <summary>
        /// The task stored here is the one InitializeAndLoadAsync waits for before comparing the
        /// stored selection with the hardware.
        /// </summary>
        partial void OnHardwareManagerChanged(CalibrationHardwareManager value) {
            // 當硬體管理員被設置後，立即開始非同步預讀
            if (value != null) _preloadTask = HardwareManager?.GetPresetFromHardwareAsync(1u);
        }

        #region Undo / Redo Snapshot Structure

        /// <summary>
        /// 用於記錄 ObservableCollection 狀態以支援撤銷
        /// </summary>
        private record GamepadCalibrationState(
            ImmutableArray<GamepadInputStoragePreset> Presets,
            GamepadInputStoragePreset CurrentPreset
        ) {
            /// <summary>
            /// The record pairs an immutable copy of the list with the selection, so a history
            /// state is unaffected by later additions, removals or replacements in Presets; this
            /// method returns both parts in positional order, as in var (presets, current) = state.
            /// </summary>
            public void Deconstruct(
                out ImmutableArray<GamepadInputStoragePreset> Presets,
                out GamepadInputStoragePreset CurrentPreset
            ) {
                Presets       = this.Presets;
                CurrentPreset = this.CurrentPreset;
            }
        }

        #endregion
    }
}
