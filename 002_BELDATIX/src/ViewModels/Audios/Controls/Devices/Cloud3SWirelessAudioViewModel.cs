/*
 * Keeps a headset audio tab's volume, mute and sidetone values in step with the operating system's
 * audio endpoints and with the device reached through the communication hub. Data flows both ways.
 * OS endpoint events, hub notifications and driver-install messages lead to GetBasicInfo or to the
 * Update…Silently helpers, which set properties while an ignore flag stops the change handlers
 * from echoing the value back. User edits run the generated On…Changed handlers, which write to
 * the OS endpoint (volumes after a 50 ms debounce) or to the hub. Instances come from Create,
 * which supplies the audio configuration used for product-id matching, and event subscriptions
 * exist only between OnActivated and OnDeactivated.
 */
using System.Threading;

namespace BELDATIX.ViewModels.Audios.Controls.Devices;

public partial class Cloud3SWirelessAudioViewModel : CommunityToolkit.Mvvm.ComponentModel.ObservableRecipient, IDeviceTabViewModel
{
    /// <summary>
    /// Device id passed to every hub call; hub notifications whose BaseId differs are dropped.
    /// </summary>
    [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
    private ulong _baseId;

    /// <summary>
    /// Chooses the hub protocol for sidetone: the generic audio settings calls when true, the input
    /// monitoring calls when false.
    /// </summary>
    [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
    private bool _isInstantPair;

    [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
    private int _outputVolume;

    [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
    private int _inputVolume;

    /// <summary>
    /// Holds an index, not the raw device byte; only the non-instant-pair path converts it with
    /// ParseIndexToSidetone.
    /// </summary>
    [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
    private int _sidetoneVolume;

    [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
    private bool _outputMuted;

    [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
    private bool _inputMuted;

    [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
    private bool _sidetoneMuted;

    [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
    private BELDATIX.FeatureControllers.AudioEngineInputFeatureController _inputFeatureController;

    [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
    private BELDATIX.FeatureControllers.AudioEngineOutputFeatureController _outputFeatureController;

    /// <summary>
    /// Lowest raw sidetone byte; raw values 250..255 map to indices 0..5 and raw values below 250
    /// continue from index 6.
    /// </summary>
    private const byte SIDETONE_MIN = 250;

    private readonly BELDATIX.Configurations.IAudioConfiguration _audioConfiguration;

    private readonly BELDATIX.Platform.Services.Audio.IAudioService _audioService;

    private readonly BELDATIX.IPC.Managers.CommunicationHubManager _communicationHubManager;

    /// <summary>
    /// Serialises the clear-and-refill of the two snapshots, since RefreshAudioEndpoints runs on
    /// pool threads and several events can start it at once.
    /// </summary>
    private readonly object _endpointSnapshotGuard = new();

    private BELDATIX.Platform.Services.Audio.AudioEndpoint _inputEndpointSnapshot;

    private BELDATIX.Platform.Services.Audio.AudioEndpoint _outputEndpointSnapshot;

    /// <summary>
    /// Single one-shot debounce timer shared by the output and input volume handlers.
    /// </summary>
    private System.Threading.Timer _delayUpdateTimer;

    /// <summary>
    /// Each ignore flag is raised around a silent property set so the matching On…Changed handler
    /// returns at once instead of pushing the value back to the OS or the hub.
    /// </summary>
    private bool _ignoreOutputVolumeUpdate;

    private bool _ignoreInputVolumeUpdate;

    private bool _ignoreSidetoneVolumeUpdate;

    private bool _ignoreOutputMutedUpdate;

    private bool _ignoreInputMutedUpdate;

    private bool _ignoreSidetoneMutedUpdate;

    /// <summary>
    /// Height is fixed at 296 while width may range from 816 to 912.
    /// </summary>
    public Avalonia.Size MinSize => new Avalonia.Size(816.0, 296.0);

    public Avalonia.Size MaxSize => new Avalonia.Size(912.0, 296.0);

    public Cloud3SWirelessAudioViewModel()
    {
        _audioService = Splat.AppLocator.Current.GetService<BELDATIX.Platform.Services.Audio.IAudioService>();
        _communicationHubManager = Splat.ServiceExtension.GetRequiredService<BELDATIX.IPC.Managers.IServiceManager, BELDATIX.IPC.Managers.CommunicationHubManager>(Splat.AppLocator.Current);
    }

    /// <summary>
    /// Used by Create; chaining to this() resolves the audio and hub services before the
    /// configuration is stored.
    /// </summary>
    private Cloud3SWirelessAudioViewModel(BELDATIX.Configurations.IAudioConfiguration audioConfiguration)
        : this()
    {
        _audioConfiguration = audioConfiguration;
    }

    protected override void OnActivated()
    {
        base.OnActivated();
        // Subscriptions here are removed in OnDeactivated, so the instance hears nothing while
        // inactive.
        _audioService.OnEndpointsChanged += AudioServiceOnEndpointsChanged;
        _audioService.OnEndpointVolumeChanged += AudioServiceOnEndpointVolumeChanged;
        _communicationHubManager.OnReceivedNotificationMessage += OnReceivedDeviceNotificationMessage;
        CommunityToolkit.Mvvm.Messaging.IMessengerExtensions.Register<BELDATIX.Messages.Drivers.DriverInstallationResultMessage>(CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default, this, OnReceivedDriverInstallationResultMessage);
        OutputFeatureController.IsActive = true;
        InputFeatureController.IsActive = true;
        // Initial load runs after the controllers are active and the handlers are attached, so
        // later changes are not missed.
        GetBasicInfo();
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        _audioService.OnEndpointsChanged -= AudioServiceOnEndpointsChanged;
        _audioService.OnEndpointVolumeChanged -= AudioServiceOnEndpointVolumeChanged;
        _communicationHubManager.OnReceivedNotificationMessage -= OnReceivedDeviceNotificationMessage;
        CommunityToolkit.Mvvm.Messaging.IMessengerExtensions.Unregister<BELDATIX.Messages.Drivers.DriverInstallationResultMessage>(CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default, this);
        OutputFeatureController.IsActive = false;
        InputFeatureController.IsActive = false;
    }

    private void AudioServiceOnEndpointsChanged()
    {
        GetBasicInfo();
    }

    private void AudioServiceOnEndpointVolumeChanged(BELDATIX.Platform.Services.Audio.AudioEndpoint endpoint, bool muted, int volume, bool triggerBySystem)
    {
        // Only system-originated changes are mirrored.
        if (endpoint == null || !triggerBySystem)
        {
            return;
        }
        // Picks the product id that matches the endpoint's direction, so another device's endpoint
        // of the same type is ignored.
        int endpointProductId = endpoint.Type == BELDATIX.Platform.Services.Audio.AudioEndpointType.Output ? _audioConfiguration.AudioOutputEndpointProductId : _audioConfiguration.AudioInputEndpointProductId;
        
        if (endpoint.ProductId != endpointProductId)
        {
            return;
        }
        
        // Both the dispatch here and each Silently helper post to the UI thread, so the values are
        // applied on a later UI pass.
        BELDATIX.Commons.CommonUtils.RunOnUIThread(delegate
        {
            switch (endpoint.Type)
            {
                case BELDATIX.Platform.Services.Audio.AudioEndpointType.Output:
                    UpdateOutputMutedSilently(muted);
                    UpdateOutputVolumeSilently(volume);
                    break;
                case BELDATIX.Platform.Services.Audio.AudioEndpointType.Input:
                    UpdateInputMutedSilently(muted);
                    UpdateInputVolumeSilently(volume);
                    break;
            }
        });
    }

    private void OnReceivedDeviceNotificationMessage(CommunicationHub.Notification notification, byte[] payload)
    {
        // The payload is a FlatBuffers message; its BaseId is checked before the notification body
        // is read.
        Google.FlatBuffers.ByteBuffer buffer = new Google.FlatBuffers.ByteBuffer(payload);
        CommunicationHub.Message message = CommunicationHub.Message.GetRootAsMessage(buffer);
        if (message.BaseId != BaseId) return;
        switch (notification)
        {
            case CommunicationHub.Notification.MicrophoneMuteNotification:
                {
                    CommunicationHub.MicrophoneMuteNotification micMute = message.ActionAsIncomingNotification().NotificationAsMicrophoneMuteNotification();
                    UpdateInputMutedSilently(micMute.IsMuted);
                    break;
                }
            case CommunicationHub.Notification.SidetoneMuteStateChangedNotification:
                {
                    CommunicationHub.SidetoneMuteStateChangedNotification notif = message.ActionAsIncomingNotification().NotificationAsSidetoneMuteStateChangedNotification();
                    // IsOn is taken as enabled on both pairing paths, so it is inverted, as in
                    // GetBasicInfo and OnSidetoneMutedChanged.
                    UpdateSidetoneMutedSilently(!notif.IsOn);
                    break;
                }
            case CommunicationHub.Notification.WirelessRFDongleStatusNotification:
                {
                    CommunicationHub.WirelessRFDongleStatusNotification notif = message.ActionAsIncomingNotification().NotificationAsWirelessRFDongleStatusNotification();
                    // Only a reconnect triggers a full reload; a disconnect leaves the shown
                    // values as they are.
                    if (notif.Connected)
                    {
                        GetBasicInfo();
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Sets the flag, assigns, then clears it on the UI thread. This relies on the generated setter
    /// calling OnOutputVolumeChanged synchronously, so the handler sees the flag still set. The
    /// same pattern repeats in the five helpers below.
    /// </summary>
    private void UpdateOutputVolumeSilently(int vol)
    {
        BELDATIX.Commons.CommonUtils.RunOnUIThread(delegate
        {
            _ignoreOutputVolumeUpdate = true;
            OutputVolume = vol;
            _ignoreOutputVolumeUpdate = false;
        });
    }

    private void UpdateInputVolumeSilently(int vol)
    {
        BELDATIX.Commons.CommonUtils.RunOnUIThread(delegate
        {
            _ignoreInputVolumeUpdate = true;
            InputVolume = vol;
            _ignoreInputVolumeUpdate = false;
        });
    }

    private void UpdateSidetoneVolumeSilently(int vol)
    {
        BELDATIX.Commons.CommonUtils.RunOnUIThread(delegate
        {
            _ignoreSidetoneVolumeUpdate = true;
            SidetoneVolume = vol;
            _ignoreSidetoneVolumeUpdate = false;
        });
    }

    private void UpdateOutputMutedSilently(bool muted)
    {
        BELDATIX.Commons.CommonUtils.RunOnUIThread(delegate
        {
            _ignoreOutputMutedUpdate = true;
            OutputMuted = muted;
            _ignoreOutputMutedUpdate = false;
        });
    }

    private void UpdateInputMutedSilently(bool muted)
    {
        BELDATIX.Commons.CommonUtils.RunOnUIThread(delegate
        {
            _ignoreInputMutedUpdate = true;
            InputMuted = muted;
            _ignoreInputMutedUpdate = false;
        });
    }

    private void UpdateSidetoneMutedSilently(bool muted)
    {
        BELDATIX.Commons.CommonUtils.RunOnUIThread(delegate
        {
            _ignoreSidetoneMutedUpdate = true;
            SidetoneMuted = muted;
            _ignoreSidetoneMutedUpdate = false;
        });
    }

    private void OnReceivedDriverInstallationResultMessage(object recipient, BELDATIX.Messages.Drivers.DriverInstallationResultMessage message)
    {
        GetBasicInfo();
    }

    /// <summary>
    /// Maps a raw sidetone byte to a slider index: 250 gives 0, 255 gives 5, 0 gives 6 and 3 gives
    /// 9.
    /// </summary>
    public static int ParseSidetoneToIndex(byte sidetoneByte)
    {
        if (sidetoneByte < SIDETONE_MIN)
        {
            return sidetoneByte + 6;
        }
        return sidetoneByte - SIDETONE_MIN;
    }

    /// <summary>
    /// Inverse of ParseSidetoneToIndex. Index 0 gives 250 and 5 gives 255; index 6 gives
    /// (250+6)%256 = 0 and 9 gives 3, so indices 0..255 survive the round trip.
    /// </summary>
    public static byte ParseIndexToSidetone(int index)
    {
        return (byte)((SIDETONE_MIN + index) % 256);
    }

    // ReSharper disable once AsyncVoidMethod
    private async void GetBasicInfo()
    {
        await System.Threading.Tasks.Task.Run(() =>
        {
            RefreshAudioEndpoints();
            if (IsInstantPair)
            {
                BELDATIX.IPC.Managers.CommunicationHubManager.AudioConfigurationResponse? genericAudioSettingsConfiguration = _communicationHubManager.GetGenericAudioSettingsConfiguration(BaseId);
                if (genericAudioSettingsConfiguration.HasValue)
                {
                    // The device reports whether sidetone is enabled, so the value is negated to
                    // get the muted flag.
                    UpdateSidetoneMutedSilently(!genericAudioSettingsConfiguration.Value.SidetoneEnabled);
                }
            }
            else
            {
                // A null result means the hub gave no status, and the current SidetoneMuted stays
                // unchanged.
                bool? audioInputMonitoringStatus = _communicationHubManager.GetAudioInputMonitoringStatus(BaseId);
                if (audioInputMonitoringStatus.HasValue)
                {
                    UpdateSidetoneMutedSilently(!audioInputMonitoringStatus.Value);
                }
            }
        });
    }

    private void RefreshAudioEndpoints()
    {
        // Virtual devices have no OS endpoints, so the snapshots and the endpoint-backed values
        // are left untouched.
        if (BELDATIX.Commons.CommonUtils.IsVirtualDevice(BaseId)) return;
        // Matches each endpoint against the product id for its own direction, so one list yields
        // both input and output candidates.
        var allEndpoints = _audioService.GetAudioEndpoints().FindAll(x => x.ProductId == (x.Type == BELDATIX.Platform.Services.Audio.AudioEndpointType.Input ? _audioConfiguration.AudioInputEndpointProductId : _audioConfiguration.AudioOutputEndpointProductId));
        lock (_endpointSnapshotGuard)
        {
            // Both snapshots are cleared first, so a direction with no named endpoint ends up
            // null.
            _outputEndpointSnapshot = null;
            _inputEndpointSnapshot = null;
            foreach (var endpoint in allEndpoints)
            {
                // Endpoints without a friendly name are skipped. If several match, the last one in
                // list order becomes the snapshot, and its values are posted last.
                if (string.IsNullOrEmpty(endpoint.FriendlyName) == false)
                {
                    if (endpoint.Type == BELDATIX.Platform.Services.Audio.AudioEndpointType.Input)
                    {
                        _inputEndpointSnapshot = endpoint;
                        UpdateInputVolumeSilently(_audioService.GetVolume(endpoint.Id));
                        bool? inputMutedState = _audioService.GetMuteState(endpoint.Id);
                        if (inputMutedState != null)
                        {
                            UpdateInputMutedSilently(inputMutedState.Value);
                        }
                    }
                    if (endpoint.Type == BELDATIX.Platform.Services.Audio.AudioEndpointType.Output)
                    {
                        _outputEndpointSnapshot = endpoint;
                        UpdateOutputVolumeSilently(_audioService.GetVolume(endpoint.Id));
                        bool? outputMutedState = _audioService.GetMuteState(endpoint.Id);
                        if (outputMutedState != null)
                        {
                            UpdateOutputMutedSilently(outputMutedState.Value);
                        }
                    }
                }
            }
        }
    }

    private void StartOrResetDelayUpdateTimer(System.Threading.TimerCallback callback)
    {
        // Stops any pending callback before a new timer is made; the new one fires once after 50
        // ms. Rapid slider moves therefore apply only the value from the last call.
        _delayUpdateTimer?.Change(Timeout.Infinite, Timeout.Infinite);
        _delayUpdateTimer = new System.Threading.Timer(callback, null, 50, Timeout.Infinite);
    }

    public static Cloud3SWirelessAudioViewModel Create(BELDATIX.Common.Device.DeviceInformation deviceInformation, BELDATIX.Models.Storages.Audios.AudioStorageData audioStorage)
    {
        BELDATIX.Configurations.IAudioConfiguration audioConfiguration = BELDATIX.Extensions.DeviceModelExtension.GetDeviceAudioConfiguration(deviceInformation.DeviceModel);
        // Common mic equalizer presets are added to the storage before the controllers are built
        // from it.
        BELDATIX.FeatureControllers.AudioEngineInputFeatureController.CreateCommonMicEqualizerPresets(audioStorage);
        BELDATIX.FeatureControllers.AudioEngineOutputFeatureController outputFeatureController = BELDATIX.FeatureControllers.AudioEngineOutputFeatureController.Create(deviceInformation.BaseId, audioConfiguration, audioStorage);
        BELDATIX.FeatureControllers.AudioEngineInputFeatureController inputFeatureController = BELDATIX.FeatureControllers.AudioEngineInputFeatureController.Create(deviceInformation.BaseId, audioConfiguration, audioStorage);
        // The object initializer runs after the private constructor, so _audioConfiguration is
        // already set when the generated setters run.
        return new Cloud3SWirelessAudioViewModel(audioConfiguration)
        {
            BaseId = deviceInformation.BaseId,
            OutputFeatureController = outputFeatureController,
            InputFeatureController = inputFeatureController,
            IsInstantPair = deviceInformation.IsThreeInOneChild
        };
    }

    /// <summary>
    /// Debounced: 50 ms after the last change, the OS output endpoint is looked up again by product
    /// id and type rather than taken from the snapshot.
    /// </summary>
    partial void OnOutputVolumeChanged(int oldValue, int newValue)
    {
        if (_ignoreOutputVolumeUpdate) return;
        StartOrResetDelayUpdateTimer((_) => BELDATIX.Commons.CommonUtils.RunOnUIThread(() =>
        {
            if (BELDATIX.Commons.CommonUtils.IsVirtualDevice(BaseId)) return;
            var snapshot = _audioService?.GetAudioEndpoints().Find(d =>
            {
                return d.ProductId == _audioConfiguration.AudioOutputEndpointProductId && d.Type == BELDATIX.Platform.Services.Audio.AudioEndpointType.Output;
            });
            if (snapshot == null) return;
            if (string.IsNullOrEmpty(snapshot.Id) == false) _audioService.SetVolume(snapshot.Id, newValue);
            // Volume 0 also shows the output as muted without calling SetMuteState; moving from 0
            // to 30 clears OutputMuted the same way.
            UpdateOutputMutedSilently(newValue == 0);
        }));
    }

    partial void OnInputVolumeChanged(int oldValue, int newValue)
    {
        // Same debounce and lookup as output, against the input endpoint and input product id.
        if (_ignoreInputVolumeUpdate) return;
        StartOrResetDelayUpdateTimer((_) => BELDATIX.Commons.CommonUtils.RunOnUIThread(() =>
        {
            if (BELDATIX.Commons.CommonUtils.IsVirtualDevice(BaseId)) return;
            var snapshot = _audioService?.GetAudioEndpoints().Find(d =>
            {
                return d.ProductId == _audioConfiguration.AudioInputEndpointProductId && d.Type == BELDATIX.Platform.Services.Audio.AudioEndpointType.Input;
            });
            if (snapshot == null) return;
            if (string.IsNullOrEmpty(snapshot.Id) == false) _audioService.SetVolume(snapshot.Id, newValue);
            UpdateInputMutedSilently(newValue == 0);
        }));
    }

    /// <summary>
    /// Sends each change at once, with no debounce.
    /// </summary>
    partial void OnSidetoneVolumeChanged(int value)
    {
        if (_ignoreSidetoneVolumeUpdate) return;
        if (IsInstantPair)
        {
            // The instant-pair call carries the mic mute, sidetone on/off and level together, so
            // the current InputMuted and SidetoneMuted go out with the new level.
            // System.Convert.ToByte throws for values outside 0..255.
            BELDATIX.IPC.Managers.CommunicationHubManager.AudioConfiguration audioConfiguration = new BELDATIX.IPC.Managers.CommunicationHubManager.AudioConfiguration
            {
                MicrophoneMuted = InputMuted,
                SidetoneEnabled = !SidetoneMuted,
                SidetoneLevel = System.Convert.ToByte(value)
            };
            _communicationHubManager.SetGenericAudioSettingsConfiguration(BaseId, audioConfiguration);
        }
        else
        {
            // Index 3 is sent as 253 and index 8 as 2.
            byte val = ParseIndexToSidetone(value);
            _communicationHubManager.SetAudioInputMonitoringLevel(BaseId, val);
        }
    }

    /// <summary>
    /// Mute changes go to the OS endpoint immediately; unlike volume, they use no timer.
    /// </summary>
    partial void OnOutputMutedChanged(bool oldValue, bool newValue)
    {
        if (_ignoreOutputMutedUpdate) return;
        if (BELDATIX.Commons.CommonUtils.IsVirtualDevice(BaseId)) return;
        var snapshot = _audioService?.GetAudioEndpoints().Find(d =>
        {
                return d.ProductId == _audioConfiguration.AudioOutputEndpointProductId && d.Type == BELDATIX.Platform.Services.Audio.AudioEndpointType.Output;
            });
        if (snapshot == null) return;
        if (string.IsNullOrEmpty(snapshot.Id) == false) _audioService.SetMuteState(snapshot.Id, newValue);
    }

    partial void OnInputMutedChanged(bool oldValue, bool newValue)
    {
        if (_ignoreInputMutedUpdate) return;
        if (BELDATIX.Commons.CommonUtils.IsVirtualDevice(BaseId)) return;
        var snapshot = _audioService?.GetAudioEndpoints().Find(d =>
        {
                return d.ProductId == _audioConfiguration.AudioInputEndpointProductId && d.Type == BELDATIX.Platform.Services.Audio.AudioEndpointType.Input;
            });
        if (snapshot == null) return;
        if (string.IsNullOrEmpty(snapshot.Id) == false) _audioService.SetMuteState(snapshot.Id, newValue);
    }

    partial void OnSidetoneMutedChanged(bool oldValue, bool newValue)
    {
        if (_ignoreSidetoneMutedUpdate) return;
        // The instant-pair path resends the whole configuration with the current volume index as
        // the level. The other path sends only the enabled state, the inverse of the muted flag.
        if (IsInstantPair)
        {
            BELDATIX.IPC.Managers.CommunicationHubManager.AudioConfiguration audioConfiguration = new BELDATIX.IPC.Managers.CommunicationHubManager.AudioConfiguration
            {
                MicrophoneMuted = InputMuted,
                SidetoneEnabled = !newValue,
                SidetoneLevel = System.Convert.ToByte(SidetoneVolume)
            };
            _communicationHubManager.SetGenericAudioSettingsConfiguration(BaseId, audioConfiguration);
        }
        else
        {
            _communicationHubManager.SetAudioInputMonitoringStatus(BaseId, !newValue);
        }
    }
}
