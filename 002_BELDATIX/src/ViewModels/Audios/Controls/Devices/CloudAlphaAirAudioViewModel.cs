/*
 * Keeps an audio device tab's output and input volume, mute and sidetone properties in two-way
 * sync with the system audio endpoints and a communication hub. Create builds the view model with
 * the device's audio configuration and two feature controllers. Activation subscribes to
 * endpoint-change and driver-installation events, and each of these calls GetBasicInfo to reload
 * the current state. Values read from the system go through Update helpers that raise an ignore
 * flag, so the generated change handlers do not write them back. User volume edits are debounced
 * for 50 ms before they reach an endpoint, while mute and sidetone edits are written immediately.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Avalonia;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Splat;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Configurations;
using BELDATIX.Messages.Drivers;
using BELDATIX.Extensions;
using BELDATIX.FeatureControllers;
using BELDATIX.Models.Storages.Audios;
using BELDATIX.Platform.Services.Audio;
using BELDATIX.IPC.Managers;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Audios.Controls.Devices;

#pragma warning disable CS0075

public partial class CloudAlphaAirAudioViewModel : ObservableRecipient, IDeviceTabViewModel
{
    public Size MinSize { get; } = new(816, 296);
    public Size MaxSize { get; } = new(912, 296);

    /// <summary>
    /// Device key passed to every hub call and to the virtual-device checks that skip endpoint
    /// access.
    /// </summary>
    [ObservableProperty] private ulong _baseId;
    [ObservableProperty] private int _outputVolume;
    [ObservableProperty] private int _inputVolume;
    [ObservableProperty] private bool _outputMuted;
    [ObservableProperty] private bool _inputMuted;
    [ObservableProperty] private bool _sidetoneEnabled;
    [ObservableProperty] private int _sidetoneVolume;
    [ObservableProperty] private AudioEngineOutputFeatureController _outputFeatureController;
    [ObservableProperty] private AudioEngineInputFeatureController _inputFeatureController;

    private readonly IAudioConfiguration _audioConfiguration;
    private readonly IAudioService _audioService;
    private readonly CommunicationHubManager _communicationHubManager;

    /// <summary>
    /// One timer is shared by both volume handlers. An input edit within 50 ms of an output edit
    /// stops the pending output callback, and the reverse also holds.
    /// </summary>
    private Timer _delayUpdateTimer;
    /// <summary>
    /// Set only for the duration of a programmatic assignment, so the matching On...Changed handler
    /// returns early instead of pushing the value back to the device.
    /// </summary>
    private bool _ignoreOutputVolumeUpdate;
    private bool _ignoreInputVolumeUpdate;
    private bool _ignoreOutputMutedUpdate;
    private bool _ignoreInputMutedUpdate;
    private bool _ignoreSidetoneEnabledUpdate;
    private bool _ignoreSidetoneVolumeUpdate;
    /// <summary>
    /// Serializes RefreshAudioEndpoints when overlapping GetBasicInfo runs hit it from thread-pool
    /// threads.
    /// </summary>
    private readonly object _endpointRefreshGuard = new object();

    /// <summary>
    /// Sidetone level bytes start at this offset, and the UI index is measured from it.
    /// </summary>
    private const byte SIDETONE_MIN = 196;

    /// <summary>
    /// Resolves the audio service and hub manager from the locator. Only Create, through the
    /// private constructor, also sets _audioConfiguration, which the endpoint lookups read.
    /// </summary>
    public CloudAlphaAirAudioViewModel()
    {
        _audioService = AppLocator.Current.GetService<IAudioService>();
        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
    }
    
    private CloudAlphaAirAudioViewModel(IAudioConfiguration audioConfiguration) : this()
    {
        _audioConfiguration = audioConfiguration;
    }

    /// <summary>
    /// Expects the feature controllers to be assigned already, as Create does, before activation
    /// toggles them on.
    /// </summary>
    protected override void OnActivated()
    {
        base.OnActivated();
        _audioService.OnEndpointsChanged += AudioServiceOnEndpointsChanged;
        _audioService.OnEndpointVolumeChanged += AudioServiceOnEndpointVolumeChanged;
        WeakReferenceMessenger.Default.Register<DriverInstallationResultMessage>(this, OnReceivedDriverInstallationResultMessage);
        OutputFeatureController.IsActive = true;
        InputFeatureController.IsActive = true;
        GetBasicInfo();
    }

    protected override void OnDeactivated()
    {
        // Unsubscribes the same handlers OnActivated added, so an inactive tab no longer reacts to
        // endpoint or driver events.
        base.OnDeactivated();
        _audioService.OnEndpointsChanged -= AudioServiceOnEndpointsChanged;
        _audioService.OnEndpointVolumeChanged -= AudioServiceOnEndpointVolumeChanged;
        WeakReferenceMessenger.Default.Unregister<DriverInstallationResultMessage>(this);
        OutputFeatureController.IsActive = false;
        InputFeatureController.IsActive = false;
    }

    private void AudioServiceOnEndpointsChanged()
    {
        GetBasicInfo();
    }

    private void AudioServiceOnEndpointVolumeChanged(AudioEndpoint? endpoint, bool muted, int volume, bool triggerBySystem)
    {
        // Ignores changes the app made itself and changes on endpoints whose product ID differs
        // from the configured one for that endpoint type.
        if (endpoint is null || !triggerBySystem || endpoint.ProductId != (endpoint.Type == AudioEndpointType.Output
                ? _audioConfiguration.AudioOutputEndpointProductId
                : _audioConfiguration.AudioInputEndpointProductId)) return;
        CommonUtils.RunOnUIThread(() =>
        {
            switch (endpoint.Type)
            {
                case AudioEndpointType.Output:
                    UpdateOutputMuted(muted);
                    UpdateOutputVolume(volume);
                    break;
                case AudioEndpointType.Input:
                    UpdateInputMuted(muted);
                    UpdateInputVolume(volume);
                    break;
            }
        });
    }

    /// <summary>
    /// The setter runs OnOutputVolumeChanged synchronously, so the flag is true exactly while that
    /// handler checks it. Running on the UI thread keeps the flag from being raced by user edits.
    /// </summary>
    private void UpdateOutputVolume(int vol) => CommonUtils.RunOnUIThread(() => { _ignoreOutputVolumeUpdate = true; OutputVolume = vol; _ignoreOutputVolumeUpdate = false; });
    private void UpdateInputVolume(int vol) => CommonUtils.RunOnUIThread(() => { _ignoreInputVolumeUpdate = true; InputVolume = vol; _ignoreInputVolumeUpdate = false; });
    private void UpdateOutputMuted(bool muted) => CommonUtils.RunOnUIThread(() => { _ignoreOutputMutedUpdate = true; OutputMuted = muted; _ignoreOutputMutedUpdate = false; });
    private void UpdateInputMuted(bool muted) => CommonUtils.RunOnUIThread(() => { _ignoreInputMutedUpdate = true; InputMuted = muted; _ignoreInputMutedUpdate = false; });
    private void UpdateSidetoneEnabledSilently(bool enabled) => CommonUtils.RunOnUIThread(() => { _ignoreSidetoneEnabledUpdate = true; SidetoneEnabled = enabled; _ignoreSidetoneEnabledUpdate = false; });
    private void UpdateSidetoneVolumeSilently(int vol) => CommonUtils.RunOnUIThread(() => { _ignoreSidetoneVolumeUpdate = true; SidetoneVolume = vol; _ignoreSidetoneVolumeUpdate = false; });
    /// <summary>
    /// A driver install can add or remove endpoints, so the full state is reloaded.
    /// </summary>
    private void OnReceivedDriverInstallationResultMessage(object recipient, DriverInstallationResultMessage message) => GetBasicInfo();

    /// <summary>
    /// Example: index 4 gives 196 + 4 = 200.
    /// </summary>
    public static byte ParseIndexToSidetone(int index) => (byte)(SIDETONE_MIN + index);
    /// <summary>
    /// Example: byte 200 gives index 4. A byte below 196 gives a negative index.
    /// </summary>
    public static int ParseSidetoneToIndex(byte sidetoneByte) => sidetoneByte - SIDETONE_MIN;

    /// <summary>
    /// Fire-and-forget. The blocking service and hub calls run on the thread pool, and each
    /// property update is marshalled back to the UI by the Update helpers.
    /// </summary>
    private async void GetBasicInfo()
    {
        await Task.Run(() =>
        {
            RefreshAudioEndpoints();
            var enabled = _communicationHubManager.GetAudioInputMonitoringStatus(BaseId);
            // A null status or level leaves the current property value unchanged.
            if (enabled.HasValue) UpdateSidetoneEnabledSilently(enabled.Value);
            var monitorLevel = _communicationHubManager.GetAudioInputMonitoringLevel(BaseId);
            if (monitorLevel.HasValue) UpdateSidetoneVolumeSilently(ParseSidetoneToIndex(monitorLevel.Value));
        });
    }

    private void RefreshAudioEndpoints()
    {
        // Virtual devices have no system endpoints. GetBasicInfo still queries their sidetone
        // state from the hub.
        if (CommonUtils.IsVirtualDevice(BaseId)) return;
        // Keeps input endpoints that match the configured input product ID and all other endpoints
        // that match the output product ID.
        var audioEndpoints = _audioService.GetAudioEndpoints()
            .FindAll(x => x.ProductId == (x.Type == AudioEndpointType.Input
                ? _audioConfiguration.AudioInputEndpointProductId
                : _audioConfiguration.AudioOutputEndpointProductId));
        lock (_endpointRefreshGuard)
        {
            foreach (var item in audioEndpoints)
            {
                // Endpoints without a friendly name are skipped. If several endpoints of one type
                // pass the filter, the last one processed sets the values.
                if (string.IsNullOrEmpty(item.FriendlyName)) continue;
                if (item.Type is AudioEndpointType.Input)
                {
                    UpdateInputVolume(_audioService.GetVolume(item.Id));

                    var isMute = _audioService.GetMuteState(item.Id);
                    // A null mute state leaves the muted property as it is.
                    if (isMute != null) UpdateInputMuted((bool)isMute);
                }

                if (item.Type is AudioEndpointType.Output)
                {
                    UpdateOutputVolume(_audioService.GetVolume(item.Id));

                    var isMute = _audioService.GetMuteState(item.Id);
                    if (isMute != null) UpdateOutputMuted((bool)isMute);

                }
            }
        }
    }

    private void StartOrResetDelayUpdateTimer(TimerCallback callback)
    {
        // Stops any pending callback before it is replaced, so only the latest edit within the
        // window is applied.
        _delayUpdateTimer?.Change(-1, -1);
        // One-shot timer with period 0. For example, a slider dragged through 10, 20 and 30 within
        // 50 ms writes only 30.
        _delayUpdateTimer = new Timer(callback, state: null, dueTime: 50, period: 0);
    }
    
    /// <summary>
    /// Builds the configuration and controllers before construction, because OnActivated uses the
    /// controllers and every endpoint filter uses the configuration.
    /// </summary>
    public static CloudAlphaAirAudioViewModel Create(DeviceInformation deviceInformation, AudioStorageData audioStorage)
    {
        var configuration = deviceInformation.DeviceModel.GetDeviceAudioConfiguration();
        // Ensures the shared microphone equalizer presets exist in storage before the input
        // controller is created from it.
        AudioEngineInputFeatureController.CreateCommonMicEqualizerPresets(audioStorage);
        var outputFeatureController = AudioEngineOutputFeatureController.Create(deviceInformation.BaseId, configuration, audioStorage);
        var inputFeatureController = AudioEngineInputFeatureController.Create(deviceInformation.BaseId, configuration, audioStorage);
        return new CloudAlphaAirAudioViewModel(configuration)
        {
            BaseId = deviceInformation.BaseId,
            OutputFeatureController = outputFeatureController,
            InputFeatureController = inputFeatureController
        };
    }

    partial void OnOutputVolumeChanged(int oldValue, int newValue)
    {
        if (_ignoreOutputVolumeUpdate) return;
        // The closure captures newValue, so the callback writes the value from the last edit, not
        // whatever the property holds when the timer fires.
        StartOrResetDelayUpdateTimer(_ => CommonUtils.RunOnUIThread(() =>
        {
            if (CommonUtils.IsVirtualDevice(BaseId)) return;
            var endpoint = _audioService?
                .GetAudioEndpoints()
                .Find(x => x.ProductId == _audioConfiguration.AudioOutputEndpointProductId && x.Type == AudioEndpointType.Output);
            if (endpoint is null) return;
            if (!string.IsNullOrEmpty(endpoint.Id))
                _audioService.SetVolume(endpoint.Id, newValue);
            // A volume of 0 shows as muted and any other volume as unmuted. UpdateOutputMuted
            // raises the ignore flag, so this changes only the property and never the endpoint
            // mute.
            UpdateOutputMuted(newValue == 0);
        }));
    }

    partial void OnInputVolumeChanged(int oldValue, int newValue)
    {
        if (_ignoreInputVolumeUpdate) return;
        StartOrResetDelayUpdateTimer(_ => CommonUtils.RunOnUIThread(() =>
        {
            if (CommonUtils.IsVirtualDevice(BaseId)) return;
            var endpoint = _audioService?
                .GetAudioEndpoints()
                .Find(x => x.ProductId == _audioConfiguration.AudioInputEndpointProductId && x.Type == AudioEndpointType.Input);
            if (endpoint is null) return;
            if (!string.IsNullOrEmpty(endpoint.Id))
                _audioService.SetVolume(endpoint.Id, newValue);
            // Same rule as for output: 0 shows as muted, and the endpoint mute is not written.
            UpdateInputMuted(newValue == 0);
        }));
    }
    
    /// <summary>
    /// Mute toggles are not debounced and go straight to the first matching output endpoint.
    /// </summary>
    partial void OnOutputMutedChanged(bool oldValue, bool newValue)
    {
        if (_ignoreOutputMutedUpdate) return;
        if (CommonUtils.IsVirtualDevice(BaseId)) return;
        var endpoint = _audioService?
            .GetAudioEndpoints()
            .Find(x => x.ProductId == _audioConfiguration.AudioOutputEndpointProductId && x.Type == AudioEndpointType.Output);
        if (endpoint is null) return;
        if (!string.IsNullOrEmpty(endpoint.Id))
            _audioService.SetMuteState(endpoint.Id, newValue);
    }

    /// <summary>
    /// Mirrors the output mute handler, using the input product ID and endpoint type.
    /// </summary>
    partial void OnInputMutedChanged(bool oldValue, bool newValue)
    {
        if (_ignoreInputMutedUpdate) return;
        if (CommonUtils.IsVirtualDevice(BaseId)) return;
        var endpoint = _audioService?
            .GetAudioEndpoints()
            .Find(x => x.ProductId == _audioConfiguration.AudioInputEndpointProductId && x.Type == AudioEndpointType.Input);
        if (endpoint is null) return;
        if (!string.IsNullOrEmpty(endpoint.Id))
            _audioService.SetMuteState(endpoint.Id, newValue);
    }

    partial void OnSidetoneEnabledChanged(bool oldValue, bool newValue)
    {
        if(_ignoreSidetoneEnabledUpdate) return;
        // Sidetone on/off is stored through the hub rather than on an audio endpoint.
        _communicationHubManager.SetAudioInputMonitoringStatus(BaseId, newValue);
    }

    partial void OnSidetoneVolumeChanged(int oldValue, int newValue)
    {
        if(_ignoreSidetoneVolumeUpdate) return;
        // Converts the UI index back to the device byte. For example, index 10 is sent as 206.
        _communicationHubManager.SetAudioInputMonitoringLevel(BaseId, ParseIndexToSidetone(newValue));
    }
}
#pragma warning restore CS0075
