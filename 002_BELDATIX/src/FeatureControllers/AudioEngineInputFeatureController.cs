/*
 * Keeps one audio device's microphone processing settings in step across the UI, the audio engine
 * and the stored app data. When the user changes a toggle or the equalizer selection, the change
 * handler first asks the engine which device is its current input. If that is another device, the
 * change is reverted; otherwise the engine is updated and the value is saved. Engine state comes
 * back as messenger messages, which are applied through silent updaters so the handlers do not
 * send the values back. Activation and the device-changed message switch between a live state and
 * a cleared state, and presets are merged into storage by GUID.
 */
using Avalonia.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Assets.Languages;
using BELDATIX.Commons;
using BELDATIX.Configurations;
using BELDATIX.Controls.Composed.Audio;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.Messages.Audios;
using BELDATIX.Messages.AudioEngine;
using BELDATIX.Models.Audio;
using BELDATIX.Models.Storages.Audios;
using BELDATIX.ViewModels.Audios;
using Splat;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace BELDATIX.FeatureControllers;

public partial class AudioEngineInputFeatureController : ObservableRecipient
{
    /// <summary>
    /// Device id for this controller. It is the messenger token for overlay and edit-completed
    /// messages, and it is compared with the engine's current input device id before any change is
    /// sent.
    /// </summary>
    [ObservableProperty]
    private ulong _baseId;

    [ObservableProperty]
    private bool _isMicMonitoringEnabled;

    /// <summary>
    /// Master switch for the non-equalizer modules. It is derived from the bypass-states message
    /// and is never written to storage in this class.
    /// </summary>
    [ObservableProperty]
    private bool _isMicEffectEnabled;

    [ObservableProperty]
    private bool _isAINREnabled;

    [ObservableProperty]
    private bool _isHighPassEnabled;

    [ObservableProperty]
    private bool _isEqualizerEnabled;

    [ObservableProperty]
    private bool _isMultiBandCompressorEnabled;

    [ObservableProperty]
    private bool _isPresenceEnabled;

    [ObservableProperty]
    private bool _isDeesserEnabled;

    [ObservableProperty]
    private bool _isLimiterEnabled;

    /// <summary>
    /// Input presets of both the simple and parametric kinds. The list is filled from storage by
    /// FetchEqualizerListFromAudioStorage and written back by MergeEqualizerListToStorage.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<IEqualizerPreset> _equalizerList;

    /// <summary>
    /// Assigning this through its setter applies the preset to the engine and saves it, while
    /// UpdateSelectedEqualizerSilently changes it without doing either.
    /// </summary>
    [ObservableProperty]
    private IEqualizerPreset _selectedEqualizer;

    [ObservableProperty]
    private bool _isShowEqualizerPicker;

    /// <summary>
    /// Picker choice: only true creates a parametric preset, while null and false both create a
    /// simple one.
    /// </summary>
    [ObservableProperty]
    private bool? _isAdvancedEqualizerSelected;

    /// <summary>
    /// Meter value shown in the UI; -1 is the value assigned whenever this device is not the
    /// engine's input device.
    /// </summary>
    [ObservableProperty]
    private int _inputMeter = -1;

    /// <summary>
    /// Set only by the private constructor that Create uses; the public parameterless constructor
    /// leaves this field and _audioStorageData unassigned.
    /// </summary>
    private readonly IAudioConfiguration _audioConfiguration;
    private readonly AudioEngineManager _audioEngineManager;
    private readonly AudioStorageData _audioStorageData;
    /// <summary>
    /// One flag per bound property. A silent updater sets the flag, assigns the property and clears
    /// the flag again. The generated setter calls the matching change handler synchronously, and
    /// that handler checks the flag before its first await, so a silent assignment never reaches
    /// the engine or storage.
    /// </summary>
    private bool _ignoreIsEqualizerEnabledUpdate;
    private bool _ignoreIsMicMonitoringEnabledUpdate;
    private bool _ignoreIsMicEffectEnabledUpdate;
    private bool _ignoreIsAINREnabledUpdate;
    private bool _ignoreIsHighPassEnabledUpdate;
    private bool _ignoreIsMultiBandCompressorEnabledUpdate;
    private bool _ignoreIsPresenceEnabledUpdate;
    private bool _ignoreIsDeesserEnabledUpdate;
    private bool _ignoreIsLimiterEnabledUpdate;
    private bool _ignoreSelectedEqualizerUpdate;

    #region Commands

    [RelayCommand]
    public void ShowEqualizerPicker()
    {
        IsShowEqualizerPicker = true;
    }

    /// <summary>
    /// Creates a preset of the chosen kind, appends it to EqualizerList and opens its editor
    /// overlay. The preset is neither selected nor merged into storage here; in this class that is
    /// left to OnReceivedEqualizerEditCompletedMessage.
    /// </summary>
    [RelayCommand]
    public void EqualizerPickerSelected(object payload)
    {
        // The gain range passed to the editor is looked up by equalizer type in the configuration.
        // The message goes out on the BaseId channel, so only recipients registered with that
        // token receive it.
        if (IsAdvancedEqualizerSelected.HasValue && IsAdvancedEqualizerSelected.Value)
        {
            var newPreset = CreateNewParametricEqualizerPreset();
            EqualizerList.Add(newPreset);
            WeakReferenceMessenger.Default.Send(new NavigateDeviceContentOverlayMessage
            {
                OverlayViewModel = AudioParametricEqualizerEditViewModel.Create(
                    BaseId,
                    EqualizerList,
                    newPreset,
                    _audioConfiguration.GetSupportedEqualizerGainRanges()[EqualizerType.InputParametric]),
                IsShowTab = false
            }, BaseId);
        }
        else
        {
            var newPreset = CreateNewSimpleEqualizerPreset();
            EqualizerList.Add(newPreset);
            WeakReferenceMessenger.Default.Send(new NavigateDeviceContentOverlayMessage
            {
                OverlayViewModel = AudioSimpleEqualizerEditViewModel.Create(
                    BaseId,
                    EqualizerList,
                    newPreset,
                    _audioConfiguration.GetSupportedEqualizerGainRanges()[EqualizerType.InputSimple],
                    true,
                    true),
                IsShowTab = false
            }, BaseId);
        }
    }

