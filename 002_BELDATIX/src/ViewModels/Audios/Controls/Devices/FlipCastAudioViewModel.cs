/*
 * Keeps a device tab's input and output volume, mute and balance level in step between the UI, the
 * system audio endpoints and the device's settings channel. Create builds it with the device's
 * audio configuration and an input feature controller; activation hooks endpoint, device
 * notification and driver installation events, and deactivation unhooks them. Incoming values go
 * through the Update...Silently helpers on the UI thread, which raise an ignore flag so the
 * matching On...Changed handler does not write them back. User changes flow the other way: volumes
 * are written after a 50 ms debounce, while mute and balance are written at once.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Avalonia;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Google.FlatBuffers;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Configurations;
using BELDATIX.Extensions;
using BELDATIX.FeatureControllers;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.Messages.Drivers;
using BELDATIX.Models.Storages.Audios;
using BELDATIX.Platform.Services.Audio;
using Splat;
using CommunicationHub;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Audios.Controls.Devices;

public partial class FlipCastAudioViewModel : ObservableRecipient, IDeviceTabViewModel
{
    /// <summary>
    /// Identifies the device; OnReceivedDeviceNotificationMessage drops any message whose BaseId
    /// differs, and settings reads and writes are addressed with it.
    /// </summary>
    [ObservableProperty]
    private ulong _baseId;

    [ObservableProperty]
    private int _inputVolume;

    [ObservableProperty]
    private bool _inputMuted;

    [ObservableProperty]
    private bool _isEnableInputControl;

    [ObservableProperty]
    private int _outputVolume;

    [ObservableProperty]
    private bool _outputMuted;

    [ObservableProperty]
    private bool _isEnableOutputControl;

    [ObservableProperty]
    private int _sidetoneVolume;
    [ObservableProperty]
    private bool _sidetoneMuted;
    [ObservableProperty]
    private bool _isEnableSidetoneControl;

    /// <summary>
    /// Starts at 6 and is replaced by the level read in GetBasicInfo or received in a balance
    /// notification.
    /// </summary>
    [ObservableProperty]
    private byte _balanceVolume = 6;

    [ObservableProperty]
    private AudioEngineInputFeatureController _inputFeatureController;

    private readonly IAudioService _audioService;
    private readonly CommunicationHubManager _communicationHubManager;
    private readonly IAudioConfiguration _audioConfiguration;
    /// <summary>
    /// Lock taken by RefreshAudioEndpoints while it clears and re-fills _inputEndpointSnapshot.
    /// </summary>
    private readonly object _endpointSnapshotGuard = new();
    private AudioEndpoint _inputEndpointSnapshot;
    /// <summary>
    /// Shared by the input, output and sidetone volume handlers; StartOrResetDelayUpdateTimer
    /// replaces it on each change.
    /// </summary>
    private Timer _delayUpdateTimer;

    /// <summary>
    /// Each ignore flag is true only while an Update...Silently helper assigns its property, so the
    /// generated change handler returns early and the value is not written back to the system or
    /// device.
    /// </summary>
    private bool _ignoreInputVolumeUpdate;
    private bool _ignoreInputMutedUpdate;
    private bool _ignoreOutputVolumeUpdate;
    private bool _ignoreOutputMutedUpdate;
    private bool _ignoreSidetoneVolumeUpdate;
    private bool _ignoreSidetoneMutedUpdate;
    private bool _ignoreIsBalanceVolumeUpdate;

    /// <summary>
    /// Minimum and maximum are equal, so the tab has a fixed size.
    /// </summary>
    public Size MinSize => new(604, 296);

    public Size MaxSize => new(604, 296);
    public FlipCastAudioViewModel()
    {
        _audioService = AppLocator.Current.GetService<IAudioService>();
        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
    }

    /// <summary>
    /// Chains to the parameterless constructor so the services are resolved before the audio
    /// configuration is stored.
    /// </summary>
    private FlipCastAudioViewModel(IAudioConfiguration audioConfiguration) : this()
    {
        _audioConfiguration = audioConfiguration;
    }

    /// <summary>
    /// Resolves the model's audio configuration once and hands it both to the new view model and to
    /// the input feature controller, so both match endpoints by the same product id.
    /// </summary>
    public static FlipCastAudioViewModel Create(DeviceInformation deviceInformation, AudioStorageData audioStorage)
    {
        var deviceAudioConfiguration = deviceInformation.DeviceModel.GetDeviceAudioConfiguration();
        var inputFeatureController = AudioEngineInputFeatureController.Create(deviceInformation.BaseId, deviceAudioConfiguration, audioStorage);
        return new FlipCastAudioViewModel(deviceAudioConfiguration)
        {
            BaseId = deviceInformation.BaseId,
            InputFeatureController = inputFeatureController
        };
    }

    /// <summary>
    /// Hooks every event source first and then pulls current state, so changes reported while
    /// GetBasicInfo runs still reach the handlers.
    /// </summary>
    protected override void OnActivated()
    {
        base.OnActivated();
        _audioService.OnEndpointsChanged += AudioServiceOnEndpointsChanged;
        _audioService.OnEndpointVolumeChanged += AudioServiceOnEndpointVolumeChanged;
        _communicationHubManager.OnReceivedNotificationMessage += OnReceivedDeviceNotificationMessage;
        WeakReferenceMessenger.Default.Register<DriverInstallationResultMessage>(this,
            OnReceivedDriverInstallationResultMessage);
        InputFeatureController.IsActive = true;
        GetBasicInfo();
    }

    /// <summary>
    /// Unhooks everything OnActivated hooked, in the same order, and switches the input feature
    /// controller off.
    /// </summary>
    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        _audioService.OnEndpointsChanged -= AudioServiceOnEndpointsChanged;
        _audioService.OnEndpointVolumeChanged -= AudioServiceOnEndpointVolumeChanged;
        _communicationHubManager.OnReceivedNotificationMessage -= OnReceivedDeviceNotificationMessage;
        WeakReferenceMessenger.Default.Unregister<DriverInstallationResultMessage>(this);
        InputFeatureController.IsActive = false;
    }

    /// <summary>
    /// Only system-triggered changes on endpoints with the configured product id are mirrored;
    /// changes made by this view model arrive with triggerBySystem false and are ignored, so a
    /// write does not echo back into the UI.
    /// </summary>
    private void AudioServiceOnEndpointVolumeChanged(AudioEndpoint endpoint, bool muted, int volume, bool triggerBySystem)
    {
        if (endpoint is null) return;

        if (triggerBySystem && endpoint.ProductId == _audioConfiguration.AudioInputEndpointProductId)
            CommonUtils.RunOnUIThread(() =>
            {
                switch (endpoint.Type)
                {
                    case AudioEndpointType.Output:
                        UpdateOutputMutedSilently(muted);
                        UpdateOutputVolumeSilently(volume);
                        break;
                    case AudioEndpointType.Input:
                        UpdateInputMutedSilently(muted);
                        UpdateInputVolumeSilently(volume);
                        break;
                }
            });
    }

    /// <summary>
    /// Any endpoint change re-reads everything, because endpoints for the device may have appeared
    /// or gone.
    /// </summary>
    private void AudioServiceOnEndpointsChanged()
    {
        GetBasicInfo();
    }


    /// <summary>
    /// Flag, assign, clear all run in one UI-thread callback; the generated setter calls
    /// OnInputVolumeChanged synchronously, so the flag is still set when the handler checks it.
    /// </summary>
    private void UpdateInputVolumeSilently(int volume)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreInputVolumeUpdate = true;
            InputVolume = volume;
            _ignoreInputVolumeUpdate = false;
        });
    }

    private void UpdateInputMutedSilently(bool muted)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreInputMutedUpdate = true;
            InputMuted = muted;
            _ignoreInputMutedUpdate = false;
        });
    }

    private void UpdateOutputVolumeSilently(int volume)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreOutputVolumeUpdate = true;
            OutputVolume = volume;
            _ignoreOutputVolumeUpdate = false;
        });
    }

    private void UpdateOutputMutedSilently(bool muted)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreOutputMutedUpdate = true;
            OutputMuted = muted;
            _ignoreOutputMutedUpdate = false;
        });
    }

    /// <summary>
    /// Used for balance values arriving from notifications or the settings read, so
    /// OnBalanceVolumeChanged does not send them straight back to the device.
    /// </summary>
    private void UpdateIsBalanceVolumeChangedSilently(byte value)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreIsBalanceVolumeUpdate = true;
            BalanceVolume = value;
            _ignoreIsBalanceVolumeUpdate = false;
        });
    }

    /// <summary>
    /// A finished driver installation can change which endpoints exist, so the full state is read
    /// again.
    /// </summary>
    private void OnReceivedDriverInstallationResultMessage(
        object recipient,
        DriverInstallationResultMessage message)
    {
        GetBasicInfo();
    }

    /// <summary>
    /// The payload is a FlatBuffers Message; only BalanceLevelChangedNotification is acted on, and
    /// its level is shown without being written back.
    /// </summary>
    private void OnReceivedDeviceNotificationMessage(Notification notificaiton, byte[] payload)
    {
        var buffer = new ByteBuffer(payload);
        var message = Message.GetRootAsMessage(buffer);
        if (message.BaseId != BaseId) return;
        if (notificaiton == Notification.BalanceLevelChangedNotification)
        {
            var balanceNotification = message.ActionAsIncomingNotification().NotificationAsBalanceLevelChangedNotification();
            UpdateIsBalanceVolumeChangedSilently(balanceNotification.Level);
        }
    }

    /// <summary>
    /// Runs the endpoint scan and the settings read on a worker thread; UI property changes are
    /// marshalled back through the silent helpers.
    /// </summary>
    private async void GetBasicInfo()
    {
        await Task.Run(() =>
        {
            RefreshAudioEndpoints();
            var audioConfigurationOption = _communicationHubManager.GetGenericAudioSettingsConfiguration(BaseId);
            if (audioConfigurationOption != null)
            {
                // The settings report the balance level as BalanceVolume holds it, as the
                // notification and the write take it.
                UpdateIsBalanceVolumeChangedSilently(Convert.ToByte(audioConfigurationOption.Value.BalanceLevel));
            }
        });
    }

    /// <summary>
    /// Reads only the first input and first output endpoint whose product id matches the
    /// configuration. Example: two matching inputs and one output give the first input's volume and
    /// mute, and both enable flags become true. A virtual device returns before the enable flags
    /// are touched, so they keep their previous values.
    /// </summary>
    private void RefreshAudioEndpoints()
    {
        var inputEndpointFound = false;
        var outputEndpointFound = false;
        if (CommonUtils.IsVirtualDevice(BaseId)) return;
        var audioEndpoints = _audioService.GetAudioEndpoints().FindAll(x => x.ProductId == _audioConfiguration.AudioInputEndpointProductId);
        lock (_endpointSnapshotGuard)
        {
            // Cleared first so the snapshot stays null when no matching input is found.
            _inputEndpointSnapshot = null;
            foreach (var endpoint in audioEndpoints)
            {
                if (endpoint.Type == AudioEndpointType.Input && inputEndpointFound == false)
                {
                    inputEndpointFound = true;
                    _inputEndpointSnapshot = endpoint;
                    if (endpoint.Id is null) break;
                    UpdateInputVolumeSilently(_audioService.GetVolume(endpoint.Id));
                    // A null mute state leaves the shown mute value as it was.
                    var muted = _audioService.GetMuteState(endpoint.Id);
                    if (muted != null)
                        UpdateInputMutedSilently((bool)muted);
                }

                if (endpoint.Type == AudioEndpointType.Output && outputEndpointFound == false)
                {
                    outputEndpointFound = true;
                    if (endpoint.Id is null) break;
                    UpdateOutputVolumeSilently(_audioService.GetVolume(endpoint.Id));
                    var muted = _audioService.GetMuteState(endpoint.Id);
                    if (muted != null)
                        UpdateOutputMutedSilently((bool)muted);
                }
            }
        }

        // Set after the scan so the controls reflect whether each endpoint kind was found in this
        // pass.
        CommonUtils.RunOnUIThread(() =>
        {
            IsEnableOutputControl = outputEndpointFound;
            IsEnableInputControl = inputEndpointFound;
        });
    }

    /// <summary>
    /// Stops any pending timer and starts a new one that fires once after 50 ms, so only the last
    /// change in a burst runs. Example: drag steps 30, 31, 32 less than 50 ms apart write only 32.
    /// </summary>
    private void StartOrResetDelayUpdateTimer(TimerCallback callback)
    {
        _delayUpdateTimer?.Change(Timeout.Infinite, Timeout.Infinite);
        _delayUpdateTimer = new (callback, null, 50, 0);
    }

    /// <summary>
    /// newValue is captured by the timer callback, so the value written is the one from the last
    /// change before the timer fired.
    /// </summary>
    partial void OnInputVolumeChanged(int oldValue, int newValue)
    {
        if (_ignoreInputVolumeUpdate) return;

        StartOrResetDelayUpdateTimer(_ =>
        {
            CommonUtils.RunOnUIThread(() =>
            {
                if (CommonUtils.IsVirtualDevice(BaseId)) return;
                // The endpoint is looked up again at write time rather than taken from the
                // snapshot, so a removed endpoint is skipped.
                var endpoint = _audioService?.GetAudioEndpoints()
                    .Find(d => d.ProductId == _audioConfiguration.AudioInputEndpointProductId && d.Type == AudioEndpointType.Input);
                if (endpoint == null) return;
                if (!string.IsNullOrEmpty(endpoint.Id))
                {
                    _audioService.SetVolume(endpoint.Id, newValue);
                }
                // Volume 0 shows the input as muted and any other value as unmuted, without
                // calling SetMuteState.
                UpdateInputMutedSilently(newValue == 0);
            });
        });
    }

    /// <summary>
    /// Unlike volume, mute is written immediately, with no debounce.
    /// </summary>
    partial void OnInputMutedChanged(bool oldValue, bool newValue)
    {
        if (_ignoreInputMutedUpdate) return;
        if (CommonUtils.IsVirtualDevice(BaseId)) return;

        var endpoint = _audioService?.GetAudioEndpoints().Find(d => d.ProductId == _audioConfiguration.AudioInputEndpointProductId && d.Type == AudioEndpointType.Input);
        if (endpoint == null) return;
        if (!string.IsNullOrEmpty(endpoint.Id))
        {
            _audioService.SetMuteState(endpoint.Id, newValue);
        }
    }

    partial void OnOutputVolumeChanged(int oldValue, int newValue)
    {
        if (_ignoreOutputVolumeUpdate) return;

        StartOrResetDelayUpdateTimer(_ =>
        {
            CommonUtils.RunOnUIThread(() =>
            {
                if (CommonUtils.IsVirtualDevice(BaseId)) return;
                var endpoint = _audioService?.GetAudioEndpoints()
                    .Find(d => d.ProductId == _audioConfiguration.AudioInputEndpointProductId && d.Type == AudioEndpointType.Output);
                if (endpoint == null) return;
                if (!string.IsNullOrEmpty(endpoint.Id))
                {
                    _audioService.SetVolume(endpoint.Id, newValue);
                }
                // Mirrors the input rule: volume 0 shows output as muted.
                UpdateOutputMutedSilently(newValue == 0);
            });
        });
    }

    partial void OnOutputMutedChanged(bool oldValue, bool newValue)
    {
        if (_ignoreOutputMutedUpdate) return;
        if (CommonUtils.IsVirtualDevice(BaseId)) return;

        var endpoint = _audioService?.GetAudioEndpoints().Find(d => d.ProductId == _audioConfiguration.AudioInputEndpointProductId && d.Type == AudioEndpointType.Output);
        if (endpoint == null) return;
        if (!string.IsNullOrEmpty(endpoint.Id))
        {
            _audioService.SetMuteState(endpoint.Id, newValue);
        }
    }

    /// <summary>
    /// Skipped for values arriving from the device, so only user changes reach
    /// SetGenericAudioSettingsConfiguration.
    /// </summary>
    partial void OnBalanceVolumeChanged(byte oldValue, byte newValue)
    {
        if (_ignoreIsBalanceVolumeUpdate) return;
        // The value is written as read, so a read followed by a write keeps the stored level.
        _communicationHubManager.SetGenericAudioSettingsConfiguration(BaseId, new CommunicationHubManager.AudioConfiguration()
        {
            BalanceLevel = newValue
        });
    }


    /// <summary>
    /// Uses the same shared debounce timer as the other volume handlers.
    /// </summary>
    partial void OnSidetoneVolumeChanged(int oldValue, int newValue)
    {
        if (_ignoreSidetoneVolumeUpdate) return;

        StartOrResetDelayUpdateTimer(_ =>
        {
            CommonUtils.RunOnUIThread(() =>
            {
            });
        });
    }

    /// <summary>
    /// Returns early for silent updates like the other mute handlers.
    /// </summary>
    partial void OnSidetoneMutedChanged(bool oldValue, bool newValue)
    {
        if (_ignoreSidetoneMutedUpdate) return;
    }
}
