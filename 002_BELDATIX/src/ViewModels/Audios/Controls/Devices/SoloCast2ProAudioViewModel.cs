/*
 * Presents one device's microphone and playback volume and mute, plus a balance level, as bindable
 * properties, and keeps them in step with the operating system's audio endpoints and with device
 * notifications from the communication hub. On activation it subscribes to endpoint, volume,
 * notification and driver-installation events, then calls GetBasicInfo to load the current state
 * on a worker thread. Values that come from outside are written through the *Silently helpers,
 * which raise an ignore flag so the generated change hooks do not send them back out. Values the
 * user changes go the other way: volume changes are debounced by a shared 50 ms timer before
 * reaching the endpoint, mute changes are applied at once, and balance changes are sent to the hub
 * together with the current volumes and mutes.
 */
using Avalonia;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Configurations;
using BELDATIX.Extensions;
using BELDATIX.FeatureControllers;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages.Drivers;
using BELDATIX.Models.Storages.Audios;
using BELDATIX.Platform.Services.Audio;
using Splat;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BELDATIX.ViewModels.Audios.Controls.Devices;

public partial class SoloCast2ProAudioViewModel : ObservableRecipient, IDeviceTabViewModel
{
    /// <summary>
    /// Min and max are equal, so the tab keeps a fixed size of 604 by 296.
    /// </summary>
    public Size MinSize => new Size(604, 296);
    public Size MaxSize => new Size(604, 296);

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

    /// <summary>
    /// Holds 6 until GetBasicInfo or a balance notification replaces it with the device's value.
    /// </summary>
    [ObservableProperty]
    private byte _balanceVolume = 6;

    [ObservableProperty]
    private int _sidetoneVolume;

    [ObservableProperty]
    private bool _sidetoneMuted;

    [ObservableProperty]
    private bool _isEnableSidetoneControl;

    /// <summary>
    /// Switched on and off together with this view model in OnActivated and OnDeactivated.
    /// </summary>
    [ObservableProperty]
    private AudioEngineInputFeatureController _inputFeatureController;

    private readonly IAudioService _audioService;
    private readonly CommunicationHubManager _communicationHubManager;
    private readonly IAudioConfiguration _audioConfiguration;

    /// <summary>
    /// Set by RefreshAudioEndpoints, under _endpointSnapshotGuard, to the first matching input
    /// endpoint, or null when there is none.
    /// </summary>
    private AudioEndpoint _inputEndpointSnapshot;
    private object _endpointSnapshotGuard = new object();

    /// <summary>
    /// A single pending timer is shared by all volume hooks, and starting a new one stops the
    /// previous one. A change on another volume control within the 50 ms window therefore replaces
    /// the pending change.
    /// </summary>
    private Timer _delayUpdateTimer;
    /// <summary>
    /// Each ignore flag is true only while a *Silently helper assigns its property. The matching
    /// generated On...Changed hook then returns early instead of writing the value back to the
    /// endpoint or hub.
    /// </summary>
    private bool _ignoreInputVolumeUpdate;
    private bool _ignoreInputMutedUpdate;
    private bool _ignoreOutputVolumeUpdate;
    private bool _ignoreOutputMutedUpdate;
    private bool _ignoreSidetoneVolumeUpdate;
    private bool _ignoreSidetoneMutedUpdate;
    private bool _ignoreIsBalanceVolumeUpdate;

    /// <summary>
    /// _audioConfiguration stays null on this path, yet the handlers read it. Instances need to
    /// come from Create, which passes through the private constructor.
    /// </summary>
    public SoloCast2ProAudioViewModel()
    {
        _audioService = AppLocator.Current.GetService<IAudioService>();
        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
    }

    private SoloCast2ProAudioViewModel(IAudioConfiguration audioConfiguration) : this()
    {
        _audioConfiguration = audioConfiguration;
    }

    /// <summary>
    /// Looks up the audio configuration for the device model and builds the input feature
    /// controller for the same base id. BaseId and InputFeatureController are set by the object
    /// initializer, which runs after the constructor.
    /// </summary>
    public static SoloCast2ProAudioViewModel Create(BELDATIX.Common.Device.DeviceInformation deviceInformation, AudioStorageData audioStorage)
    {
        var audioConfiguration = deviceInformation.DeviceModel.GetDeviceAudioConfiguration();
        var inputFeatureController = AudioEngineInputFeatureController.Create(deviceInformation.BaseId, audioConfiguration, audioStorage);

        return new SoloCast2ProAudioViewModel(audioConfiguration)
        {
            BaseId = deviceInformation.BaseId,
            InputFeatureController = inputFeatureController,
        };
    }

