/*
 * Backs a fixed-size panel of spatial-audio settings for one device, identified by BaseId, and
 * keeps it in step with the audio engine in both directions. Engine values arrive as messenger
 * messages and are written through the Update...Silently methods, whose guard flags stop the
 * generated change hooks from sending them straight back. User edits reach the hooks, which write
 * to AudioEngineManager and to the shared spatial storage and then save app storage; experience,
 * distance and the widths first pass through a 50 ms one-shot timer. Engine messages and the 200
 * ms channel-count poll run only while this device is the engine's output device, and this class
 * makes no engine calls for a virtual device.
 */
using Avalonia;
using Avalonia.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Controls.Composed.Audio;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.Messages.AudioEngine;
using BELDATIX.Messages.Audios;
using BELDATIX.Models.Storages.Audios;
using Serilog;
using Splat;
using System;
using System.Threading;
using Timer = System.Threading.Timer;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Audios.Controls;

public partial class AudioEngineSpatialControlViewModel : ObservableRecipient, IDeviceTabViewModel
{
    [ObservableProperty]
    private ulong _baseId;
    [ObservableProperty]
    private bool _spatialState;
    [ObservableProperty]
    private int _outputExperience;
    [ObservableProperty]
    private float _outputDistance;
    [ObservableProperty]
    private double _spatialFrontWidth = 0.5;
    [ObservableProperty]
    private double _spatialRearWidth = 0.5;
    [ObservableProperty]
    private SpatialSoundType _spatialSoundOutputType;
    [ObservableProperty]
    private SpatialSoundType _spatialSoundInputType;

    private readonly AudioEngineManager _audioEngineManager;
    private readonly AudioEngineSpatialStorageData _spatialStorage;
    /// <summary>
    /// Each flag is true only while its Update...Silently method assigns the property, so the
    /// matching change hook sees it and skips the engine write and the storage save.
    /// </summary>
    private bool _isUpdatingSpatialState;
    private bool _isUpdatingOutputExperience;
    private bool _isUpdatingOutputDistance;
    private bool _isUpdatingSpatialWidthControl;
    /// <summary>
    /// A single one-shot debounce timer is shared by the experience, distance and both width hooks,
    /// so a newer change to any of them replaces the pending callback.
    /// </summary>
    private Timer? _delayUpdateTimer;
    /// <summary>
    /// Ticks on the UI thread and polls channel counts every 200 ms while this device is the output
    /// device.
    /// </summary>
    private DispatcherTimer? _pollingTimer;

    /// <summary>
    /// Leaves _spatialStorage unset; Create is the path that supplies both the storage and BaseId.
    /// </summary>
    public AudioEngineSpatialControlViewModel()
    {
        _audioEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, AudioEngineManager>();
    }

    private AudioEngineSpatialControlViewModel(AudioEngineSpatialStorageData spatialStorage)
            : this()
    {
        _spatialStorage = spatialStorage;
    }

    /// <summary>
    /// The device-changed and advanced-edit handlers are registered before the virtual-device check
    /// and the await, so they stay active in every case. The advanced-edit handler is keyed by the
    /// BaseId token, so only messages sent for this device reach it.
    /// </summary>
    protected override async void OnActivated()
    {
        base.OnActivated();
        
        WeakReferenceMessenger.Default.Register<AudioEngineDeviceChangedMessage>(this, OnReceivedAudioEngineDeviceChangedMessage);
        WeakReferenceMessenger.Default.Register<AdvancedSpatialEditCompletedMessage, ulong>(this, BaseId, OnReceivedAdvancedSpatialEditCompletedMessage);

        if (CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }
        
        var outputDeviceBaseId = await _audioEngineManager.GetOutputDeviceBaseId();
        // When another device is the engine output, the toggle is shown off without writing to the
        // engine, and no engine messages or polling are started.
        if (outputDeviceBaseId != BaseId)
        {
            UpdateSpatialStateSilently(false);
            return;
        }

        RegisterAudioEngineMessages();
        GetBasicInfo();
        InitializePollingTimer();
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        
        WeakReferenceMessenger.Default.Unregister<AudioEngineDeviceChangedMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AdvancedSpatialEditCompletedMessage>(this);

        UnregisterAudioEngineMessages();
        UninitializePollingTimer();
    }

