/*
 * Keeps a headset tab's output and input volume, mute and sidetone controls in step with the
 * platform audio service and the communication hub. System-side changes arrive through
 * audio-service events, driver-installation messages and GetBasicInfo, and are applied through the
 * Silently helpers, which raise a flag so the generated change handlers do not write the value
 * back. User volume changes are debounced through one shared timer before reaching the endpoint,
 * while mute changes are written at once and sidetone goes to the hub. Instances come from Create,
 * which supplies the audio configuration and both feature controllers that OnActivated relies on.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Avalonia;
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
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Audios.Controls.Devices;

public partial class Cloud3AudioViewModel : ObservableRecipient, IDeviceTabViewModel
{
    #region Properties

    /// <summary>
    /// Device identifier used for the virtual-device checks and for the sidetone query and update
    /// on the communication hub.
    /// </summary>
    [ObservableProperty] private ulong _baseId;
    [ObservableProperty] private int _outputVolume;
    [ObservableProperty] private int _inputVolume;
    [ObservableProperty] private bool _outputMuted;
    [ObservableProperty] private bool _inputMuted;
    [ObservableProperty] private bool _sidetoneEnabled;
    [ObservableProperty] private AudioEngineOutputFeatureController _outputFeatureController;
    [ObservableProperty] private AudioEngineInputFeatureController _inputFeatureController;

    public Size MinSize => new Size(816, 296);
    public Size MaxSize => new Size(912, 296);

    /// <summary>
    /// Serializes RefreshAudioEndpoints, which runs on the thread pool and can be started
    /// concurrently by endpoint changes, driver messages and activation.
    /// </summary>
    private readonly Object _endpointRefreshGuard = new Object();

    /// <summary>
    /// Assigned only through the private constructor that Create uses; every endpoint lookup reads
    /// its product ids.
    /// </summary>
    private readonly IAudioConfiguration? _audioConfiguration;
    private readonly IAudioService _audioService;
    private readonly CommunicationHubManager _communicationHubManager;
    /// <summary>
    /// Shared by the output and input volume handlers, so a new change on either side replaces any
    /// pending callback, whichever side scheduled it.
    /// </summary>
    private Timer? _delayUpdateTimer;

    /// <summary>
    /// Each flag is true only while a Silently helper assigns its property, so the matching
    /// OnXChanged handler returns without touching the device.
    /// </summary>
    private bool _ignoreOutputVolumeUpdate;
    private bool _ignoreInputVolumeUpdate;
    private bool _ignoreOutputMutedUpdate;
    private bool _ignoreInputMutedUpdate;
    private bool _ignoreSidetoneEnabledUpdate;

    #endregion

    #region Constructor

    public Cloud3AudioViewModel()
    {
        _audioService = AppLocator.Current.GetService<IAudioService>()!;
        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
    }

    /// <summary>
    /// Chains to the public constructor first so both services are resolved before the
    /// configuration is stored.
    /// </summary>
    private Cloud3AudioViewModel(IAudioConfiguration audioConfiguration) : this()
    {
        _audioConfiguration = audioConfiguration;
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Controllers must already be set, as Create does; the final GetBasicInfo loads the current
    /// device state once handlers are attached.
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

    /// <summary>
    /// Mirrors OnActivated so an inactive tab receives no endpoint events or driver messages.
    /// </summary>
    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        _audioService.OnEndpointsChanged -= AudioServiceOnEndpointsChanged;
        _audioService.OnEndpointVolumeChanged -= AudioServiceOnEndpointVolumeChanged;
        WeakReferenceMessenger.Default.Unregister<DriverInstallationResultMessage>(this);
        OutputFeatureController.IsActive = false;
        InputFeatureController.IsActive = false;
    }

    #endregion

    #region Private Methods

    private void AudioServiceOnEndpointsChanged()
    {
        GetBasicInfo();
    }

    private void AudioServiceOnEndpointVolumeChanged(AudioEndpoint? endpoint, bool muted, int volume, bool triggerBySystem)
    {
        // Only system-triggered changes on an endpoint whose product id matches the configured id
        // for its own direction pass; an output endpoint is compared with
        // AudioOutputEndpointProductId, an input one with AudioInputEndpointProductId.
        if (endpoint is null || triggerBySystem == false || endpoint.ProductId != (endpoint.Type == AudioEndpointType.Output
                ? _audioConfiguration.AudioOutputEndpointProductId
                : _audioConfiguration.AudioInputEndpointProductId))
            return;

        CommonUtils.RunOnUIThread(() =>
        {
            // Mute is applied before volume; both helpers queue their own UI-thread work.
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
    /// The generated setter calls OnOutputVolumeChanged synchronously, so the handler sees the flag
    /// still true; resetting it afterwards lets later user edits through.
    /// </summary>
    private void UpdateOutputVolumeSilently(int vol)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreOutputVolumeUpdate = true;
            OutputVolume = vol;
            _ignoreOutputVolumeUpdate = false;
        });
    }

    private void UpdateInputVolumeSilently(int vol)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreInputVolumeUpdate = true;
            InputVolume = vol;
            _ignoreInputVolumeUpdate = false;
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

    private void UpdateInputMutedSilently(bool muted)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreInputMutedUpdate = true;
            InputMuted = muted;
            _ignoreInputMutedUpdate = false;
        });
    }

    private void UpdateSidetoneEnabledSilently(bool enabled)
    {
        CommonUtils.RunOnUIThread(() =>
        {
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
    /// Refresh and the sidetone query run off the UI thread; each Silently helper marshals its
    /// property update back.
    /// </summary>
    private async void GetBasicInfo()
    {
        await Task.Run(() =>
        {
            RefreshAudioEndpoints();

            // A null status leaves SidetoneEnabled unchanged.
            bool? sidetonestatus = _communicationHubManager.GetAudioInputMonitoringStatus(BaseId);
            if (sidetonestatus != null)
                UpdateSidetoneEnabledSilently((bool)sidetonestatus);
        });
    }

    private void RefreshAudioEndpoints()
    {
        // Virtual devices skip endpoint reading, but GetBasicInfo still queries sidetone for them.
        if (CommonUtils.IsVirtualDevice(BaseId))
            return;

        // Keeps endpoints whose product id matches the configured id for their own direction.
        var audioEndpoints = _audioService.GetAudioEndpoints().FindAll(x => x.ProductId == (x.Type == AudioEndpointType.Input
            ? _audioConfiguration.AudioInputEndpointProductId
            : _audioConfiguration.AudioOutputEndpointProductId));
        lock (_endpointRefreshGuard)
        {
            foreach (var endpoint in audioEndpoints)
            {
                // Endpoints without a friendly name are ignored; if several match one direction,
                // the last one processed sets the properties.
                if (string.IsNullOrEmpty(endpoint.FriendlyName))
                    continue;

                if (endpoint.Type == AudioEndpointType.Input)
                {
                    UpdateInputVolumeSilently(_audioService.GetVolume(endpoint.Id));
                    bool? muted = _audioService.GetMuteState(endpoint.Id);
                    // A null mute state leaves the current mute property as it is.
                    if (muted != null)
                        UpdateInputMutedSilently((bool)muted);
                }

                if (endpoint.Type == AudioEndpointType.Output)
                {
                    UpdateOutputVolumeSilently(_audioService.GetVolume(endpoint.Id));
                    bool? muted = _audioService.GetMuteState(endpoint.Id);
                    if (muted != null)
                        UpdateOutputMutedSilently((bool)muted);
                }
            }
        }
    }

    private void StartOrResetDelayUpdateTimer(TimerCallback callback)
    {
        // Change(-1, -1) disables the pending timer so its callback never runs.
        _delayUpdateTimer?.Change(-1, -1);
        // Fires once after 50 ms, with period 0 meaning no repeat. Example: values 10, 20, 30 set
        // within 50 ms apply only 30, because each call replaces the previous timer.
        _delayUpdateTimer = new Timer(callback, null, 50, 0);
    }

    #endregion

    #region Public Methods

    public static Cloud3AudioViewModel Create(DeviceInformation deviceInformation, AudioStorageData audioStorage)
    {
        // Common mic equalizer presets are prepared in storage before either controller is built
        // from it.
        var audioConfiguration = deviceInformation.DeviceModel.GetDeviceAudioConfiguration();
        AudioEngineInputFeatureController.CreateCommonMicEqualizerPresets(audioStorage);

        var outputFeatureController = AudioEngineOutputFeatureController.Create(deviceInformation.BaseId, audioConfiguration, audioStorage);
        var inputFeatureController = AudioEngineInputFeatureController.Create(deviceInformation.BaseId, audioConfiguration, audioStorage);

        // The object initializer sets BaseId and the controllers after the private constructor has
        // run.
        return new Cloud3AudioViewModel(audioConfiguration)
        {
            BaseId = deviceInformation.BaseId,
            OutputFeatureController = outputFeatureController,
            InputFeatureController = inputFeatureController
        };
    }

    /// <summary>
    /// Runs for user edits; silent updates are filtered by the flag before any timer starts.
    /// </summary>
    partial void OnOutputVolumeChanged(int oldValue, int newValue)
    {
        if (_ignoreOutputVolumeUpdate)
            return;

        StartOrResetDelayUpdateTimer(_ =>
        {
            // The timer callback runs on a pool thread, so endpoint work is moved to the UI
            // thread.
            CommonUtils.RunOnUIThread(() =>
            {
                if (CommonUtils.IsVirtualDevice(BaseId))
                    return;

                // Uses the first endpoint matching the output product id and type.
                var ep = _audioService?.GetAudioEndpoints()
                    .Find(x => x.ProductId == _audioConfiguration.AudioOutputEndpointProductId
                            && x.Type == AudioEndpointType.Output);
                if (ep is null) return;

                if (!string.IsNullOrEmpty(ep.Id))
                    _audioService.SetVolume(ep.Id, newValue);

                // Zero volume counts as muted and any other value as unmuted. Example: newValue 0
                // sets OutputMuted true silently, so SetMuteState is not called for it.
                UpdateOutputMutedSilently(newValue == 0);
            });
        });
    }

    /// <summary>
    /// Same debounced path as output volume, against the input endpoint and input mute.
    /// </summary>
    partial void OnInputVolumeChanged(int oldValue, int newValue)
    {
        if (_ignoreInputVolumeUpdate)
            return;

        StartOrResetDelayUpdateTimer(_ =>
        {
            CommonUtils.RunOnUIThread(() =>
            {
                if (CommonUtils.IsVirtualDevice(BaseId))
                    return;

                var ep = _audioService?.GetAudioEndpoints()
                    .Find(x => x.ProductId == _audioConfiguration.AudioInputEndpointProductId
                            && x.Type == AudioEndpointType.Input);
                if (ep is null) return;

                if (!string.IsNullOrEmpty(ep.Id))
                    _audioService.SetVolume(ep.Id, newValue);

                // Example: newValue 0 sets InputMuted true without calling SetMuteState.
                UpdateInputMutedSilently(newValue == 0);
            });
        });
    }

    /// <summary>
    /// Mute changes are written at once, without the debounce timer.
    /// </summary>
    partial void OnOutputMutedChanged(bool oldValue, bool newValue)
    {
        if (_ignoreOutputMutedUpdate) return;
        if (CommonUtils.IsVirtualDevice(BaseId)) return;

        var ep = _audioService?.GetAudioEndpoints()
            .Find(x => x.ProductId == _audioConfiguration.AudioOutputEndpointProductId
                    && x.Type == AudioEndpointType.Output);
        if (ep is null) return;

        if (!string.IsNullOrEmpty(ep.Id))
            _audioService.SetMuteState(ep.Id, newValue);
    }

    partial void OnInputMutedChanged(bool oldValue, bool newValue)
    {
        if (_ignoreInputMutedUpdate) return;
        if (CommonUtils.IsVirtualDevice(BaseId)) return;

        // Uses the first endpoint matching the input product id and type.
        var ep = _audioService?.GetAudioEndpoints()
            .Find(x => x.ProductId == _audioConfiguration.AudioInputEndpointProductId
                    && x.Type == AudioEndpointType.Input);
        if (ep is null) return;

        if (!string.IsNullOrEmpty(ep.Id))
            _audioService.SetMuteState(ep.Id, newValue);
    }

    /// <summary>
    /// Silent updates from GetBasicInfo are skipped, so only user changes reach the hub for this
    /// BaseId.
    /// </summary>
    partial void OnSidetoneEnabledChanged(bool oldValue, bool newValue)
    {
        if (_ignoreSidetoneEnabledUpdate)
            return;

        _communicationHubManager.SetAudioInputMonitoringStatus(BaseId, newValue);
    }

    #endregion
}
