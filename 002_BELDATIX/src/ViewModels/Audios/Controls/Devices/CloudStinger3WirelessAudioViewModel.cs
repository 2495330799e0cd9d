using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Avalonia;
using CommonUtils = BELDATIX.Commons.CommonUtils;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Google.FlatBuffers;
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

/// <summary>
/// Represents the audio view model of the Cloud Stinger 3 Wireless headset.
/// <para>
/// This view model interacts with the audio service and the communication hub manager to get various information related to audio devices, and to update the audio device settings.
/// </para>
/// </summary>
public partial class CloudStinger3WirelessAudioViewModel : ObservableRecipient, IDeviceTabViewModel
{
    /// <summary>
    /// Gets or sets the <see cref="BaseId"/>.
    /// This base id is initialized when creating a device tab.
    /// </summary>
    [ObservableProperty]
    private ulong _baseId;

    /// <summary>
    /// Gets or sets the <see cref="OutputVolume"/>.
    /// </summary>
    [ObservableProperty]
    private int _outputVolume;

    /// <summary>
    /// Gets or sets the <see cref="InputVolume"/>.
    /// </summary>
    [ObservableProperty]
    private int _inputVolume;

    /// <summary>
    /// Gets or sets the <see cref="OutputMuted"/>.
    /// </summary>
    [ObservableProperty]
    private bool _outputMuted;

    /// <summary>
    /// Gets or sets the <see cref="InputMuted"/>.
    /// </summary>
    [ObservableProperty]
    private bool _inputMuted;

    /// <summary>
    /// Gets or sets the <see cref="SidetoneEnabled"/>.
    /// This field is used to indicate to the microphone whether the sound output processed by this microphone should be monitored for sidetone(feedback through onboard speaker/headphone jack).
    /// </summary>
    [ObservableProperty]
    private bool _sidetoneEnabled;

    [ObservableProperty]
    private AudioEngineOutputFeatureController? _outputFeatureController;

    [ObservableProperty]
    private AudioEngineInputFeatureController? _inputFeatureController;

    private readonly IAudioConfiguration? _audioConfiguration;
    private readonly IAudioService? _audioService;
    private readonly CommunicationHubManager _communicationHubManager;
    private Timer? _delayUpdateTimer = null;

    private bool _ignoreOutputVolumeUpdate = false;
    private bool _ignoreInputVolumeUpdate = false;
    private bool _ignoreOutputMutedUpdate = false;
    private bool _ignoreInputMutedUpdate = false;
    private bool _ignoreSidetoneEnabledUpdate = false;

    /// <summary>
    /// Gets the minimum size of the associated view.
    /// </summary>
    public Size MinSize
    {
        get
        {
            // 48 + 720 + 48 = 816 wide and 24 + 248 + 24 = 296 high.
            double w = 48 + 720 + 48; // Marginleft + Content + Marginright
            double h = 24 + 248 + 24; // MarginTop + Content + MarginBottom

            return new Size(w, h);
        }
    }

    /// <summary>
    /// Gets the maximum size of the associated view.
    /// </summary>
    public Size MaxSize
    {
        get
        {
            // 48 + 816 + 48 = 912 wide. The height is the same 296 as MinSize, so the view can
            // only grow in width.
            double w = 48 + 816 + 48; // Marginleft + Content + Marginright
            double h = 24 + 248 + 24; // MarginTop + Content + MarginBottom

            return new Size(w, h);
        }
    }

    private readonly object _endpointRefreshGuard = new object();