    /// <summary>
    /// Every subscription added here is removed in OnDeactivated. GetBasicInfo runs last, so an
    /// endpoint change during the initial load triggers another reload.
    /// </summary>
    protected override void OnActivated()
    {
        base.OnActivated();

        _audioService.OnEndpointsChanged += AudioServiceOnEndpointsChanged;
        _audioService.OnEndpointVolumeChanged += AudioServiceOnEndpointVolumeChanged;
        _communicationHubManager.OnReceivedNotificationMessage += OnReceivedDeviceNotificationMessage;

        // A finished driver installation can change which endpoints exist, so the state is
        // reloaded from scratch.
        WeakReferenceMessenger.Default.Register<DriverInstallationResultMessage>(this, OnReceivedDriverInstallationResultMessage);

        InputFeatureController.IsActive = true;

        GetBasicInfo();
    }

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
    /// Only changes with triggerBySystem set are mirrored, and only for endpoints whose product id
    /// matches the configuration. The endpoint type picks which pair of properties is updated. Each
    /// helper posts to the UI thread again, so the writes run in a nested UI-thread callback.
    /// </summary>
    private void AudioServiceOnEndpointVolumeChanged(AudioEndpoint endpoint, bool muted, int volume, bool triggerBySystem)
    {
        if (endpoint == null)
        {
            return;
        }

        if (!triggerBySystem)
        {
            return;
        }

        if (endpoint.ProductId != _audioConfiguration.AudioInputEndpointProductId)
        {
            return;
        }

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

    private void AudioServiceOnEndpointsChanged()
    {
        GetBasicInfo();
    }

    /// <summary>
    /// The flag is set, the property assigned and the flag cleared inside one UI-thread callback.
    /// The generated hook runs synchronously during the assignment, so it sees the flag as true.
    /// Bindings are still notified, and assigning an unchanged value raises no hook.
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
    /// Used both for hub notifications and for the balance value read in GetBasicInfo, so neither
    /// is echoed back through OnBalanceVolumeChanged.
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

    private void OnReceivedDriverInstallationResultMessage(object recipient, DriverInstallationResultMessage message)
    {
        GetBasicInfo();
    }

    private void OnReceivedDeviceNotificationMessage(CommunicationHub.Notification notificaiton, byte[] payload)
    {
        // The payload is parsed as a FlatBuffers root Message. Messages for another BaseId are
        // dropped, and only balance-level notifications are acted on; every other notification
        // type is ignored.
        var message = CommunicationHub.Message.GetRootAsMessage(new Google.FlatBuffers.ByteBuffer(payload));
        if (message.BaseId != BaseId)
        {
            return;
        }

        if (notificaiton == CommunicationHub.Notification.BalanceLevelChangedNotification)
        {
            var balanceLevelChangedNotification = message.ActionAsIncomingNotification().NotificationAsBalanceLevelChangedNotification();
            UpdateIsBalanceVolumeChangedSilently(balanceLevelChangedNotification.Level);
        }
    }

    /// <summary>
    /// The endpoint refresh and the hub query run on a worker thread, and callers do not wait for
    /// them. Convert.ToByte throws if the reported level is outside the byte range.
    /// </summary>
    private async void GetBasicInfo()
    {
        await Task.Run(() =>
        {
            RefreshAudioEndpoints();

            // A null response leaves BalanceVolume unchanged.
            var audioConfigurationResponse = _communicationHubManager.GetGenericAudioSettingsConfiguration(BaseId);
            if (audioConfigurationResponse != null)
            {
                UpdateIsBalanceVolumeChangedSilently(Convert.ToByte(audioConfigurationResponse.Value.BalanceLevel));
            }
        });
    }

    /// <summary>
    /// Virtual devices return before anything is touched, including the enable flags. The first
    /// input and the first output among the product-id matches are used; later duplicates are
    /// skipped through the found flags.
    /// </summary>
    private void RefreshAudioEndpoints()
    {
        var foundInputEndpoint = false;
        var foundOutputEndpoint = false;

        var isVirtualDevice = CommonUtils.IsVirtualDevice(BaseId);
        if (isVirtualDevice)
        {
            return;
        }

        var audioEndpoints = _audioService
            .GetAudioEndpoints()
            .FindAll(x => x.ProductId == _audioConfiguration.AudioInputEndpointProductId);
        lock (_endpointSnapshotGuard)
        {
            _inputEndpointSnapshot = null;
            foreach (var endpoint in audioEndpoints)
            {
                if (endpoint.Type == AudioEndpointType.Input && !foundInputEndpoint)
                {
                    foundInputEndpoint = true;
                    _inputEndpointSnapshot = endpoint;

                    // A null Id stops the whole loop, so the other endpoint type can stay not
                    // found. For example, the list [Input with null Id, Output with an Id] sets
                    // foundInputEndpoint, breaks, and leaves output control disabled.
                    if (endpoint.Id == null)
                    {
                        break;
                    }

                    UpdateInputVolumeSilently(_audioService.GetVolume(endpoint.Id));

                    // A null mute state leaves InputMuted as it was.
                    var isMuted = _audioService.GetMuteState(endpoint.Id);
                    if (isMuted != null)
                    {
                        UpdateInputMutedSilently(isMuted.Value);
                    }
                }

                if (endpoint.Type == AudioEndpointType.Output && !foundOutputEndpoint)
                {
                    foundOutputEndpoint = true;

                    if (endpoint.Id == null)
                    {
                        break;
                    }

                    UpdateOutputVolumeSilently(_audioService.GetVolume(endpoint.Id));

                    var isMuted = _audioService.GetMuteState(endpoint.Id);
                    if (isMuted != null)
                    {
                        UpdateOutputMutedSilently(isMuted.Value);
                    }
                }
            }
        }

        // The enable flags are written only after the scan, so controls enable or disable together
        // on the UI thread.
        CommonUtils.RunOnUIThread(() =>
        {
            IsEnableOutputControl = foundOutputEndpoint;
            IsEnableInputControl = foundInputEndpoint;
        });
    }

    /// <summary>
    /// Stops any pending timer and creates a one-shot timer; a period of 0 means it fires once. For
    /// example, slider moves at 0, 20 and 40 ms produce a single callback at about 90 ms, carrying
    /// the last value.
    /// </summary>
    private void StartOrResetDelayUpdateTimer(TimerCallback callback)
    {
        _delayUpdateTimer?.Change(Timeout.Infinite, Timeout.Infinite);
        _delayUpdateTimer = new Timer(callback, null, TimeSpan.FromMilliseconds(50), TimeSpan.FromMilliseconds(0));
    }

    /// <summary>
    /// The callback runs on a timer thread and hops to the UI thread. It looks up the endpoint
    /// again instead of using _inputEndpointSnapshot. newValue is captured per change, so the
    /// surviving timer writes the latest value.
    /// </summary>
    partial void OnInputVolumeChanged(int oldValue, int newValue)
    {
        if (_ignoreInputVolumeUpdate)
        {
            return;
        }

        StartOrResetDelayUpdateTimer(_ =>
        {
            CommonUtils.RunOnUIThread(() =>
            {
                var isVirtualDevice = CommonUtils.IsVirtualDevice(BaseId);
                if (isVirtualDevice)
                {
                    return;
                }

                var inputEndpoint = _audioService?
                    .GetAudioEndpoints()
                    .Find(x => x.ProductId == _audioConfiguration.AudioInputEndpointProductId && x.Type == AudioEndpointType.Input);

                if (inputEndpoint == null)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(inputEndpoint.Id))
                {
                    _audioService.SetVolume(inputEndpoint.Id, newValue);
                }

                // Volume 0 shows as muted and any other value as unmuted. Because this goes
                // through the silent helper, OnInputMutedChanged does not also call SetMuteState.
                UpdateInputMutedSilently(newValue == 0);
            });
        });
    }

