/*
 * Keeps a device tab's volume, mute and sidetone values in step with two sources: the OS audio
 * endpoints whose product id matches the configured one for their type, and communication hub
 * notifications for this device's BaseId. Create builds the output and input feature controllers
 * and the view model. OnActivated subscribes to endpoint, hub and driver-install events and
 * activates both controllers, and OnDeactivated undoes each step. Outside changes go through the
 * Update...Silently helpers, whose ignore flags stop the generated On...Changed handlers from
 * sending them back. User volume edits are debounced by a 50 ms timer. Mute and sidetone edits are
 * sent at once, and some set _triggerBySoftware so that the next hub notification for this device
 * is dropped.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Configurations;
using BELDATIX.Extensions;
using BELDATIX.FeatureControllers;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages.Drivers;
using BELDATIX.Models.Storages.Audios;
using BELDATIX.Platform.Services.Audio;
using Splat;
using System.Threading;
using System.Threading.Tasks;
using Avalonia;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Audios.Controls.Devices;

internal partial class Cloud3WirelessAudioViewModel : ObservableRecipient, IDeviceTabViewModel
{
    /// <summary>
    /// Private, so Create is the way to build one; the audio service and hub manager come from the
    /// service locator, not from the caller.
    /// </summary>
    private Cloud3WirelessAudioViewModel(IAudioConfiguration audioConfiguration) {
        _audioConfiguration = audioConfiguration;
        _audioService = AppLocator.Current.GetService<IAudioService>()!;
        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
    }
    
    protected override void OnActivated()
    {
        base.OnActivated();
        
        // Every handler added here must be removed in OnDeactivated, or the services keep calling
        // a deactivated view model.
        _audioService.OnEndpointsChanged += AudioServiceOnEndpointsChanged;
        _audioService.OnEndpointVolumeChanged += AudioServiceOnEndpointVolumeChanged;
        _communicationHubManager.OnReceivedNotificationMessage += OnReceivedDeviceNotificationMessage;
        WeakReferenceMessenger.Default.Register<DriverInstallationResultMessage>(this, OnReceivedDriverInstallationResultMessage);
        
        OutputFeatureController.IsActive = true;
        InputFeatureController.IsActive = true;
        
        // Loads the current endpoint and sidetone state so the view starts from real values, not
        // field defaults.
        GetBasicInfo();
    }

    private void OnReceivedDeviceNotificationMessage(CommunicationHub.Notification notification, byte[] payload)
    {
        // The payload is read as a FlatBuffers Message so its BaseId can be checked before
        // anything else.
        var message = CommunicationHub.Message.GetRootAsMessage(new Google.FlatBuffers.ByteBuffer(payload));
        if (message.BaseId != BaseId) return;
        // One pending software change swallows exactly one notification for this device, whatever
        // its type, and then clears the flag.
        if (_triggerBySoftware)
        {
            _triggerBySoftware = false;
            return;
        }
        switch (notification)
        {
            case CommunicationHub.Notification.MicrophoneMuteNotification:
            {
                var microphoneMuteNotification = message.ActionAsIncomingNotification()
                    .NotificationAsMicrophoneMuteNotification();
                UpdateInputMutedSilently(microphoneMuteNotification.IsMuted);
                break;
            }
            case CommunicationHub.Notification.SidetoneMuteStateChangedNotification:
            {
                var sidetoneNotification = message.ActionAsIncomingNotification()
                    .NotificationAsSidetoneMuteStateChangedNotification();
                // IsOn reports whether sidetone is on, as GetBasicInfo reads it.
                UpdateSidetoneEnabledSilently(sidetoneNotification.IsOn);
                break;
            }
            case CommunicationHub.Notification.WirelessRFDongleStatusNotification:
            {
                var rfDongleNotification = message.ActionAsIncomingNotification()
                    .NotificationAsWirelessRFDongleStatusNotification();

                // Only a connect triggers a full reload; a disconnect leaves the current values as
                // they are.
                if(rfDongleNotification.Connected) GetBasicInfo();
                break;
            }
        }
    }

    protected override void OnDeactivated() {
        base.OnDeactivated();
        _audioService.OnEndpointsChanged -= AudioServiceOnEndpointsChanged;
        _audioService.OnEndpointVolumeChanged -= AudioServiceOnEndpointVolumeChanged;
        _communicationHubManager.OnReceivedNotificationMessage -= OnReceivedDeviceNotificationMessage;
        WeakReferenceMessenger.Default.Unregister<DriverInstallationResultMessage>(this);

				OutputFeatureController.IsActive = false;
				InputFeatureController.IsActive = false;
	}

    private void AudioServiceOnEndpointsChanged()
    {
        GetBasicInfo();
    }

    /// <summary>
    /// Mirrors OS volume or mute changes into the properties, but only when the system reports them
    /// and the endpoint belongs to this device.
    /// </summary>
    private void AudioServiceOnEndpointVolumeChanged(AudioEndpoint endpoint, bool muted, int volume, bool triggerBySystem)
    {
        if (endpoint is null)
            return;

        if (!triggerBySystem)
            return;
        
        // Each endpoint is matched against the product id configured for its type.
        if (endpoint.ProductId != (endpoint.Type == AudioEndpointType.Output
                ? _audioConfiguration.AudioOutputEndpointProductId
                : _audioConfiguration.AudioInputEndpointProductId))
            return;
        
        // The helpers below also marshal to the UI thread, so this outer hop only picks the
        // branch.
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
    /// Sets the ignore flag, assigns the property, then clears the flag. The generated
    /// OnOutputVolumeChanged therefore returns at once, and the value is neither pushed to the
    /// endpoint nor debounced.
    /// </summary>
    private void UpdateOutputVolumeSilently(int vol) {
        CommonUtils.RunOnUIThread(() => {
            _ignoreOutputVolumeUpdate = true;
            OutputVolume = vol;
            _ignoreOutputVolumeUpdate = false;
        });            
    }

    private void UpdateInputVolumeSilently(int vol) {
        CommonUtils.RunOnUIThread(() => {
            _ignoreInputVolumeUpdate = true;
            InputVolume = vol;
            _ignoreInputVolumeUpdate = false;
        });
    }

    private void UpdateOutputMutedSilently(bool muted) {
        CommonUtils.RunOnUIThread(() => {
            _ignoreOutputMutedUpdate = true;
            OutputMuted = muted;
            _ignoreOutputMutedUpdate = false;
        });
    }

    private void UpdateInputMutedSilently(bool muted) {
        CommonUtils.RunOnUIThread(() => {
            _ignoreInputMutedUpdate = true;
            InputMuted = muted;
            _ignoreInputMutedUpdate = false;
        });
    }

    /// <summary>
    /// Same pattern for sidetone, so a value read from the hub is not written back with
    /// SetAudioInputMonitoringStatus.
    /// </summary>
    private void UpdateSidetoneEnabledSilently(bool enabled)
    {
        CommonUtils.RunOnUIThread(() => {
            _ignoreSidetoneEnabledUpdate = true;
            SidetoneEnabled = enabled;
            _ignoreSidetoneEnabledUpdate = false;
        });
    }
    
    private void OnReceivedDriverInstallationResultMessage(object recipient, DriverInstallationResultMessage message)
    {
        GetBasicInfo();
    }

    /// <summary>
    /// Runs the endpoint reads and the hub query on a worker thread. The results reach the
    /// properties through the silent helpers, which hop back to the UI thread.
    /// </summary>
    private async void GetBasicInfo() {
        await Task.Run(() => {
            RefreshAudioEndpoints();
        
            var inputMonitoringStatus = _communicationHubManager.GetAudioInputMonitoringStatus(BaseId);
            if (inputMonitoringStatus != null) {
                // A null status from the hub leaves SidetoneEnabled at its current value.
                UpdateSidetoneEnabledSilently(inputMonitoringStatus.Value);
            }
        });
    }

    private void RefreshAudioEndpoints()
    {
        // For a virtual device no endpoint values are read. GetBasicInfo still queries sidetone
        // afterwards.
        if (CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }

        var deviceEndpoints = _audioService.GetAudioEndpoints()
            .FindAll(x => x.ProductId == (x.Type == AudioEndpointType.Input
                ? _audioConfiguration.AudioInputEndpointProductId
                : _audioConfiguration.AudioOutputEndpointProductId));

        // Several events can start GetBasicInfo at once; the lock keeps their endpoint loops from
        // interleaving.
        lock (_endpointRefreshGuard)
        {
            foreach (var deviceEndpoint in deviceEndpoints)
            {
                // Endpoints without a friendly name are skipped. If two matching endpoints share a
                // type, the updates are queued in list order, so the last one's values stay.
                if (!string.IsNullOrEmpty(deviceEndpoint.FriendlyName))
                {
                    if (deviceEndpoint.Type == AudioEndpointType.Input)
                    {
                        UpdateInputVolumeSilently(_audioService.GetVolume(deviceEndpoint.Id));

                        var isMicEnabled = _audioService.GetMuteState(deviceEndpoint.Id);
                        // A null mute state leaves the muted property unchanged, while the volume
                        // is still applied.
                        if (isMicEnabled != null)
                            UpdateInputMutedSilently((bool)isMicEnabled);
                    }

                    if (deviceEndpoint.Type == AudioEndpointType.Output)
                    {
                        UpdateOutputVolumeSilently(_audioService.GetVolume(deviceEndpoint.Id));

                        var isDeviceEnabled = _audioService.GetMuteState(deviceEndpoint.Id);
                        if (isDeviceEnabled != null)
                            UpdateOutputMutedSilently((bool)isDeviceEnabled);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Stops any pending timer and starts a one-shot one that fires after 50 ms (period 0 means no
    /// repeat). For a slider dragged 40→45→50 within 50 ms, only the callback holding 50 runs.
    /// </summary>
    private void StartOrResetDelayUpdateTimer(TimerCallback callback) {
        _delayUpdateTimer?.Change(Timeout.Infinite, Timeout.Infinite);
        _delayUpdateTimer = new Timer(callback, null, 50, 0);
    }

    /// <summary>
    /// Mic equalizer presets are created in the storage before the input controller is built from
    /// the same storage; both controllers get this device's BaseId.
    /// </summary>
    public static Cloud3WirelessAudioViewModel Create(DeviceInformation deviceInformation, AudioStorageData audioStorage) {
        var audioConfiguration = deviceInformation.DeviceModel.GetDeviceAudioConfiguration();
        AudioEngineInputFeatureController.CreateCommonMicEqualizerPresets(audioStorage);
        var outputFeatureController = AudioEngineOutputFeatureController.Create(deviceInformation.BaseId, audioConfiguration, audioStorage);
        var inputFeatureController = AudioEngineInputFeatureController.Create(deviceInformation.BaseId, audioConfiguration, audioStorage);
        return new Cloud3WirelessAudioViewModel(audioConfiguration) {
            BaseId = deviceInformation.BaseId, OutputFeatureController = outputFeatureController, InputFeatureController = inputFeatureController,
        };
    }

    /// <summary>
    /// The tab may grow in width from 816 to 912 but stays fixed at 296 in height.
    /// </summary>
    public Size MinSize => new Size(816, 296);
    public Size MaxSize => new Size(912, 296);

    /// <summary>
    /// Lock object used only by RefreshAudioEndpoints.
    /// </summary>
    private readonly object _endpointRefreshGuard = new ();
    
    [ObservableProperty] private ulong _baseId;
    
    [ObservableProperty] private int _outputVolume;
    
    [ObservableProperty] private int _inputVolume;
    
    [ObservableProperty] private bool _outputMuted;
    
    [ObservableProperty] private bool _inputMuted;
    
    [ObservableProperty] private bool _sidetoneEnabled;
    
    [ObservableProperty] private AudioEngineOutputFeatureController _outputFeatureController;
    
    [ObservableProperty] private AudioEngineInputFeatureController _inputFeatureController;
    
    private readonly IAudioConfiguration _audioConfiguration;
    private readonly IAudioService _audioService;
    private readonly CommunicationHubManager _communicationHubManager;

    /// <summary>
    /// Shared by both volume handlers; each call replaces the pending timer.
    /// </summary>
    private Timer? _delayUpdateTimer;
    private bool _ignoreOutputVolumeUpdate;
    private bool _ignoreInputVolumeUpdate;
    private bool _ignoreOutputMutedUpdate;
    private bool _ignoreInputMutedUpdate;
    private bool _ignoreSidetoneEnabledUpdate;
    /// <summary>
    /// Set just before a mute or sidetone change is sent out; read and cleared by the hub
    /// notification handler.
    /// </summary>
    private bool _triggerBySoftware;
    
    /// <summary>
    /// A user edit is debounced, then applied on the UI thread to the first output endpoint with
    /// the configured product id. The newValue captured by the last timer is the one applied.
    /// </summary>
    partial void OnOutputVolumeChanged(int oldValue, int newValue) {
        if(_ignoreOutputVolumeUpdate) return;

        StartOrResetDelayUpdateTimer(_ => {
            CommonUtils.RunOnUIThread(() => {
                if (CommonUtils.IsVirtualDevice(BaseId)) return;

                var endpoint = _audioService?.GetAudioEndpoints().Find(endpoint =>
                    endpoint.ProductId == _audioConfiguration.AudioOutputEndpointProductId && endpoint.Type == AudioEndpointType.Output);
                
                if (endpoint is null)
                    return;

                if(!string.IsNullOrEmpty(endpoint.Id)) {
                    _audioService.SetVolume(endpoint.Id, newValue);
                }

                // Muted follows the volume without calling SetMuteState. Setting 0 gives
                // OutputMuted true, and setting 30 gives false.
                UpdateOutputMutedSilently(newValue == 0);
            });
        });
    }
    
    /// <summary>
    /// Same flow as output volume, against the first input endpoint with the input product id.
    /// </summary>
    partial void OnInputVolumeChanged(int oldValue, int newValue) {
        if(_ignoreInputVolumeUpdate) return;

        StartOrResetDelayUpdateTimer(_ => {
            CommonUtils.RunOnUIThread(() => {
                if (CommonUtils.IsVirtualDevice(BaseId)) return;

                var endpoint = _audioService?.GetAudioEndpoints().Find(endpoint =>
                    endpoint.ProductId == _audioConfiguration.AudioInputEndpointProductId && endpoint.Type == AudioEndpointType.Input);
                
                if (endpoint is null)
                    return;

                if(!string.IsNullOrEmpty(endpoint.Id)) {
                    _audioService.SetVolume(endpoint.Id, newValue);
                }

                UpdateInputMutedSilently(newValue == 0);
            });
        });
    }

    /// <summary>
    /// Mute edits are applied at once, with no debounce, to the first matching output endpoint.
    /// Virtual devices and silent updates stop here.
    /// </summary>
    partial void OnOutputMutedChanged(bool oldValue, bool newValue)
    {
        if (_ignoreOutputMutedUpdate) return;
        if (CommonUtils.IsVirtualDevice(BaseId)) return;
        
        var endpoint = _audioService?.GetAudioEndpoints().Find(endpoint =>
            endpoint.ProductId == _audioConfiguration.AudioOutputEndpointProductId && endpoint.Type == AudioEndpointType.Output);
        if (endpoint is null)
            return;

        if(!string.IsNullOrEmpty(endpoint.Id)) {
            _audioService.SetMuteState(endpoint.Id, newValue);
        }
    }

    /// <summary>
    /// Same as output mute, but for the input endpoint; it also marks the change as coming from
    /// software.
    /// </summary>
    partial void OnInputMutedChanged(bool oldValue, bool newValue)
    {
        if (_ignoreInputMutedUpdate) return;
        if (CommonUtils.IsVirtualDevice(BaseId)) return;
        
        var endpoint = _audioService?.GetAudioEndpoints().Find(endpoint =>
            endpoint.ProductId == _audioConfiguration.AudioInputEndpointProductId && endpoint.Type == AudioEndpointType.Input);
        if (endpoint is null)
            return;

        if(!string.IsNullOrEmpty(endpoint.Id)) {
            // Set only when a mute is actually sent, so the next hub notification for this BaseId
            // is skipped instead of being written back into InputMuted.
            _triggerBySoftware = true;
            _audioService.SetMuteState(endpoint.Id, newValue);
        }
    }

    /// <summary>
    /// Sidetone goes to the device through the hub, not through an OS endpoint, and it has no
    /// virtual-device check.
    /// </summary>
    partial void OnSidetoneEnabledChanged(bool oldValue, bool newValue)
    {
        if (_ignoreSidetoneEnabledUpdate) return;
		
        _triggerBySoftware = true;
        _communicationHubManager.SetAudioInputMonitoringStatus(BaseId, newValue);
    }
}