    /// <summary>
    /// Constructor.
    /// </summary>
    public CloudStinger3WirelessAudioViewModel()
    {
        // GetService may return null, which is why the audio service is nullable. The hub manager
        // is required, and resolving it fails if it is missing.
        _audioService = AppLocator.Current.GetService<IAudioService>();
        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    private CloudStinger3WirelessAudioViewModel(IAudioConfiguration audioConfiguration) : this()
    {
        _audioConfiguration = audioConfiguration;
    }

    /// <inheritdoc/>
    protected override void OnActivated()
    {
        base.OnActivated();

        // Handlers are attached here and removed in OnDeactivated. This way an inactive tab
        // neither reacts to nor writes to the device.
        _audioService.OnEndpointsChanged += AudioServiceOnEndpointsChanged;
        _audioService.OnEndpointVolumeChanged += AudioServiceOnEndpointVolumeChanged;
        _communicationHubManager.OnReceivedNotificationMessage += OnReceivedDeviceNotificationMessage;
        WeakReferenceMessenger.Default.Register<DriverInstallationResultMessage>(this, OnReceivedDriverInstallationResultMessage);

        // The feature controllers follow this view model's active state.
        OutputFeatureController.IsActive = true;
        InputFeatureController.IsActive = true;

        // Values are read again on every activation, since they may have changed while the tab was
        // inactive.
        GetBasicInfo();
    }

    /// <inheritdoc/>
    protected override void OnDeactivated()
    {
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
    /// triggerBySystem separates changes made by the operating system from those made by this app.
    /// Only the former are mirrored into the view model.
    /// </summary>
    private void AudioServiceOnEndpointVolumeChanged(AudioEndpoint endpoint, bool muted, int volume, bool triggerBySystem)
    {
        if (endpoint is null) return;

        // This event was not triggered by the system, so we don't need to handle it.
        if (!triggerBySystem) return;

        // Because this view model creation is 1:1 with the device corresponding to _audioConfiguration.AudioOutputEndpointProductId or _audioConfiguration.AudioInputEndpointProductId,
        // so you can check the current endpoint through ProductId.
        ushort? endpointProductId = endpoint.ProductId;
        if (endpointProductId != _audioConfiguration.AudioInputEndpointProductId && endpointProductId != _audioConfiguration.AudioOutputEndpointProductId) return;

        // The audio service may raise this event off the UI thread. The property setters must run
        // on the UI thread because they notify bindings.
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
                default:
                    break;
            }
        });
    }

    /// <summary>
    /// The payload is a FlatBuffers Message. Its BaseId decides whether the notification belongs to
    /// this device tab, because several tabs may receive the same notification.
    /// </summary>
    private void OnReceivedDeviceNotificationMessage(CommunicationHub.Notification notification, byte[] payload)
    {
        CommunicationHub.Message incomingMessage = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(payload));
        if (incomingMessage.BaseId != BaseId) return;

        switch (notification)
        {
            case CommunicationHub.Notification.MicrophoneMuteNotification:
                {
                    var notificationData = incomingMessage.ActionAsIncomingNotification().NotificationAsMicrophoneMuteNotification();
                    UpdateInputMutedSilently(notificationData.IsMuted);
                }
                break;

            case CommunicationHub.Notification.SidetoneMuteStateChangedNotification:
                {
                    var notificationData = incomingMessage.ActionAsIncomingNotification().NotificationAsSidetoneMuteStateChangedNotification();
                    UpdateSidetoneEnabledSilently(notificationData.IsOn);
                }
                break;

            case CommunicationHub.Notification.WirelessRFDongleStatusNotification:
                {
                    var notificationData = incomingMessage.ActionAsIncomingNotification().NotificationAsWirelessRFDongleStatusNotification();
                    // Only a reconnect triggers a full re-read. A disconnect leaves the last known
                    // values shown.
                    if (notificationData.Connected)
                    {
                        GetBasicInfo();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Update the <see cref="OutputVolume"/> silently.
    /// </summary>
    private void UpdateOutputVolumeSilently(int vol)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            // The flag is set and cleared around a synchronous setter, so it covers only the
            // change handler raised by this one assignment. If the value is equal, no handler runs
            // and the flag is simply reset.
            _ignoreOutputVolumeUpdate = true;
            OutputVolume = vol;
            _ignoreOutputVolumeUpdate = false;
        });
    }

    /// <summary>
    /// Update the <see cref="InputVolume"/> silently.
    /// </summary>
    private void UpdateInputVolumeSilently(int vol)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreInputVolumeUpdate = true;
            InputVolume = vol;
            _ignoreInputVolumeUpdate = false;
        });
    }

    /// <summary>
    /// Update the <see cref="OutputMuted"/> silently.
    /// </summary>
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
    /// Update the <see cref="InputMuted"/> silently.
    /// </summary>
    private void UpdateInputMutedSilently(bool muted)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreInputMutedUpdate = true;
            InputMuted = muted;
            _ignoreInputMutedUpdate = false;
        });
    }

    /// <summary>
    /// Update the <see cref="SidetoneEnabled"/> silently.
    /// </summary>
    private void UpdateSidetoneEnabledSilently(bool enabled)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreSidetoneEnabledUpdate = true;
            SidetoneEnabled = enabled;
            _ignoreSidetoneEnabledUpdate = false;
        });
    }

    /// <summary>
    /// A new driver can change the set of audio endpoints, so the full state is read again.
    /// </summary>
    private void OnReceivedDriverInstallationResultMessage(object recipient, DriverInstallationResultMessage message)
    {
        // Installer (or some other method) installs the virtual device driver. 
        GetBasicInfo();
    }

    /// <summary>
    /// Get basic information from the device.
    /// </summary>
    private async void GetBasicInfo()
    {
        await Task.Run(() =>
        {
            RefreshAudioEndpoints();

            // A null result means the headset gave no answer. In that case the current value is
            // kept rather than overwritten.
            bool? sidetoneEnabled = _communicationHubManager.GetAudioInputMonitoringStatus(BaseId);
            if (sidetoneEnabled is not null)
            {
                UpdateSidetoneEnabledSilently((bool)sidetoneEnabled);
            }

            bool? inputMuteStatus = _communicationHubManager.GetAudioInputMuteStatus(BaseId);
            if (inputMuteStatus is not null)
            {
                UpdateInputMutedSilently((bool)inputMuteStatus);
            }
        });
    }

    private void RefreshAudioEndpoints()
    {
        // To prevent duplicate processing, the current endpoint name virtual device uses a unique BaseId duduring mid period,
        // so we need to block the following code from being executed when the virtual device name exists.
        if (CommonUtils.IsVirtualDevice(BaseId)) return;

        // _audioService will be null when this view model is instanced as an element of designer.
        // In that case, _audioService will not be null when running in the application.
        List<AudioEndpoint> availableEndpoints = _audioService.GetAudioEndpoints().FindAll((x) =>
        {
            ushort? endpointProductId = x.ProductId;
            return endpointProductId == _audioConfiguration.AudioOutputEndpointProductId || endpointProductId == _audioConfiguration.AudioInputEndpointProductId;
        });

        // GetBasicInfo can run several times at once, for example when an endpoint change and a
        // dongle reconnect happen together. The lock keeps their endpoint passes from
        // interleaving.
        lock (_endpointRefreshGuard)
        {
            foreach (AudioEndpoint endpoint in availableEndpoints)
            {
                // Endpoints with no friendly name are skipped and their values are not read.
                if (string.IsNullOrEmpty(endpoint.FriendlyName)) continue;

                // Get the current input endpoint and its values
                if (endpoint.Type is AudioEndpointType.Input)
                {
                    UpdateInputVolumeSilently(_audioService.GetVolume(endpoint.Id));

                    // A null mute state leaves the shown mute value unchanged, while the volume is
                    // still updated.
                    bool? muteState = _audioService.GetMuteState(endpoint.Id);
                    if (muteState is not null)
                    {
                        UpdateInputMutedSilently((bool)muteState);
                    }
                }

                // Get the current output endpoint and its values
                if (endpoint.Type is AudioEndpointType.Output)
                {
                    UpdateOutputVolumeSilently(_audioService.GetVolume(endpoint.Id));

                    bool? muteState = _audioService.GetMuteState(endpoint.Id);
                    if (muteState is not null)
                    {
                        UpdateOutputMutedSilently((bool)muteState);
                    }
                }
            }
        }
    }

    private void StartOrResetDelayUpdateTimer(TimerCallback callback)
    {
        // One timer serves both volume sliders. Stopping the pending one before replacing it means
        // only the last change within 50 ms is applied. A quick run of slider moves leads to a
        // single SetVolume call.
        _delayUpdateTimer?.Change(Timeout.Infinite, Timeout.Infinite);
        // Due time 50 ms and period 0 make this a one-shot callback. The callback runs on a
        // thread-pool thread, which is why each caller marshals back to the UI thread.
        _delayUpdateTimer = new Timer(callback, null, 50, 0);
    }

    /// <summary>
    /// Create's an instance of in the <see cref="CloudStinger3WirelessAudioViewModel"/> class.
    /// </summary>
    public static CloudStinger3WirelessAudioViewModel Create(DeviceInformation deviceInformation, AudioStorageData audioStorage)
    {
        // Common microphone equalizer presets are added to the storage before the input controller
        // is created from that same storage.
        var audioConfiguration = deviceInformation.DeviceModel.GetDeviceAudioConfiguration();
        AudioEngineInputFeatureController.CreateCommonMicEqualizerPresets(audioStorage);

        var outputfeatureController = AudioEngineOutputFeatureController.Create(deviceInformation.BaseId, audioConfiguration, audioStorage);
        var inputfeatureController = AudioEngineInputFeatureController.Create(deviceInformation.BaseId, audioConfiguration, audioStorage);

        // The private constructor sets _audioConfiguration, which the endpoint lookups compare
        // product ids against. The parameterless constructor leaves it null.
        return new CloudStinger3WirelessAudioViewModel(audioConfiguration)
        {
            BaseId = deviceInformation.BaseId,
            OutputFeatureController = outputfeatureController,
            InputFeatureController = inputfeatureController,
        };
    }

    /// <summary>
    /// Handles logic for when the <see cref="OutputVolume"/> property changes.
    /// </summary>
    /// <param name="oldValue">Old value of <see cref="OutputVolume"/>.</param>
    /// <param name="newValue">New value of <see cref="OutputVolume"/>.</param>
    partial void OnOutputVolumeChanged(int oldValue, int newValue)
    {
        // Values pushed from the system or the headset arrive here with the flag set. Skipping
        // them keeps those updates from being written back to the endpoint and echoed again.
        if (_ignoreOutputVolumeUpdate) return;

        // The captured newValue is the value at the time of this change. A later change replaces
        // the timer, so only the latest value reaches the endpoint.
        StartOrResetDelayUpdateTimer((state) =>
        {
            CommonUtils.RunOnUIThread(() =>
            {
                if (CommonUtils.IsVirtualDevice(BaseId)) return;

                AudioEndpoint? endpoint = _audioService?.GetAudioEndpoints().Find((x) =>
                {
                    ushort? endpointProductId = x.ProductId;
                    return endpointProductId == _audioConfiguration.AudioOutputEndpointProductId && x.Type == AudioEndpointType.Output;
                });

                if (endpoint is null) return;

                if (!string.IsNullOrEmpty(endpoint.Id))
                {
                    _audioService.SetVolume(endpoint.Id, newValue);
                }

                // A volume of zero is shown as muted and any other volume as unmuted. This goes
                // through the silent path so the mute handler does not also call SetMuteState.
                UpdateOutputMutedSilently(newValue == 0);
            });
        });
    }

    /// <summary>
    /// Handles logic for when the <see cref="InputVolume"/> property changes.
    /// </summary>
    /// <param name="oldValue">Old value of <see cref="InputVolume"/>.</param>
    /// <param name="newValue">New value of <see cref="InputVolume"/>.</param>
    partial void OnInputVolumeChanged(int oldValue, int newValue)
    {
        // Skips values pushed from the system or the headset, so they are not sent back to the
        // input endpoint.
        if (_ignoreInputVolumeUpdate) return;

        StartOrResetDelayUpdateTimer((state) =>
        {
            CommonUtils.RunOnUIThread(() =>
            {
                if (CommonUtils.IsVirtualDevice(BaseId)) return;

                AudioEndpoint? endpoint = _audioService?.GetAudioEndpoints().Find((x) =>
                {
                    ushort? endpointProductId = x.ProductId;
                    return endpointProductId == _audioConfiguration.AudioInputEndpointProductId && x.Type == AudioEndpointType.Input;
                });

                if (endpoint is null) return;

                if (!string.IsNullOrEmpty(endpoint.Id))
                {
                    _audioService.SetVolume(endpoint.Id, newValue);
                }

                // Mirrors the output rule: input volume zero shows as muted, anything else as
                // unmuted, with no SetMuteState call.
                UpdateInputMutedSilently(newValue == 0);
            });
        });
    }

    /// <summary>
    /// Handles logic for when the <see cref="OutputMuted"/> property changes.
    /// </summary>
    /// <param name="oldValue">Old value of <see cref="OutputMuted"/>.</param>
    /// <param name="newValue">New value of <see cref="OutputMuted"/>.</param>
    partial void OnOutputMutedChanged(bool oldValue, bool newValue)
    {
        // Mute changes are applied at once, with no delay timer, unlike the volume changes.
        if (_ignoreOutputMutedUpdate) return;

        // Virtual devices are never written to from here. This matches the guard in
        // RefreshAudioEndpoints.
        if (CommonUtils.IsVirtualDevice(BaseId)) return;

        AudioEndpoint? endpoint = _audioService?.GetAudioEndpoints().Find((x) =>
        {
            ushort? endpointProductId = x.ProductId;
            return endpointProductId == _audioConfiguration.AudioOutputEndpointProductId && x.Type == AudioEndpointType.Output;
        });

        if (endpoint is null) return;

        if (!string.IsNullOrEmpty(endpoint.Id))
        {
            _audioService.SetMuteState(endpoint.Id, newValue);
        }
    }

    /// <summary>
    /// Handles logic for when the <see cref="SidetoneEnabled"/> property changes.
    /// </summary>
    /// <param name="oldValue">Old value of <see cref="SidetoneEnabled"/>.</param>
    /// <param name="newValue">New value of <see cref="SidetoneEnabled"/>.</param>
    partial void OnSidetoneEnabledChanged(bool oldValue, bool newValue)
    {
        // Only user changes reach the headset. Values read from the headset or sent by its
        // notifications come through the silent setter and are not sent back.
        if (_ignoreSidetoneEnabledUpdate) return;

        _communicationHubManager.SetAudioInputMonitoringStatus(BaseId, newValue);
    }
}