    /// <summary>
    /// Opens the editor that matches the preset's type. A preset of any other type falls through
    /// the switch, and nothing is sent.
    /// </summary>
    [RelayCommand]
    public void EditEQPreset(IEqualizerPreset target)
    {
        switch (target.EqualizerType)
        {
            case EqualizerType.InputSimple:
                WeakReferenceMessenger.Default.Send(new NavigateDeviceContentOverlayMessage
                {
                    OverlayViewModel = AudioSimpleEqualizerEditViewModel.Create(
                        BaseId,
                        EqualizerList,
                        target,
                        _audioConfiguration.GetSupportedEqualizerGainRanges()[EqualizerType.InputSimple],
                        true,
                        true),
                    IsShowTab = false
                }, BaseId);
                break;
            case EqualizerType.InputParametric:
                WeakReferenceMessenger.Default.Send(new NavigateDeviceContentOverlayMessage
                {
                    OverlayViewModel = AudioParametricEqualizerEditViewModel.Create(
                        BaseId,
                        EqualizerList,
                        target,
                        _audioConfiguration.GetSupportedEqualizerGainRanges()[EqualizerType.InputParametric]),
                    IsShowTab = false
                }, BaseId);
                break;
        }
    }

    /// <summary>
    /// Removes the preset and keeps storage in step. If the removed preset was selected, the first
    /// remaining one is assigned (null if the list is now empty), and its change handler merges and
    /// saves. Otherwise the list is merged directly; MergeEqualizerListToStorage only changes the
    /// in-memory data and does not call SaveAppStorage.
    /// </summary>
    [RelayCommand]
    public void DeleteEQPreset(IEqualizerPreset target)
    {
        var isDeletingEqualizerSelected = SelectedEqualizer == target;
        EqualizerList.Remove(target);
        if (isDeletingEqualizerSelected)
        {
            SelectedEqualizer = EqualizerList.FirstOrDefault();
        }
        else
        {
            MergeEqualizerListToStorage();
        }
    }

    #endregion Commands

    #region Property Changes

    /// <summary>
    /// Every toggle handler follows the same pattern. It skips silent updates and virtual devices,
    /// then asks the engine for its current input device. If that is not this device, it queues a
    /// silent revert to oldValue on the UI thread; the revert uses the silent updater, so it does
    /// not re-enter the handler. Otherwise it sends the new state and persists it.
    /// </summary>
    async partial void OnIsMicMonitoringEnabledChanged(bool oldValue, bool newValue)
    {
        if (_ignoreIsMicMonitoringEnabledUpdate || CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }

        if (await _audioEngineManager.GetInputDeviceBaseId() != BaseId)
        {
            Dispatcher.UIThread.Post(() => UpdateIsMicMonitoringEnabledSilently(oldValue));
        }
        else
        {
            // The stored flag is written only after the awaited engine call returns; if that call
            // throws, storage stays unchanged.
            await _audioEngineManager.SetMicMonitoringStateAsync(newValue);
            _audioStorageData.AudioEngineCommonPreset.IsMicMonitoringEnabled = newValue;
            StorageCenter.Instance.SaveAppStorage();
        }
    }

    /// <summary>
    /// Turning the master switch off bypasses every module except the equalizer, which keeps its
    /// current state. Turning it back on re-sends the individual toggles, which were left unchanged
    /// while it was off. Nothing is saved to storage here.
    /// </summary>
    async partial void OnIsMicEffectEnabledChanged(bool oldValue, bool newValue)
    {
        if (_ignoreIsMicEffectEnabledUpdate || CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }

        if (await _audioEngineManager.GetInputDeviceBaseId() != BaseId)
        {
            // UpdateIsMicEffectEnabled also raises its ignore flag, so this revert is as silent as
            // the others.
            Dispatcher.UIThread.Post(() => UpdateIsMicEffectEnabled(oldValue));
        }
        else if (!newValue)
        {
            // Argument order matches ApplyAudioEngineMicModuleBypassStates: ainr, high-pass, the
            // two equalizer slots, compressor, presence, de-esser, limiter.
            await ApplyAudioEngineMicModuleBypassStates(false, false, IsEqualizerEnabled, IsEqualizerEnabled, false, false, false, false);
        }
        else
        {
            await ApplyAudioEngineMicModuleBypassStates(IsAINREnabled, IsHighPassEnabled, IsEqualizerEnabled, IsEqualizerEnabled,
                IsMultiBandCompressorEnabled, IsPresenceEnabled, IsDeesserEnabled, IsLimiterEnabled);
        }
    }

