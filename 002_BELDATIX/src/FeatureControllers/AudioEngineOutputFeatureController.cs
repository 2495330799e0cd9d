/*
 * Manages the equalizer for one audio output device, identified by BaseId: the combined on/off
 * switch, the list of output presets and the selected preset. Create loads the output-type presets
 * from AudioStorageData. On activation the messenger handlers are registered. When the device is
 * not virtual and matches the engine's current output device, activation also restores the stored
 * selection and asks the engine for its EQ states. User changes go through the generated
 * property-changed hooks to AudioEngineManager, then into AudioEngineCommonPreset and
 * StorageCenter persistence. Two ignore flags let internal and engine-driven updates set
 * properties without re-entering those hooks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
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
using BELDATIX.Messages.AudioEngine;
using BELDATIX.Messages.Audios;
using BELDATIX.Models.Audio;
using BELDATIX.Models.Storages.Audios;
using BELDATIX.ViewModels.Audios;
using Splat;

namespace BELDATIX.FeatureControllers;

/// <summary>
/// 音频引擎输出控制器
/// </summary>
public partial class AudioEngineOutputFeatureController : ObservableRecipient
{

   
    /// <summary>
    /// These are assigned only in the private constructor, which Create uses; the public
    /// parameterless constructor leaves them unset.
    /// </summary>
    private readonly IAudioConfiguration _audioConfiguration;
    private readonly AudioEngineManager _audioEngineManager;
    private readonly AudioStorageData _audioStorageData;
    
    /// <summary>
    /// Used as the messenger token for edit-completed and overlay navigation messages, and compared
    /// with the engine's output device id. It must be set before activation, because OnActivated
    /// registers with its current value.
    /// </summary>
    [ObservableProperty]
    private ulong _baseId;

    /// <summary>
    /// The combined switch, recomputed as simple OR parametric whenever the engine reports either
    /// state.
    /// </summary>
    [ObservableProperty]
    private bool _isEqualizerEnabled;
    /// <summary>
    /// The last engine-reported states of the two EQ kinds, kept only to compute that OR.
    /// </summary>
    private bool _isSimpleEqualizerEnabled;

    private bool _isParametricEqualizerEnabled;


    /// <summary>
    /// Holds only OutputSimple and OutputParametric presets and is passed by reference to the edit
    /// view models.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<IEqualizerPreset> _equalizerList;

    [ObservableProperty]
    private IEqualizerPreset? _selectedEqualizer;
    /// <summary>
    /// The multi-selection. When it narrows to exactly one distinct item, that item is promoted to
    /// SelectedEqualizer.
    /// </summary>
    public ObservableCollection<IEqualizerPreset> SelectedEqualizers { get; } = [];

    /// <summary>
    /// 是否多选模式（基于SelectedEqualizers中不同项的数量）
    /// </summary>
    public bool IsMultiSelecting => SelectedEqualizers.Distinct().Count() > 1;

    /// <summary>
    /// Each flag is true only while a silent update assigns its property, so the matching change
    /// hook returns without calling the engine or saving.
    /// </summary>
    private bool _ignoreIsEqualizerEnabledUpdate;
    private bool _ignoreSelectedEqualizerUpdate;

    [ObservableProperty]
    private bool _isShowEqualizerPicker;
    /// <summary>
    /// Only true selects the parametric editor; false and null both fall through to the simple one.
    /// </summary>
    [ObservableProperty]
    private bool? _isAdvancedEqualizerSelected;


    /// <summary>
    /// Resolves the engine manager from the service locator and starts with an empty list, which
    /// the private constructor then replaces.
    /// </summary>
    public AudioEngineOutputFeatureController()
    {
        _audioEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, AudioEngineManager>();

        EqualizerList = new ObservableCollection<IEqualizerPreset>();
    }
    
    /// <summary>
    /// With zero or two or more distinct items nothing changes, so SelectedEqualizer keeps its last
    /// value during a multi-select. For example, {A, B} reduced to {A} sets SelectedEqualizer to A,
    /// which runs the change hook and applies A to the engine.
    /// </summary>
    private void OnSelectedEqualizersCollectionChanged(object? sender,
        System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        var distinctCount = SelectedEqualizers.Distinct().Count();
        if (distinctCount == 1)
        {
            var singlePreset = SelectedEqualizers.First();
            if (!_ignoreSelectedEqualizerUpdate) SelectedEqualizer = singlePreset;
        }
    }

    /// <summary>
    /// 用于构建业务逻辑控制器时使用的构造函数
    /// 将可能需要使用的数据传递给业务逻辑控制器
    /// </summary>
    /// <param name="audioConfiguration"></param>
    /// <param name="audioStorageData"></param>
    private AudioEngineOutputFeatureController(IAudioConfiguration audioConfiguration, AudioStorageData audioStorageData) : this()
    {
        // FetchEqualizerListFromAudioStorage needs this field, so the assignment must come first.
        _audioConfiguration = audioConfiguration;
        _audioStorageData = audioStorageData;
             
        // 直接从AudioStorageData提取和初始化EqualizerList，不等待异步操作
        FetchEqualizerListFromAudioStorage();
    }

    /// <summary>
    /// The edit-completed and device-changed registrations come before the virtual-device check, so
    /// virtual devices still receive them. The method is async void, so its callers do not wait for
    /// the device query.
    /// </summary>
    protected override async void OnActivated()
    {
        base.OnActivated();

        // 注册音频引擎消息
        WeakReferenceMessenger.Default.Register<EqualizerEditCompletedMessage, ulong>(this, BaseId,
            OnReceivedEqualizerEditCompletedMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineDeviceChangedMessage>(this,
            OnReceivedAudioEngineDeviceChangedMessage);
        SelectedEqualizers.CollectionChanged += OnSelectedEqualizersCollectionChanged;

        // Virtual devices skip every engine query; both change hooks also return early for them.
        if (CommonUtils.IsVirtualDevice(BaseId))
            return;
        
        // 检查当前选中的设备是否与传入的设备匹配
        var deviceId = await _audioEngineManager.GetOutputDeviceBaseId();
        // A non-current device gets no EQ-state handlers, so engine state reports for another
        // device never touch this switch.
        if (deviceId != BaseId)
        {
            // 设备不匹配时，强制关闭EQ并清空选中项
            UpdateIsEqualizerEnabledSilently(false);
            UpdateSelectedEqualizerSilently(null);
            return;
        }
       
        // Restores the stored selection silently, so the preset is not re-applied. If no Guid
        // matches, FirstOrDefault yields null and the selection is cleared.
        UpdateSelectedEqualizerSilently(EqualizerList.FirstOrDefault(e =>
            e.Guid == _audioStorageData.AudioEngineCommonPreset.SelectedOutputEqualizerPresetGuid));
        // The state handlers are registered before GetBasicInfo asks the engine for both EQ
        // states.
        RegisterAudioEngineMessages();
        GetBasicInfo();
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();

        // Undoes each registration made in OnActivated, including the collection handler.
        UnregisterAudioEngineMessages();
        WeakReferenceMessenger.Default.Unregister<EqualizerEditCompletedMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineDeviceChangedMessage>(this);
        SelectedEqualizers.CollectionChanged -= OnSelectedEqualizersCollectionChanged;
    }

    private void OnReceivedOutputEQStateMessage(object recipient, AudioEngineOutputEQStateMessage message)
    {
        // For example, simple off and parametric on gives enabled true. The update is silent, so
        // the reported state is not written back to the engine.
        _isSimpleEqualizerEnabled = message.Value;
        UpdateIsEqualizerEnabledSilently(_isParametricEqualizerEnabled || _isSimpleEqualizerEnabled);
    }

    private void OnReceivedOutputParametricEQStateMessage(object recipient,
        AudioEngineOutputParametricEQStateMessage message)
    {
        _isParametricEqualizerEnabled = message.Value;
        UpdateIsEqualizerEnabledSilently(_isParametricEqualizerEnabled || _isSimpleEqualizerEnabled);
    }

    /// <summary>
    /// The flag is set and reset inside the same UI-thread callback, so only this one assignment is
    /// suppressed.
    /// </summary>
    private void UpdateIsEqualizerEnabledSilently(bool enabled)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreIsEqualizerEnabledUpdate = true;
            IsEqualizerEnabled = enabled;
            _ignoreIsEqualizerEnabledUpdate = false;
        });
    }

    private void UpdateSelectedEqualizerSilently(IEqualizerPreset? preset)
    {
        // Also resets the multi-selection to exactly [preset], or to empty for null. The
        // collection handler sees the flag and does not reassign SelectedEqualizer.
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreSelectedEqualizerUpdate = true;
            SelectedEqualizer = preset;
            SelectedEqualizers.Clear();
            if (preset != null)
            {
                SelectedEqualizers.Add(preset);
            }
            _ignoreSelectedEqualizerUpdate = false;
        });
    }

    private void RegisterAudioEngineMessages()
    {
        // 先取消可能已存在的注册，避免重复注册导致消息处理器重复调用
        UnregisterAudioEngineMessages();
        WeakReferenceMessenger.Default.Register<AudioEngineOutputEQStateMessage>(this, OnReceivedOutputEQStateMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineOutputParametricEQStateMessage>(this,
            OnReceivedOutputParametricEQStateMessage);
    }

    private void UnregisterAudioEngineMessages()
    {
        WeakReferenceMessenger.Default.Unregister<AudioEngineOutputEQStateMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineOutputParametricEQStateMessage>(this);
    }

    /// <summary>
    /// The queries run one after another, simple first. Nothing awaits this method.
    /// </summary>
    private async void GetBasicInfo()
    {
        await _audioEngineManager.GetOutputEqualizerStateAsync();
        await _audioEngineManager.GetOutputParametricEQState();
    }

    private void OnReceivedEqualizerEditCompletedMessage(object recipient, EqualizerEditCompletedMessage message)
    {
        // Accepts onboard output types as well as software ones. Input or other types are ignored.
        if (message.EqualizerType == EqualizerType.OutputSimple ||
            message.EqualizerType == EqualizerType.OutputParametric ||
            message.EqualizerType == EqualizerType.OnboardOutputSimple ||
            message.EqualizerType == EqualizerType.OnboardOutputParametric)
        {
            // A null or deleted preset falls back to the first list item, or to null when the list
            // is empty. This assignment is not silent, so the fallback is applied to the engine.
            if (message.SelectedPreset == null || !EqualizerList.Contains(message.SelectedPreset))
            {
                // 已删除的目标preset，使用第一个作为保底项
                SelectedEqualizer = EqualizerList.FirstOrDefault();
            }
            else
            {
                // Calls the hook directly, because the generated setter raises no change when the
                // same reference is already selected. This still re-applies the edited preset.
                OnSelectedEqualizerChanged(null, message.SelectedPreset);
            }
        }
    }

    private void OnReceivedAudioEngineDeviceChangedMessage(object recipient,
        AudioEngineDeviceChangedMessage message)
    {
        // The device-match branch repeats the successful activation path. Any other device gets
        // its handlers removed and a silent off and clear.
        CommonUtils.RunOnUIThread(() =>
        {
            if (message.Value.outputDeviceBaseId == BaseId)
            {
                UpdateSelectedEqualizerSilently(EqualizerList.FirstOrDefault(e =>
                    e.Guid == _audioStorageData.AudioEngineCommonPreset.SelectedOutputEqualizerPresetGuid));
                RegisterAudioEngineMessages();
                GetBasicInfo();
            }
            else
            {
                UnregisterAudioEngineMessages();
                UpdateIsEqualizerEnabledSilently(false);
                UpdateSelectedEqualizerSilently(null);
            }
        });
    }

    /// <summary>
    /// Runs from the generated setter for user-driven changes only. Silent updates and virtual
    /// devices return at once.
    /// </summary>
    async partial void OnIsEqualizerEnabledChanged(bool oldValue, bool newValue)
    {
        if (_ignoreIsEqualizerEnabledUpdate || CommonUtils.IsVirtualDevice(BaseId))
            return;

        // 当前输出设备不是本设备时，恢复原状态
        var deviceId = await _audioEngineManager.GetOutputDeviceBaseId();
        // When this is not the current output device, a silent revert to oldValue is posted, so
        // the toggle snaps back without reaching the engine.
        if (deviceId != BaseId)
        {
            Dispatcher.UIThread.Post(() =>
            {
                UpdateIsEqualizerEnabledSilently(oldValue);
            });
            return;
        }

        // Both EQ kinds are switched to the same value, and both stored flags follow, before
        // saving.
        await _audioEngineManager.SetOutputEqualizerStateAsync(newValue);
        await _audioEngineManager.SetOutputParametricEQState(newValue);
        _audioStorageData.AudioEngineCommonPreset.IsOutputSimpleEqualizerEnabled = newValue;
        _audioStorageData.AudioEngineCommonPreset.IsOutputParametricEqualizerEnabled = newValue;
        //持久化
        StorageCenter.Instance.SaveAppStorage();
    }

    /// <summary>
    /// Applies the preset (null included) and syncs the list to storage. It then stores the Guid,
    /// or null when cleared, and saves. Unlike the enable hook, it does not compare BaseId with the
    /// engine's output device.
    /// </summary>
    async partial void OnSelectedEqualizerChanged(IEqualizerPreset? oldValue, IEqualizerPreset? newValue)
    {
        if (_ignoreSelectedEqualizerUpdate || CommonUtils.IsVirtualDevice(BaseId))
            return;

        await _audioEngineManager.ApplyOutputEqualizerPresetAsync(newValue);
        MergeEqualizerListToStorage();

        // Posted to a later dispatcher turn, so the multi-selection collapses to newValue after
        // the apply.
        Dispatcher.UIThread.Post(() =>
        {
            UpdateSelectedEqualizerSilently(newValue);
        });

        _audioStorageData.AudioEngineCommonPreset.SelectedOutputEqualizerPresetGuid = newValue?.Guid;
        //持久化
        StorageCenter.Instance.SaveAppStorage();
    }

    #region ViewModel交互逻辑

    [RelayCommand]
    public void ShowEqualizerPicker()
    {
        IsShowEqualizerPicker = true;
    }

    [RelayCommand]
    public void EqualizerPickerSelected(object? payload)
    {
        if (IsAdvancedEqualizerSelected is { } value && value)
        {
            // The new preset joins EqualizerList at once. It reaches storage only on the next
            // MergeEqualizerListToStorage call.
            var newEqualizerPreset = CreateNewParametricEqualizerPreset();
            EqualizerList.Add(newEqualizerPreset);
            // The gain range is looked up under the OutputParametric key, and the message is sent
            // with BaseId as its token.
            WeakReferenceMessenger.Default.Send(new NavigateDeviceContentOverlayMessage
            {
                OverlayViewModel = AudioParametricEqualizerEditViewModel.Create(BaseId, EqualizerList,
                    newEqualizerPreset, _audioConfiguration.GetSupportedEqualizerGainRanges()[EqualizerType.OutputParametric]),
                IsShowTab = false
            }, BaseId);
        }
        else
        {
            // 处理"标准"选项的逻辑，默认为新建10段预设
            var newEqualizerPreset = CreateNewSimpleEqualizerPreset();
            EqualizerList.Add(newEqualizerPreset);
            WeakReferenceMessenger.Default.Send(new NavigateDeviceContentOverlayMessage
            {
                OverlayViewModel = AudioSimpleEqualizerEditViewModel.Create(BaseId, EqualizerList,
                    newEqualizerPreset, _audioConfiguration.GetSupportedEqualizerGainRanges()[EqualizerType.OutputSimple], true, true),
                IsShowTab = false
            }, BaseId);
        }
    }
    
    [RelayCommand]
    public void EditSoftwareEQPreset(IEqualizerPreset target)
    {
        // Only the two software output types open an editor; every other type does nothing.
        switch (target.EqualizerType)
        {
            case EqualizerType.OutputSimple:
                WeakReferenceMessenger.Default.Send(new NavigateDeviceContentOverlayMessage
                {
                    OverlayViewModel = AudioSimpleEqualizerEditViewModel.Create(BaseId, EqualizerList, target, 
                        _audioConfiguration.GetSupportedEqualizerGainRanges()[EqualizerType.OutputSimple], true, true),
                    IsShowTab = false
                }, BaseId);
                break;
            case EqualizerType.OutputParametric:
                WeakReferenceMessenger.Default.Send(new NavigateDeviceContentOverlayMessage
                {
                    OverlayViewModel = AudioParametricEqualizerEditViewModel.Create(BaseId, EqualizerList, target, 
                        _audioConfiguration.GetSupportedEqualizerGainRanges()[EqualizerType.OutputParametric]),
                    IsShowTab = false
                }, BaseId);
                break;
        }
    }

    [RelayCommand]
    public void DeleteSoftwareEQPreset(IEqualizerPreset target)//可删除多选，此时传入的target为最后点击的
    {
        // 获取要删除的预设列表：多选时使用SelectedEqualizers，否则仅删除目标项
        var presetsToDelete = SelectedEqualizers.Contains(target) ? SelectedEqualizers.ToList() : [target];
        foreach (var preset in presetsToDelete)
        {
            EqualizerList.Remove(preset);
        }
        // 清空多选列表并更新SelectedEqualizer为保底项
        SelectedEqualizers.Clear();
        // This non-silent assignment runs the change hook, which applies the fallback to the
        // engine.
        SelectedEqualizer = EqualizerList.FirstOrDefault();
        
        Dispatcher.UIThread.Post(() =>
        {
            UpdateSelectedEqualizerSilently(SelectedEqualizer);
        });

        // 更新AudioStorageData的EqualizerPresets属性
        MergeEqualizerListToStorage();
        //持久化
        StorageCenter.Instance.SaveAppStorage();
    }
    #endregion

    /// <summary>
    /// 创建新的软件EQ预设
    /// </summary>
    private IEqualizerPreset CreateNewSimpleEqualizerPreset()
    {
        // The name number counts existing presets of the same type. For example, two OutputSimple
        // presets give the suffix 3.
        var defaultBands = GeneralEqualizerPreset.GetDefault10BandsEqualizerCollection();
        
        return new GeneralEqualizerPreset
        {
            Name = $"{Resources.NewSimplePreset} {EqualizerList.Count(x => x.EqualizerType == EqualizerType.OutputSimple) + 1}",
            EqualizerType = EqualizerType.OutputSimple,
            BandsCollection = new ObservableCollection<ObservableCollection<EqualizerBand>> { defaultBands }
        };
    }

    /// <summary>
    /// 创建新的参数EQ预设
    /// </summary>
    private IEqualizerPreset CreateNewParametricEqualizerPreset()
    {
        // Parametric presets also start from the default 10-band collection.
        var defaultBands = GeneralEqualizerPreset.GetDefault10BandsEqualizerCollection();
        
        return new GeneralEqualizerPreset
        {
            Name = $"{Resources.NewParametricPreset} {EqualizerList.Count(x => x.EqualizerType == EqualizerType.OutputParametric) + 1}",
            EqualizerType = EqualizerType.OutputParametric,
            BandsCollection = new ObservableCollection<ObservableCollection<EqualizerBand>> { defaultBands }
        };
    }

    /// <summary>
    /// 同步 EqualizerList 到 AudioStorageData.EqualizerPresets
    /// </summary>
    private void MergeEqualizerListToStorage()
    {
        // 转换当前 EqualizerList（软件 EQ + 参数 EQ 均合并到历史预设）
        var currentEqPresetGuids = EqualizerList
            .Where(p => p.EqualizerType == EqualizerType.OutputSimple
                        || p.EqualizerType == EqualizerType.OutputParametric)
            .Select(p => p.Guid)
            .ToHashSet();
        
        // 找出当前 EqualizerList 中的新项，添加到 AudioStorageData.EqualizerPresets
        var storageEqPresetGuids = _audioStorageData.EqualizerPresets
            .Where(p => p.EqualizerType == EqualizerType.OutputSimple
                        || p.EqualizerType == EqualizerType.OutputParametric)
            .Select(p => p.Guid)
            .ToHashSet();
        
        // Presets are matched by Guid only. A stored preset with the same Guid is kept as is, and
        // only missing output presets are added.
        foreach (var preset in EqualizerList)
        {
            if (!storageEqPresetGuids.Contains(preset.Guid) 
                && (preset.EqualizerType == EqualizerType.OutputSimple 
                    || preset.EqualizerType == EqualizerType.OutputParametric))
            {
                _audioStorageData.EqualizerPresets.Add(preset);
            }
        }
        
        // 找出 AudioStorageData.EqualizerPresets 中已被删除的项，从存储中移除
        var presetsToRemove = _audioStorageData.EqualizerPresets
            .Where(p => (p.EqualizerType == EqualizerType.OutputSimple
                         || p.EqualizerType == EqualizerType.OutputParametric) 
                        && !currentEqPresetGuids.Contains(p.Guid))
            .ToList();
        
        // The removals are collected into a list first, so the collection being enumerated is not
        // modified during the loop. Presets of other types in storage are never removed. For
        // example, list {A, B} and storage {A, C, X (onboard)} ends as {A, X, B}.
        foreach (var preset in presetsToRemove)
        {
            _audioStorageData.EqualizerPresets.Remove(preset);
        }
    }

    /// <summary>
    /// 从 AudioStorageData 中提取和初始化 UI 专用的 EqualizerList
    /// </summary>
    private void FetchEqualizerListFromAudioStorage()
    {
        // Replaces the collection instance rather than refilling it, so any holder of the old
        // instance keeps the old one.
        EqualizerList = new ObservableCollection<IEqualizerPreset>(
            _audioStorageData.EqualizerPresets.Where(p => 
                p.EqualizerType == EqualizerType.OutputSimple    // 输出均衡器类型
                || p.EqualizerType == EqualizerType.OutputParametric));
    }
    #region 构建方法

    /// <summary>
    /// The private constructor loads the list first; the object initializer then sets BaseId,
    /// before any activation.
    /// </summary>
    public static AudioEngineOutputFeatureController Create(ulong baseId, IAudioConfiguration audioConfiguration, AudioStorageData audioStorage) =>
        new(audioConfiguration, audioStorage) { BaseId = baseId};

    #endregion

}