    /// <summary>
    /// Unlike volume, mute is applied immediately on the calling thread with no debounce. An
    /// endpoint with a null or empty Id is found but left untouched.
    /// </summary>
    partial void OnInputMutedChanged(bool oldValue, bool newValue)
    {
        if (_ignoreInputMutedUpdate)
        {
            return;
        }

        var isVirtualDevice = CommonUtils.IsVirtualDevice(BaseId);
        if (isVirtualDevice)
        {
            return;
        }

        var inputEndpoint = _audioService?
            .GetAudioEndpoints()
            .Find(x => x.ProductId == _audioConfiguration.AudioInputEndpointProductId && x.Type == AudioEndpointType.Input);

        if (inputEndpoint == null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(inputEndpoint.Id))
        {
            _audioService.SetMuteState(inputEndpoint.Id, newValue);
        }
    }

    /// <summary>
    /// Mirrors the input path, selecting the endpoint by the same configured product id with Type
    /// Output.
    /// </summary>
    partial void OnOutputVolumeChanged(int oldValue, int newValue)
    {
        if (_ignoreOutputVolumeUpdate)
        {
            return;
        }

        StartOrResetDelayUpdateTimer(_ =>
        {
            CommonUtils.RunOnUIThread(() =>
            {
                var isVirtualDevice = CommonUtils.IsVirtualDevice(BaseId);
                if (isVirtualDevice)
                {
                    return;
                }

                // The endpoint is looked up again when the timer fires, so one removed in the
                // meantime makes the change a no-op.
                var outputEndpoint = _audioService?
                    .GetAudioEndpoints()
                    .Find(x => x.ProductId == _audioConfiguration.AudioInputEndpointProductId && x.Type == AudioEndpointType.Output);

                if (outputEndpoint == null)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(outputEndpoint.Id))
                {
                    _audioService.SetVolume(outputEndpoint.Id, newValue);
                }

                UpdateOutputMutedSilently(newValue == 0);
            });
        });
    }

    partial void OnOutputMutedChanged(bool oldValue, bool newValue)
    {
        if (_ignoreOutputMutedUpdate)
        {
            return;
        }

        var isVirtualDevice = CommonUtils.IsVirtualDevice(BaseId);
        if (isVirtualDevice)
        {
            return;
        }

        var outputEndpoint = _audioService?
            .GetAudioEndpoints()
            .Find(x => x.ProductId == _audioConfiguration.AudioInputEndpointProductId && x.Type == AudioEndpointType.Output);

        if (outputEndpoint == null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(outputEndpoint.Id))
        {
            _audioService.SetMuteState(outputEndpoint.Id, newValue);
        }
    }

    /// <summary>
    /// Runs only for user changes, since hub values arrive through
    /// UpdateIsBalanceVolumeChangedSilently. The hub takes the whole generic settings block at
    /// once, so the current mute and volume properties are resent with the new balance. Sidetone,
    /// filters and EQ are sent as fixed values.
    /// </summary>
    partial void OnBalanceVolumeChanged(byte oldValue, byte newValue)
    {
        if (_ignoreIsBalanceVolumeUpdate)
        {
            return;
        }

        _communicationHubManager.SetGenericAudioSettingsConfiguration(BaseId, new CommunicationHubManager.AudioConfiguration
        {
            MicrophoneMuted = InputMuted, /*Internal handled by OnInputMutedChanged*/
            MicrophoneLevel = (byte)InputVolume,
            MicrophonePolarPattern = CommunicationHub.PolarPattern.NotSupported,
            HighPassEnabled = false,
            LowPassEnabled = false,
            SidetoneEnabled = false,
            SidetoneLevel = 0,
            BalanceEnabled = true,
            BalanceLevel = newValue,
            ChatMixLevel = 0,
            PlaybackUnmuted = !OutputMuted, /*Internal handled by OnOutputMutedChanged*/
            PlaybackLevel = (byte)OutputVolume,
            PlaybackEQIndex = 0,
            MicrophoneEQIndex = 0,
            ReverseMuteUnmuteLighting = false
        });
    }

    partial void OnSidetoneVolumeChanged(int oldValue, int newValue)
    {
        if (_ignoreSidetoneVolumeUpdate)
        {
            return;
        }

        StartOrResetDelayUpdateTimer(_ =>
        {
            CommonUtils.RunOnUIThread(() =>
            {
            });
        });
    }

    partial void OnSidetoneMutedChanged(bool oldValue, bool newValue)
    {
        if (_ignoreSidetoneMutedUpdate)
        {
            return;
        }
    }
}