    async partial void OnIsAINREnabledChanged(bool oldValue, bool newValue)
    {
        if (_ignoreIsAINREnabledUpdate || CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }

        if (await _audioEngineManager.GetInputDeviceBaseId() != BaseId)
        {
            Dispatcher.UIThread.Post(() => UpdateIsAINREnabledSilently(oldValue));
        }
        else
        {
            // The other modules are sent with their current property values, so the full
            // eight-entry state is re-sent on every single change.
            await ApplyAudioEngineMicModuleBypassStates(newValue, IsHighPassEnabled, IsEqualizerEnabled, IsEqualizerEnabled,
                IsMultiBandCompressorEnabled, IsPresenceEnabled, IsDeesserEnabled, IsLimiterEnabled);
            _audioStorageData.AudioEngineCommonPreset.IsMicEffectAINREnabled = newValue;
            StorageCenter.Instance.SaveAppStorage();
        }
    }

    async partial void OnIsHighPassEnabledChanged(bool oldValue, bool newValue)
    {
        if (_ignoreIsHighPassEnabledUpdate || CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }

        if (await _audioEngineManager.GetInputDeviceBaseId() != BaseId)
        {
            Dispatcher.UIThread.Post(() => UpdateIsHighPassEnabledSilently(oldValue));
        }
        else
        {
            await ApplyAudioEngineMicModuleBypassStates(IsAINREnabled, newValue, IsEqualizerEnabled, IsEqualizerEnabled,
                IsMultiBandCompressorEnabled, IsPresenceEnabled, IsDeesserEnabled, IsLimiterEnabled);
            _audioStorageData.AudioEngineCommonPreset.IsMicEffectHighPassEnabled = newValue;
            StorageCenter.Instance.SaveAppStorage();
        }
    }

    async partial void OnIsEqualizerEnabledChanged(bool oldValue, bool newValue)
    {
        if (_ignoreIsEqualizerEnabledUpdate || CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }

        if (await _audioEngineManager.GetInputDeviceBaseId() != BaseId)
        {
            Dispatcher.UIThread.Post(() => UpdateIsEqualizerEnabledSilently(oldValue));
        }
        else
        {
            // One toggle drives both equalizer slots, and both stored equalizer flags are set to
            // the same value.
            await ApplyAudioEngineMicModuleBypassStates(IsAINREnabled, IsHighPassEnabled, newValue, newValue,
                IsMultiBandCompressorEnabled, IsPresenceEnabled, IsDeesserEnabled, IsLimiterEnabled);
            _audioStorageData.AudioEngineCommonPreset.IsInputSimpleEqualizerEnabled = newValue;
            _audioStorageData.AudioEngineCommonPreset.IsInputParametricEqualizerEnabled = newValue;
            StorageCenter.Instance.SaveAppStorage();
        }
    }

    async partial void OnIsMultiBandCompressorEnabledChanged(bool oldValue, bool newValue)
    {
        if (_ignoreIsMultiBandCompressorEnabledUpdate || CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }

        if (await _audioEngineManager.GetInputDeviceBaseId() != BaseId)
        {
            Dispatcher.UIThread.Post(() => UpdateIsMultiBandCompressorEnabledSilently(oldValue));
        }
        else
        {
            await ApplyAudioEngineMicModuleBypassStates(IsAINREnabled, IsHighPassEnabled, IsEqualizerEnabled, IsEqualizerEnabled,
                newValue, IsPresenceEnabled, IsDeesserEnabled, IsLimiterEnabled);
            _audioStorageData.AudioEngineCommonPreset.IsMicEffectMultiBandCompressorEnabled = newValue;
            StorageCenter.Instance.SaveAppStorage();
        }
    }

    async partial void OnIsPresenceEnabledChanged(bool oldValue, bool newValue)
    {
        if (_ignoreIsPresenceEnabledUpdate || CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }

        if (await _audioEngineManager.GetInputDeviceBaseId() != BaseId)
        {
            Dispatcher.UIThread.Post(() => UpdateIsPresenceEnabledSilently(oldValue));
        }
        else
        {
            await ApplyAudioEngineMicModuleBypassStates(IsAINREnabled, IsHighPassEnabled, IsEqualizerEnabled, IsEqualizerEnabled,
                IsMultiBandCompressorEnabled, newValue, IsDeesserEnabled, IsLimiterEnabled);
            _audioStorageData.AudioEngineCommonPreset.IsMicEffectPresenceEnabled = newValue;
            StorageCenter.Instance.SaveAppStorage();
        }
    }

    async partial void OnIsDeesserEnabledChanged(bool oldValue, bool newValue)
    {
        if (_ignoreIsDeesserEnabledUpdate || CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }

        if (await _audioEngineManager.GetInputDeviceBaseId() != BaseId)
        {
            Dispatcher.UIThread.Post(() => UpdateIsDeesserEnabledSilently(oldValue));
        }
        else
        {
            await ApplyAudioEngineMicModuleBypassStates(IsAINREnabled, IsHighPassEnabled, IsEqualizerEnabled, IsEqualizerEnabled,
                IsMultiBandCompressorEnabled, IsPresenceEnabled, newValue, IsLimiterEnabled);
            _audioStorageData.AudioEngineCommonPreset.IsMicEffectDeesserEnabled = newValue;
            StorageCenter.Instance.SaveAppStorage();
        }
    }

    async partial void OnIsLimiterEnabledChanged(bool oldValue, bool newValue)
    {
        if (_ignoreIsLimiterEnabledUpdate || CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }

        if (await _audioEngineManager.GetInputDeviceBaseId() != BaseId)
        {
            Dispatcher.UIThread.Post(() => UpdateIsLimiterEnabledSilently(oldValue));
        }
        else
        {
            await ApplyAudioEngineMicModuleBypassStates(IsAINREnabled, IsHighPassEnabled, IsEqualizerEnabled, IsEqualizerEnabled,
                IsMultiBandCompressorEnabled, IsPresenceEnabled, IsDeesserEnabled, newValue);
            _audioStorageData.AudioEngineCommonPreset.IsMicEffectLimiterEnabled = newValue;
            StorageCenter.Instance.SaveAppStorage();
        }
    }