    private void OnReceivedSpatialStateMessage(object recipient, AudioEngineSpatialStateMessage message)
    {
        UpdateSpatialStateSilently(message.Value);
    }

    private void OnReceivedOutputExperienceMessage(object recipient, AudioEngineOutputExperienceMessage message)
    {
        UpdateOutputExperienceSilently(message.Value);
    }

    private void OnReceivedOutputDistanceMessage(object recipient, AudioEngineOutputDistanceMessage message)
    {
        UpdateOutputDistanceSilently(message.Value);
    }

    private void OnReceivedSpatialWidthControlMessage(object recipient, AudioEngineSpatialWidthControlMessage message)
    {
        UpdateSpatialWidthControlSilently(message.Value);
    }

    /// <summary>
    /// The input type is derived from the first count alone, and the output type from both counts.
    /// </summary>
    private void OnReceivedProcessingChannelCountsMessage(object recipient, AudioEngineProcessingChannelCountsMessage message)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            SpatialSoundInputType = CommonUtils.ConvertAudioEngineInputWidthToSpatialSoundType(message.Value.Item1);
            SpatialSoundOutputType = CommonUtils.ConvertAudioEngineOutputWidthToSpatialSoundType(message.Value.Item1, message.Value.Item2);
        });
    }

    /// <summary>
    /// Item1 carries the id of the new output device. If it is this device, the panel subscribes
    /// again, re-reads the values and polls. Otherwise it unsubscribes, shows spatial off and both
    /// sound types as None, and stops polling, all without writing to the engine.
    /// </summary>
    private void OnReceivedAudioEngineDeviceChangedMessage(object recipient, AudioEngineDeviceChangedMessage message)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            if (message.Value.Item1 == BaseId)
            {
                RegisterAudioEngineMessages();
                GetBasicInfo();
                InitializePollingTimer();
            }
            else
            {
                UnregisterAudioEngineMessages();
                UpdateSpatialStateSilently(false);
                SpatialSoundOutputType = SpatialSoundType.None;
                SpatialSoundInputType = SpatialSoundType.None;
                UninitializePollingTimer();
            }
        });
    }

    /// <summary>
    /// Example: the engine reports true while SpatialState is false. The flag is set, the setter
    /// raises OnSpatialStateChanged, which returns at once, and then the flag is cleared. The
    /// assignment and the reset share one UI-thread callback, so no user change can land between
    /// them.
    /// </summary>
    private void UpdateSpatialStateSilently(bool value)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingSpatialState = true;
            SpatialState = value;
            _isUpdatingSpatialState = false;
        });
    }

    private void UpdateOutputExperienceSilently(int experience)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingOutputExperience = true;
            OutputExperience = experience;
            _isUpdatingOutputExperience = false;
        });
    }

    private void UpdateOutputDistanceSilently(float distance)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingOutputDistance = true;
            OutputDistance = distance;
            _isUpdatingOutputDistance = false;
        });
    }

    /// <summary>
    /// Both widths are assigned under one flag, so neither width hook queues a write of the pair.
    /// </summary>
    private void UpdateSpatialWidthControlSilently((float, float) value)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingSpatialWidthControl = true;
            SpatialFrontWidth = value.Item1;
            SpatialRearWidth = value.Item2;
            _isUpdatingSpatialWidthControl = false;
        });
    }

    private void OnReceivedAdvancedSpatialEditCompletedMessage(object recipient, AdvancedSpatialEditCompletedMessage message)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            GetBasicInfo();
        });
    }

    /// <summary>
    /// Unregisters first because WeakReferenceMessenger throws when a recipient registers twice for
    /// the same message type. That would happen when activation and a device-changed message both
    /// call this.
    /// </summary>
    private void RegisterAudioEngineMessages()
    {
        UnregisterAudioEngineMessages();
        WeakReferenceMessenger.Default.Register<AudioEngineSpatialStateMessage>(this, OnReceivedSpatialStateMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineOutputExperienceMessage>(this, OnReceivedOutputExperienceMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineOutputDistanceMessage>(this, OnReceivedOutputDistanceMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineSpatialWidthControlMessage>(this, OnReceivedSpatialWidthControlMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineProcessingChannelCountsMessage>(this, OnReceivedProcessingChannelCountsMessage);
    }

    private void UnregisterAudioEngineMessages()
    {
        WeakReferenceMessenger.Default.Unregister<AudioEngineSpatialStateMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineOutputExperienceMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineOutputDistanceMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineSpatialWidthControlMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineProcessingChannelCountsMessage>(this);
    }

    /// <summary>
    /// Asks the engine for each value in turn. The awaited results are not read, so within this
    /// class the properties change only through the registered message handlers or through the UI.
    /// </summary>
    private async void GetBasicInfo()
    {
        if (CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }

        await _audioEngineManager.GetSpatialStateAsync();
        await _audioEngineManager.GetOutputExperienceAsync();
        await _audioEngineManager.GetOutputDistanceAsync();
        await _audioEngineManager.GetSpatialWidthControlAsync();
        await _audioEngineManager.GetProcessingChannelCountsAsync();
    }

    /// <summary>
    /// Stops any pending timer and starts a new one that fires once after 50 ms (period 0).
    /// Example: changes at 0, 20 and 40 ms leave only the 40 ms callback, which runs at 90 ms. The
    /// callback runs on a thread-pool thread, which is why the hooks move their work back to the UI
    /// thread.
    /// </summary>
    private void StartOrResetDelayUpdateTimer(TimerCallback callback)
    {
        _delayUpdateTimer?.Change(Timeout.Infinite, Timeout.Infinite);
        _delayUpdateTimer = new Timer(callback,
            null,
            50,
            0);
    }

    /// <summary>
    /// Removes any earlier timer first, so repeated activations or device-changed messages leave a
    /// single poll running.
    /// </summary>
    private void InitializePollingTimer()
    {
        UninitializePollingTimer();
        _pollingTimer = new DispatcherTimer();
        _pollingTimer.Interval = TimeSpan.FromMilliseconds(200);
        _pollingTimer.Tick += OnPollingTimerTick;
        _pollingTimer.Start();
    }

    private void UninitializePollingTimer()
    {
        if (_pollingTimer is not null)
        {
            _pollingTimer.Stop();
            _pollingTimer.Tick -= OnPollingTimerTick;
            _pollingTimer = null;
        }
    }

    private async void OnPollingTimerTick(object? sender, EventArgs e)
    {
        if (CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }

        await _audioEngineManager.GetProcessingChannelCountsAsync();
    }

    /// <summary>
    /// Storage goes in through the constructor and BaseId through the initializer, so both are set
    /// before activation reads them.
    /// </summary>
    public static AudioEngineSpatialControlViewModel Create(DeviceInformation deviceInfo, AudioEngineSpatialStorageData spatialStorage)
    {
        return new AudioEngineSpatialControlViewModel(spatialStorage)
        {
            BaseId = deviceInfo.BaseId
        };
    }

    [RelayCommand]
    public void ShowAdvancedSpatialView()
    {
        // The overlay gets the same storage object, and the message is sent under the BaseId
        // token. When the edit completes, the edit-completed handler re-reads the engine values.
        WeakReferenceMessenger.Default.Send(new NavigateDeviceContentOverlayMessage
        {
            OverlayViewModel = AudioAdvancedSpatialViewModel.Create(BaseId, _spatialStorage),
            IsShowTab = false
        }, BaseId);
    }

    /// <summary>
    /// Minimum and maximum are equal, so the panel has a fixed size of 604 by 296.
    /// </summary>
    public Size MinSize => new(604, 296);

    public Size MaxSize => new(604, 296);

    /// <summary>
    /// Checks the output device again at toggle time. If another device is the output, it reverts
    /// the toggle silently to oldValue through a posted UI callback instead of writing. Otherwise
    /// it sets both the general and the chat spatial state before updating storage. Any failure is
    /// logged rather than thrown from this async void hook.
    /// </summary>
    async partial void OnSpatialStateChanged(bool oldValue, bool newValue)
    {
        if (_isUpdatingSpatialState || CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }

        try
        {
            var outputDeviceBaseId = await _audioEngineManager.GetOutputDeviceBaseId();
            if (outputDeviceBaseId != BaseId)
            {
                Dispatcher.UIThread.Post(() =>
                {
                    UpdateSpatialStateSilently(oldValue);
                });
                return;
            }

            await _audioEngineManager.SetSpatialStateAsync(newValue);
            await _audioEngineManager.SetChatSpatialStateAsync(newValue);

            _spatialStorage.IsSpatialEnabled = newValue;
            StorageCenter.Instance.SaveAppStorage();
        }
        catch(Exception ex)
        {
            Log.Error(ex, "An error occurred while OnSpatialStateChanged()");
        }
    }

    /// <summary>
    /// newValue is captured for each change and every change restarts the timer, so while a control
    /// is dragged only the last value reaches the engine and storage.
    /// </summary>
    partial void OnOutputExperienceChanged(int oldValue, int newValue)
    {
        if (_isUpdatingOutputExperience || CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }

        StartOrResetDelayUpdateTimer((obj) =>
        {
            CommonUtils.RunOnUIThread(async () =>
            {
                await _audioEngineManager.SetOutputExperienceAsync(newValue);

                _spatialStorage.SpatialExperience = newValue;
                StorageCenter.Instance.SaveAppStorage();
            });
        });
    }

    partial void OnOutputDistanceChanged(float oldValue, float newValue)
    {
        // The engine's value arrives through UpdateOutputDistanceSilently, so every other change
        // comes from the user.
        if (_isUpdatingOutputDistance || CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }

        StartOrResetDelayUpdateTimer((obj) =>
        {
            CommonUtils.RunOnUIThread(async () =>
            {
                await _audioEngineManager.SetOutputDistanceAsync(newValue);

                _spatialStorage.SpatialDistance = newValue;
                StorageCenter.Instance.SaveAppStorage();
            });
        });
    }

    /// <summary>
    /// The engine call takes both widths, so the rear width is read from the property when the
    /// timer fires. Only the front width is stored, converted from double to float.
    /// </summary>
    partial void OnSpatialFrontWidthChanged(double oldValue, double newValue)
    {
        if (_isUpdatingSpatialWidthControl || CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }

        StartOrResetDelayUpdateTimer((obj) =>
        {
            CommonUtils.RunOnUIThread(async () =>
            {
                await _audioEngineManager.SetSpatialWidthControlAsync(Convert.ToSingle(newValue), Convert.ToSingle(SpatialRearWidth));

                _spatialStorage.SpatialFrontWidth = Convert.ToSingle(newValue);
                StorageCenter.Instance.SaveAppStorage();
            });
        });
    }

    /// <summary>
    /// This mirrors the front-width hook: the front width is read at fire time, and only the rear
    /// width is stored.
    /// </summary>
    partial void OnSpatialRearWidthChanged(double oldValue, double newValue)
    {
        if (_isUpdatingSpatialWidthControl || CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }

        StartOrResetDelayUpdateTimer((obj) =>
        {
            CommonUtils.RunOnUIThread(async () =>
            {
                await _audioEngineManager.SetSpatialWidthControlAsync(Convert.ToSingle(SpatialFrontWidth), Convert.ToSingle(newValue));

                _spatialStorage.SpatialRearWidth = Convert.ToSingle(newValue);
                StorageCenter.Instance.SaveAppStorage();
            });
        });
    }
}