    /// <summary>
    /// Applies the selected preset to the engine, merges the list into storage and saves the
    /// selected GUID; a null selection stores a null GUID. OnReceivedEqualizerEditCompletedMessage
    /// also calls this handler directly to re-apply a preset after it has been edited.
    /// </summary>
    async partial void OnSelectedEqualizerChanged(IEqualizerPreset oldValue, IEqualizerPreset newValue)
    {
        if (_ignoreSelectedEqualizerUpdate || CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }

        if (await _audioEngineManager.GetInputDeviceBaseId() != BaseId)
        {
            // The selection is reverted and not sent to the engine; the preset list is still kept
            // in storage so created or edited presets are not lost.
            Dispatcher.UIThread.Post(() => UpdateSelectedEqualizerSilently(oldValue));
            MergeEqualizerListToStorage();
            StorageCenter.Instance.SaveAppStorage();
            return;
        }

        // If the apply call throws, the merge and the save below do not run.
        await _audioEngineManager.ApplyInputEqualizerPresetAsync(newValue);
        MergeEqualizerListToStorage();
        _audioStorageData.AudioEngineCommonPreset.SelectedInputEqualizerPresetGuid = newValue?.Guid;
        StorageCenter.Instance.SaveAppStorage();
    }

    #endregion Property Changes

    #region Actions

    /// <summary>
    /// Resolves the engine manager from the app locator and starts with an empty list;
    /// configuration and storage are not set by this constructor.
    /// </summary>
    public AudioEngineInputFeatureController()
    {
        _audioEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, AudioEngineManager>();
        EqualizerList = [];
    }

    /// <summary>
    /// Used by Create. It runs the parameterless constructor first, then loads the input presets
    /// from the given storage. BaseId is still 0 at this point, because Create assigns it in an
    /// object initializer after construction.
    /// </summary>
    private AudioEngineInputFeatureController(
        IAudioConfiguration audioConfiguration,
        AudioStorageData audioStorageData) : this()
    {
        _audioConfiguration = audioConfiguration;
        _audioStorageData = audioStorageData;
        FetchEqualizerListFromAudioStorage();
    }

    /// <summary>
    /// Messages are registered before the virtual-device early return, so a virtual device still
    /// receives edit-completed and device-changed messages. The preset list is re-read from storage
    /// on every activation.
    /// </summary>
    protected override async void OnActivated()
    {
        base.OnActivated();

        // Register messages
        WeakReferenceMessenger.Default.Register<AudioEngineInputFeatureController, EqualizerEditCompletedMessage, ulong>(
            this,
            BaseId,
            OnReceivedEqualizerEditCompletedMessage);
        // Device-changed messages use the default channel, whereas edit-completed messages above
        // are tokened by BaseId.
        WeakReferenceMessenger.Default.Register<AudioEngineInputFeatureController, AudioEngineDeviceChangedMessage>(
            this,
            OnReceivedAudioEngineDeviceChangedMessage);

        FetchEqualizerListFromAudioStorage();

        if (CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }

        // Not the current input: every toggle, the selection and the meter are cleared without
        // sending anything to the engine.
        if (await _audioEngineManager.GetInputDeviceBaseId() != BaseId)
        {
            UpdateIsMicMonitoringEnabledSilently(false);
            UpdateIsMicEffectEnabled(false);
            UpdateIsAINREnabledSilently(false);
            UpdateIsHighPassEnabledSilently(false);
            UpdateIsEqualizerEnabledSilently(false);
            UpdateIsMultiBandCompressorEnabledSilently(false);
            UpdateIsPresenceEnabledSilently(false);
            UpdateIsDeesserEnabledSilently(false);
            UpdateIsLimiterEnabledSilently(false);
            UpdateSelectedEqualizerSilently(null);
            InputMeter = -1;
        }
        else
        {
            // Restores the stored selection by GUID; if no preset in the list matches, the
            // selection becomes null.
            UpdateSelectedEqualizerSilently(
                EqualizerList.FirstOrDefault(e => e.Guid == _audioStorageData.AudioEngineCommonPreset.SelectedInputEqualizerPresetGuid)
            );
            // GetBasicInfo discards the results of its calls, and in this class the toggles follow
            // engine state only through the handlers registered here. Registration therefore comes
            // first.
            RegisterAudioEngineMessages();
            GetBasicInfo();
        }
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();

        // Unregister messages
        UnregisterAudioEngineMessages();
        WeakReferenceMessenger.Default.Unregister<EqualizerEditCompletedMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineDeviceChangedMessage>(this);
    }

    private void OnReceivedMicMonitoringStateMessage(object recipient, AudioEngineMicMonitoringStateMessage message)
    {
        UpdateIsMicMonitoringEnabledSilently(message.Value);
    }

    /// <summary>
    /// Maps the eight-entry bypass array back onto the toggles and reads indices 0 to 7. Entries 2
    /// and 3 feed only the equalizer toggle and are left out of the master switch. For example,
    /// [true,false,true,false,false,false,false,false] gives mic effect on (from entry 0), AINR on,
    /// high-pass off and equalizer on.
    /// </summary>
    private void OnReceivedMicModuleBypassStatesMessage(object recipient, AudioEngineMicModuleBypassStatesMessage message)
    {
        var isAnyBypass = message.Value[0] || message.Value[1] || message.Value[4] || message.Value[5] || message.Value[6] || message.Value[7];
        UpdateIsMicEffectEnabled(isAnyBypass);
        UpdateIsAINREnabledSilently(message.Value[0]);
        UpdateIsHighPassEnabledSilently(message.Value[1]);
        UpdateIsEqualizerEnabledSilently(message.Value[2] || message.Value[3]);
        UpdateIsMultiBandCompressorEnabledSilently(message.Value[4]);
        UpdateIsPresenceEnabledSilently(message.Value[5]);
        UpdateIsDeesserEnabledSilently(message.Value[6]);
        UpdateIsLimiterEnabledSilently(message.Value[7]);
    }

    /// <summary>
    /// Runs on the UI thread and adds 60 to the first entry of Item2 after the int cast. For
    /// example, -25 gives 35, and a fractional value is truncated toward zero by the cast before
    /// the addition.
    /// </summary>
    private void OnReceivedMetersMessage(object recipient, AudioEngineMetersMessage message)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            InputMeter = (int)message.Value.Item2[0] + 60;
        });
    }

    /// <summary>
    /// Only input equalizer types are handled. If the selection is null or was deleted during
    /// editing, the first preset is assigned, and the setter runs OnSelectedEqualizerChanged.
    /// Otherwise the handler is called directly with a null old value, because reassigning the same
    /// preset would not raise a change through the generated setter. When this device is not the
    /// engine's input, that handler's revert uses the null old value and clears the selection.
    /// </summary>
    private void OnReceivedEqualizerEditCompletedMessage(object recipient, EqualizerEditCompletedMessage message)
    {
        if (message.EqualizerType == EqualizerType.InputSimple || message.EqualizerType == EqualizerType.InputParametric)
        {
            if (SelectedEqualizer == null || !EqualizerList.Contains(SelectedEqualizer))
            {
                SelectedEqualizer = EqualizerList.FirstOrDefault();
            }
            else
            {
                OnSelectedEqualizerChanged(null, SelectedEqualizer);
            }
        }
    }

    /// <summary>
    /// Runs on the UI thread. When the engine's input moves to this device, the selection and
    /// engine state are restored as in OnActivated. When it moves to another device, engine
    /// messages are dropped and all toggles, the selection and the meter are cleared silently.
    /// </summary>
    private void OnReceivedAudioEngineDeviceChangedMessage(object recipient, AudioEngineDeviceChangedMessage message)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            if (message.Value.Item2 == BaseId)
            {
                UpdateSelectedEqualizerSilently(
                    EqualizerList.FirstOrDefault(e => e.Guid == _audioStorageData.AudioEngineCommonPreset.SelectedInputEqualizerPresetGuid)
                );
                RegisterAudioEngineMessages();
                GetBasicInfo();
            }
            else
            {
                UnregisterAudioEngineMessages();
                UpdateIsMicMonitoringEnabledSilently(false);
                UpdateIsMicEffectEnabled(false);
                UpdateIsAINREnabledSilently(false);
                UpdateIsHighPassEnabledSilently(false);
                UpdateIsEqualizerEnabledSilently(false);
                UpdateIsMultiBandCompressorEnabledSilently(false);
                UpdateIsPresenceEnabledSilently(false);
                UpdateIsDeesserEnabledSilently(false);
                UpdateIsLimiterEnabledSilently(false);
                UpdateSelectedEqualizerSilently(null);
                InputMeter = -1;
            }
        });
    }

    /// <summary>
    /// All silent updaters share this shape. Running on the UI thread keeps the set, assign and
    /// clear steps from interleaving with a change made from the UI.
    /// </summary>
    private void UpdateIsMicMonitoringEnabledSilently(bool enabled)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreIsMicMonitoringEnabledUpdate = true;
            IsMicMonitoringEnabled = enabled;
            _ignoreIsMicMonitoringEnabledUpdate = false;
        });
    }

    private void UpdateIsEqualizerEnabledSilently(bool enabled)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreIsEqualizerEnabledUpdate = true;
            IsEqualizerEnabled = enabled;
            _ignoreIsEqualizerEnabledUpdate = false;
        });
    }

    /// <summary>
    /// Behaves like the updaters named with Silently, using _ignoreIsMicEffectEnabledUpdate.
    /// </summary>
    private void UpdateIsMicEffectEnabled(bool enabled)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreIsMicEffectEnabledUpdate = true;
            IsMicEffectEnabled = enabled;
            _ignoreIsMicEffectEnabledUpdate = false;
        });
    }

    private void UpdateIsAINREnabledSilently(bool enabled)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreIsAINREnabledUpdate = true;
            IsAINREnabled = enabled;
            _ignoreIsAINREnabledUpdate = false;
        });
    }

    private void UpdateIsHighPassEnabledSilently(bool enabled)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreIsHighPassEnabledUpdate = true;
            IsHighPassEnabled = enabled;
            _ignoreIsHighPassEnabledUpdate = false;
        });
    }

    private void UpdateIsMultiBandCompressorEnabledSilently(bool enabled)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreIsMultiBandCompressorEnabledUpdate = true;
            IsMultiBandCompressorEnabled = enabled;
            _ignoreIsMultiBandCompressorEnabledUpdate = false;
        });
    }

    private void UpdateIsPresenceEnabledSilently(bool enabled)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreIsPresenceEnabledUpdate = true;
            IsPresenceEnabled = enabled;
            _ignoreIsPresenceEnabledUpdate = false;
        });
    }

    private void UpdateIsDeesserEnabledSilently(bool enabled)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreIsDeesserEnabledUpdate = true;
            IsDeesserEnabled = enabled;
            _ignoreIsDeesserEnabledUpdate = false;
        });
    }

    private void UpdateIsLimiterEnabledSilently(bool enabled)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreIsLimiterEnabledUpdate = true;
            IsLimiterEnabled = enabled;
            _ignoreIsLimiterEnabledUpdate = false;
        });
    }

    /// <summary>
    /// Sets the selection without applying it to the engine or merging storage.
    /// </summary>
    private void UpdateSelectedEqualizerSilently(IEqualizerPreset preset)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreSelectedEqualizerUpdate = true;
            SelectedEqualizer = preset;
            _ignoreSelectedEqualizerUpdate = false;
        });
    }

    /// <summary>
    /// The name's number is the count of existing simple presets plus one; with two present, the
    /// suffix is 3. Because it counts rather than using the highest number, deleting the first of
    /// two presets and adding a new one yields a second name ending in 2. The preset starts from
    /// the default band set, wrapped in the outer collection.
    /// </summary>
    private GeneralEqualizerPreset CreateNewSimpleEqualizerPreset()
    {
        var index = EqualizerList.Count(x => x.EqualizerType == EqualizerType.InputSimple) + 1;
        var sharedEqualizerCollection = new ObservableCollection<ObservableCollection<EqualizerBand>>
        {
            GeneralEqualizerPreset.GetDefault10BandsEqualizerCollection()
        };
        var generalEqualizerPreset = new GeneralEqualizerPreset
        {
            Name = $"{Resources.NewSimplePreset} {index}",
            EqualizerType = EqualizerType.InputSimple,
            BandsCollection = sharedEqualizerCollection
        };

        return generalEqualizerPreset;
    }

    /// <summary>
    /// Uses the same numbering, counted over parametric presets only, so the two kinds are numbered
    /// independently, each starting at 1.
    /// </summary>
    private GeneralEqualizerPreset CreateNewParametricEqualizerPreset()
    {
        var index = EqualizerList.Count(x => x.EqualizerType == EqualizerType.InputParametric) + 1;
        var sharedEqualizerCollection = new ObservableCollection<ObservableCollection<EqualizerBand>>
        {
            GeneralEqualizerPreset.GetDefault10BandsEqualizerCollection()
        };
        var generalEqualizerPreset = new GeneralEqualizerPreset
        {
            Name = $"{Resources.NewParametricPreset} {index}",
            EqualizerType = EqualizerType.InputParametric,
            BandsCollection = sharedEqualizerCollection
        };

        return generalEqualizerPreset;
    }

    /// <summary>
    /// Packs the eight module states into one array in a fixed order and sends them in a single
    /// call. The indices must match those read back in OnReceivedMicModuleBypassStatesMessage.
    /// </summary>
    private async Task ApplyAudioEngineMicModuleBypassStates(
        bool ainrEnabled,
        bool highPassEnabled,
        bool micGEQEnabled,
        bool micPEQEnabled,
        bool compressorEnabled,
        bool presenceEnabled,
        bool deesserEnabled,
        bool limiterEnabled)
    {
        await _audioEngineManager.SetMicModuleBypassStatesAsync(new bool[]
        {
            ainrEnabled,
            highPassEnabled,
            micGEQEnabled,
            micPEQEnabled,
            compressorEnabled,
            presenceEnabled,
            deesserEnabled,
            limiterEnabled
        });
    }

    /// <summary>
    /// Unregisters first, because the toolkit messenger throws when the same recipient registers
    /// twice for one message type; activation and the device-changed message can both reach this
    /// method.
    /// </summary>
    private void RegisterAudioEngineMessages()
    {
        UnregisterAudioEngineMessages();
        WeakReferenceMessenger.Default.Register<AudioEngineInputFeatureController, AudioEngineMicMonitoringStateMessage>(
            this, OnReceivedMicMonitoringStateMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineInputFeatureController, AudioEngineMicModuleBypassStatesMessage>(
            this, OnReceivedMicModuleBypassStatesMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineInputFeatureController, AudioEngineMetersMessage>(
            this, OnReceivedMetersMessage);
    }

    private void UnregisterAudioEngineMessages()
    {
        WeakReferenceMessenger.Default.Unregister<AudioEngineMicMonitoringStateMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineMicModuleBypassStatesMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineMetersMessage>(this);
    }

    /// <summary>
    /// As an async void method it cannot be awaited by callers, and the results of both calls are
    /// discarded. The second request starts only after the first one completes.
    /// </summary>
    private async void GetBasicInfo()
    {
        await _audioEngineManager.GetMicMonitoringStateAsync();
        await _audioEngineManager.GetMicModuleBypassStatesAsync();
    }

    /// <summary>
    /// Makes the input-type presets in storage match EqualizerList by GUID in two passes and leaves
    /// other preset types untouched. For example, with stored input presets {A,B} and list {B,C},
    /// pass one adds C to give {A,B,C}, and pass two removes A to give {B,C}. It changes in-memory
    /// data only, and virtual devices skip it.
    /// </summary>
    private void MergeEqualizerListToStorage()
    {
        if (CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }

        var existingEqualizerPresetIds = _audioStorageData.EqualizerPresets
            .Where(p => p.EqualizerType == EqualizerType.InputSimple || p.EqualizerType == EqualizerType.InputParametric)
            .Select(p => p.Guid)
            .ToHashSet();
        // List entries of other types are never added to storage.
        foreach (var p in EqualizerList)
        {
            if (!existingEqualizerPresetIds.Contains(p.Guid))
            {
                if (p.EqualizerType == EqualizerType.InputSimple || p.EqualizerType == EqualizerType.InputParametric)
                {
                    _audioStorageData.EqualizerPresets.Add(p);
                }
            }
        }

        var currentEqPresetGuids = EqualizerList
            .Where(p => p.EqualizerType == EqualizerType.InputSimple || p.EqualizerType == EqualizerType.InputParametric)
            .Select(p => p.Guid)
            .ToHashSet();
        // After process the logic above, in AudioStorageData, we have a merge list of equalizer, which means all equalizer is stored
        // No equalizer will be lost.
        var removeCandidates = _audioStorageData.EqualizerPresets.Where(p =>
            (p.EqualizerType == EqualizerType.InputSimple || p.EqualizerType == EqualizerType.InputParametric) &&
            !currentEqPresetGuids.Contains(p.Guid)).ToList();
        foreach (var p in removeCandidates)
        {
            _audioStorageData.EqualizerPresets.Remove(p);
        }
    }

    /// <summary>
    /// Builds a new collection holding only the two input types from storage and replaces
    /// EqualizerList, which raises its change notification. An editor that was already given the
    /// previous collection keeps that instance.
    /// </summary>
    private void FetchEqualizerListFromAudioStorage()
    {
        var result = new ObservableCollection<IEqualizerPreset>();
        foreach (var equalizer in _audioStorageData.EqualizerPresets
                     .Where(p => p.EqualizerType == EqualizerType.InputSimple ||
                                 p.EqualizerType == EqualizerType.InputParametric))
        {
            result.Add(equalizer);
        }

        EqualizerList = result;
    }

    #endregion Actions

    #region Factory

    /// <summary>
    /// BaseId is assigned through the generated setter after the constructor has loaded the preset
    /// list.
    /// </summary>
    public static AudioEngineInputFeatureController Create(
        ulong baseId,
        IAudioConfiguration audioConfiguration,
        AudioStorageData audioStorage)
    {
        var instance = new AudioEngineInputFeatureController(audioConfiguration, audioStorage)
        {
            BaseId = baseId,
        };
        return instance;
    }

    /// <summary>
    /// Seeds three parametric presets with fixed GUIDs into storage and saves. Each preset has ten
    /// bands: the first two or three carry nonzero gain, and the rest are bell bands at gain 0 with
    /// Q 1.
    /// </summary>
    public static void CreateCommonMicEqualizerPresets(AudioStorageData audioStorageData)
    {
        // Each band set is a single inner collection inside the outer collection, the same shape
        // that CreateNewSimpleEqualizerPreset builds.
        var micSimple2BandsEqualizerCollection = new ObservableCollection<ObservableCollection<EqualizerBand>>
        {
            new ObservableCollection<EqualizerBand>
            {
                new()
                {
                    Frequency = 300,
                    Gain = 5,
                    QFactor = 0.5,
                    BandType = EqualizerBandType.LowShelf
                },
                new()
                {
                    Frequency = 1500,
                    Gain = 5,
                    QFactor = 0.5,
                    BandType = EqualizerBandType.HighShelf
                },
                new()
                {
                    Frequency = 100,
                    Gain = 0,
                    QFactor = 1,
                    BandType = EqualizerBandType.Bell
                },
                new()
                {
                    Frequency = 200,
                    Gain = 0,
                    QFactor = 1,
                    BandType = EqualizerBandType.Bell
                },
                new()
                {
                    Frequency = 400,
                    Gain = 0,
                    QFactor = 1,
                    BandType = EqualizerBandType.Bell
                },
                new()
                {
                    Frequency = 800,
                    Gain = 0,
                    QFactor = 1,
                    BandType = EqualizerBandType.Bell
                },
                new()
                {
                    Frequency = 1600,
                    Gain = 0,
                    QFactor = 1,
                    BandType = EqualizerBandType.Bell
                },
                new()
                {
                    Frequency = 4000,
                    Gain = 0,
                    QFactor = 1,
                    BandType = EqualizerBandType.Bell
                },
                new()
                {
                    Frequency = 8000,
                    Gain = 0,
                    QFactor = 1,
                    BandType = EqualizerBandType.Bell
                },
                new()
                {
                    Frequency = 20000,
                    Gain = 0,
                    QFactor = 1,
                    BandType = EqualizerBandType.Bell
                }
            }
        };
        var micSimple3BandsEqualizerCollection = new ObservableCollection<ObservableCollection<EqualizerBand>>
        {
            new ObservableCollection<EqualizerBand>
            {
                new()
                {
                    Frequency = 140,
                    Gain = 4,
                    QFactor = 0.5,
                    BandType = EqualizerBandType.Bell
                },
                new()
                {
                    Frequency = 500,
                    Gain = 4,
                    QFactor = 0.5,
                    BandType = EqualizerBandType.Bell
                },
                new()
                {
                    Frequency = 1800,
                    Gain = 4,
                    QFactor = 0.5,
                    BandType = EqualizerBandType.Bell
                },
                new()
                {
                    Frequency = 200,
                    Gain = 0,
                    QFactor = 1,
                    BandType = EqualizerBandType.Bell
                },
                new()
                {
                    Frequency = 400,
                    Gain = 0,
                    QFactor = 1,
                    BandType = EqualizerBandType.Bell
                },
                new()
                {
                    Frequency = 800,
                    Gain = 0,
                    QFactor = 1,
                    BandType = EqualizerBandType.Bell
                },
                new()
                {
                    Frequency = 1600,
                    Gain = 0,
                    QFactor = 1,
                    BandType = EqualizerBandType.Bell
                },
                new()
                {
                    Frequency = 4000,
                    Gain = 0,
                    QFactor = 1,
                    BandType = EqualizerBandType.Bell
                },
                new()
                {
                    Frequency = 8000,
                    Gain = 0,
                    QFactor = 1,
                    BandType = EqualizerBandType.Bell
                },
                new()
                {
                    Frequency = 20000,
                    Gain = 0,
                    QFactor = 1,
                    BandType = EqualizerBandType.Bell
                }
            }
        };
        var micSimple5BandsEqualizerCollection = new ObservableCollection<ObservableCollection<EqualizerBand>>
        {
            new ObservableCollection<EqualizerBand>
            {
                new()
                {
                    Frequency = 300,
                    Gain = 5,
                    QFactor = 0.5,
                    BandType = EqualizerBandType.LowShelf
                },
                new()
                {
                    Frequency = 1500,
                    Gain = -5,
                    QFactor = 0.5,
                    BandType = EqualizerBandType.HighShelf
                },
                new()
                {
                    Frequency = 100,
                    Gain = 0,
                    QFactor = 1,
                    BandType = EqualizerBandType.Bell
                },
                new()
                {
                    Frequency = 200,
                    Gain = 0,
                    QFactor = 1,
                    BandType = EqualizerBandType.Bell
                },
                new()
                {
                    Frequency = 400,
                    Gain = 0,
                    QFactor = 1,
                    BandType = EqualizerBandType.Bell
                },
                new()
                {
                    Frequency = 800,
                    Gain = 0,
                    QFactor = 1,
                    BandType = EqualizerBandType.Bell
                },
                new()
                {
                    Frequency = 1600,
                    Gain = 0,
                    QFactor = 1,
                    BandType = EqualizerBandType.Bell
                },
                new()
                {
                    Frequency = 4000,
                    Gain = 0,
                    QFactor = 1,
                    BandType = EqualizerBandType.Bell
                },
                new()
                {
                    Frequency = 8000,
                    Gain = 0,
                    QFactor = 1,
                    BandType = EqualizerBandType.Bell
                },
                new()
                {
                    Frequency = 20000,
                    Gain = 0,
                    QFactor = 1,
                    BandType = EqualizerBandType.Bell
                }
            }
        };
        // The fixed GUIDs let later calls find these presets in storage again instead of adding
        // them a second time.
        var presetHighBoost = new GeneralEqualizerPreset
        {
            Guid = Guid.Parse("{c41cb475-0f05-4abc-bcfe-ffbd27133c26}"),
            Name = Resources.HighBoost,
            EqualizerType = EqualizerType.InputParametric,
            BandsCollection = micSimple2BandsEqualizerCollection
        };
        var presetMidBoost = new GeneralEqualizerPreset
        {
            Guid = Guid.Parse("{f57b28d5-100e-452f-9f01-db20017cfece}"),
            Name = Resources.MidBoost,
            EqualizerType = EqualizerType.InputParametric,
            BandsCollection = micSimple3BandsEqualizerCollection
        };
        var presetLowBoost = new GeneralEqualizerPreset
        {
            Guid = Guid.Parse("{f8b75aa6-a111-44e6-8454-e3e0baccee7a}"),
            Name = Resources.LowBoost,
            EqualizerType = EqualizerType.InputParametric,
            BandsCollection = micSimple5BandsEqualizerCollection
        };

        // If a stored entry matches the GUID, the type and the current resource name, nothing
        // changes. If one matches only the GUID and type, it is renamed to the current resource
        // string. If none matches, the preset is added. A stored entry with this GUID but another
        // type matches neither lookup, so a second entry with the same GUID is added.
        if (audioStorageData.EqualizerPresets.FirstOrDefault(p => p.Guid == presetHighBoost.Guid && p.EqualizerType == presetHighBoost.EqualizerType && p.Name == Resources.HighBoost) == null)
        {
            var found = audioStorageData.EqualizerPresets.FirstOrDefault(p => p.Guid == presetHighBoost.Guid && p.EqualizerType == presetHighBoost.EqualizerType);
            if (found == null)
            {
                audioStorageData.EqualizerPresets.Add(presetHighBoost);
            }
            else
            {
                found.Name = Resources.HighBoost;
            }
        }
        if (audioStorageData.EqualizerPresets.FirstOrDefault(p => p.Guid == presetMidBoost.Guid && p.EqualizerType == presetMidBoost.EqualizerType && p.Name == Resources.MidBoost) == null)
        {
            var found = audioStorageData.EqualizerPresets.FirstOrDefault(p => p.Guid == presetMidBoost.Guid && p.EqualizerType == presetMidBoost.EqualizerType);
            if (found == null)
            {
                audioStorageData.EqualizerPresets.Add(presetMidBoost);
            }
            else
            {
                found.Name = Resources.MidBoost;
            }
        }
        if (audioStorageData.EqualizerPresets.FirstOrDefault(p => p.Guid == presetLowBoost.Guid && p.EqualizerType == presetLowBoost.EqualizerType && p.Name == Resources.LowBoost) == null)
        {
            var found = audioStorageData.EqualizerPresets.FirstOrDefault(p => p.Guid == presetLowBoost.Guid && p.EqualizerType == presetLowBoost.EqualizerType);
            if (found == null)
            {
                audioStorageData.EqualizerPresets.Add(presetLowBoost);
            }
            else
            {
                found.Name = Resources.LowBoost;
            }
        }

        // Saves even when no preset was added or renamed.
        StorageCenter.Instance.SaveAppStorage();
    }

    #endregion Factory
}
