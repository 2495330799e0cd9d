/*
 * Keeps a device tab's microphone and headphone controls in sync with the operating system's audio
 * endpoints and with the device itself. Endpoint volume and mute values come from IAudioService.
 * Polar pattern and monitoring balance travel through CommunicationHubManager. Values read from
 * the system or the device go through the "Silently" helpers, which raise a per-property ignore
 * flag so the generated change handlers do not send them back. Values changed in the UI reach
 * those handlers, which write to the endpoint or device, with slider-type values debounced by a
 * shared 50 ms timer. Create is the intended entry point, and OnActivated/OnDeactivated attach and
 * detach every event source.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Avalonia;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Google.FlatBuffers;
using BELDATIX.Common.Device;
using BELDATIX.Commons;
using BELDATIX.Configurations;
using BELDATIX.Extensions;
using BELDATIX.FeatureControllers;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages.Drivers;
using BELDATIX.Models.Storages.Audios;
using BELDATIX.Platform.Services.Audio;
using Splat;
using CustomDeviceNotification = CommunicationHub.Notification;
using Message = CommunicationHub.Message;
using PolarPattern = CommunicationHub.PolarPattern;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Audios.Controls.Devices;

public partial class QuadCast2SAudioViewModel : ObservableRecipient, IDeviceTabViewModel
{
    #region Properties

    /// <summary>
    /// The tab's width may range from 816 to 912 while its height stays fixed at 296.
    /// </summary>
    public Size MinSize => new(816, 296);
    public Size MaxSize => new(912, 296);
    [ObservableProperty] private ulong _baseId;
    /// <summary>
    /// The icon order is the index order used by UpdateSelectedPolarPattern and
    /// OnSelectedPolarPatternIndexChanged (0 Cardioid, 1 Omni, 2 Stereo, 3 Bidirectional), so the
    /// three must change together.
    /// </summary>
    [ObservableProperty] private ObservableCollection<string> _polarPatternsIcons;
    [ObservableProperty] private int _selectedPolarPatternIndex;
    [ObservableProperty] private int _inputVolume;
    [ObservableProperty] private bool _inputMuted;
    [ObservableProperty] private bool _isEnableInputControl;
    [ObservableProperty] private int _outputVolume;
    [ObservableProperty] private bool _outputMuted;
    /// <summary>
    /// Holds the device's balance level minus 3, so device level 3 shows as 0 and device level 5 as
    /// 2.
    /// </summary>
    [ObservableProperty] private int _balanceVolume;
    [ObservableProperty] private bool _isEnableOutputControl;

    /// <summary>
    /// Starts as true so the cardioid description shows before the device reports a pattern,
    /// matching the default index 0.
    /// </summary>
    [ObservableProperty]
    private bool _isCardioidDescVisible = true;

    [ObservableProperty] private bool _isOmnidirectionalDescVisible;
    [ObservableProperty] private bool _isStereoDescVisible;
    [ObservableProperty] private bool _isBidirectionalDescVisible;
    [ObservableProperty] private AudioEngineInputFeatureController _inputFeatureController;

    #endregion

    #region Field

    private const int AudioEndpointProductId = 3460;

    /// <summary>
    /// Guards _inputEndpointSnapshot, which RefreshAudioEndpoints clears and refills from a
    /// thread-pool thread.
    /// </summary>
    private readonly object _endpointSnapshotGuard = new();
    private readonly IAudioConfiguration _audioConfiguration;
    private readonly IAudioService _audioService;
    private readonly CommunicationHubManager _communicationHubManager;
    private AudioEndpoint _inputEndpointSnapshot;
    private Timer? _delayUpdateTimer;
    /// <summary>
    /// Each ignore flag is raised only around an assignment made by the matching Silently helper,
    /// so its partial On...Changed handler returns without writing back to the system or device.
    /// </summary>
    private bool _ignoreInputVolumeUpdate;
    private bool _ignoreInputMutedUpdate;
    private bool _ignoreOutputVolumeUpdate;
    private bool _ignoreOutputMutedUpdate;
    private bool _ignoreBalanceVolumeUpdate;
    private bool _ignoreSelectedPolarPatternIndexUpdate;
    /// <summary>
    /// Raised for 50 ms after a balance write, while the notification handler's guarded case skips
    /// balance notifications so stale device echoes cannot move the slider back.
    /// </summary>
    private bool _ignoreDeviceBalanceNotificationUpdate;

    #endregion

    #region Constructors

    /// <summary>
    /// Resolves services from the locator and fills the icon list, but leaves _audioConfiguration
    /// unset; only the private constructor, reached through Create, assigns it.
    /// </summary>
    public QuadCast2SAudioViewModel()
    {
        _audioService = AppLocator.Current.GetService<IAudioService>();
        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
        PolarPatternsIcons =
        [
            "avares://BELDATIX/Assets/Icons/icon-device-polar-patterns-cardioid.svg",
            "avares://BELDATIX/Assets/Icons/icon-device-polar-patterns-omnidirectional.svg",
            "avares://BELDATIX/Assets/Icons/icon-device-polar-patterns-stereo.svg",
            "avares://BELDATIX/Assets/Icons/icon-device-polar-patterns-bidirectional.svg"
        ];
    }

    private QuadCast2SAudioViewModel(IAudioConfiguration audioConfiguration) : this()
    {
        _audioConfiguration = audioConfiguration;
    }

    #endregion

    #region Method

    /// <summary>
    /// Subscriptions come before GetBasicInfo, so endpoint or device changes that arrive after the
    /// first read still update the controls.
    /// </summary>
    protected override void OnActivated()
    {
        base.OnActivated();
        _audioService.OnEndpointsChanged += AudioServiceOnEndpointsChanged;
        _audioService.OnEndpointVolumeChanged += AudioServiceOnEndpointVolumeChanged;
        _communicationHubManager.OnReceivedNotificationMessage += OnReceivedDeviceNotificationMessage;
        WeakReferenceMessenger.Default.Register<DriverInstallationResultMessage>(this, OnReceivedDriverInstallationResultMessage);

        InputFeatureController.IsActive = true;

        GetBasicInfo();
    }

    /// <summary>
    /// Detaches exactly the handlers and registration added in OnActivated, so a deactivated tab no
    /// longer reacts to system or device events.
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
    /// The payload is parsed as a FlatBuffers Message on the UI thread. The notification type picks
    /// the accessor, and types other than the two handled ones are ignored.
    /// </summary>
    private void OnReceivedDeviceNotificationMessage(CustomDeviceNotification type, byte[] payload)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            var message = Message.GetRootAsMessage(new ByteBuffer(payload));

            switch (type)
            {
                case CustomDeviceNotification.MicrophonePolarPatternChangedNotification:
                {
                    var notification = message.ActionAsIncomingNotification().NotificationAsMicrophonePolarPatternChangedNotification();
                    UpdateSelectedPolarPattern(notification.Pattern);
                    break;
                }
                case CustomDeviceNotification.BalanceLevelChangedNotification when !_ignoreDeviceBalanceNotificationUpdate:
                {
                    var notification = message.ActionAsIncomingNotification().NotificationAsBalanceLevelChangedNotification();
                    // Converts the device's balance level to the slider's centred scale, e.g.
                    // level 1 becomes -2.
                    UpdateBalanceVolumeSilently(notification.Level - 3);
                    break;
                }
            }
        });
    }

    /// <summary>
    /// A driver installation may change which endpoints and device values are available, so
    /// everything is read again.
    /// </summary>
    private void OnReceivedDriverInstallationResultMessage(object recipient, DriverInstallationResultMessage message)
    {
        GetBasicInfo();
    }

    /// <summary>
    /// async void, so it returns to the caller at once and exceptions are not observed by it. The
    /// endpoint scan and the two device queries run on the thread pool, and each result goes
    /// through the UI-thread helpers.
    /// </summary>
    private async void GetBasicInfo()
    {
        await Task.Run(() =>
        {
            RefreshAudioEndpoints();

            // Null results leave the current pattern and balance untouched rather than resetting
            // them.
            var polarPattern = _communicationHubManager.GetAudioInputPolarPattern(BaseId);
            if (polarPattern.HasValue)
            {
                UpdateSelectedPolarPattern(polarPattern.Value);
            }

            var balanceLevel = _communicationHubManager.GetAudioInputMonitoringBalanceLevel(BaseId);
            if (balanceLevel.HasValue)
            {
                UpdateBalanceVolumeSilently(balanceLevel.Value - 3);
            }
        });
    }

    /// <summary>
    /// Reads the first input and the first output endpoint whose product id matches the
    /// configuration. Their volume and mute state are copied into the properties without echoing
    /// them back. A missing output zeroes output volume and balance.
    /// </summary>
    private void RefreshAudioEndpoints()
    {
        // Skip system sound parameter synchronization for Virtual Device
        if (CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }

        var endpoints = _audioService.GetAudioEndpoints()
            .FindAll(x => x.ProductId == _audioConfiguration.AudioInputEndpointProductId);

        var isGetInputEndpoint = false;
        var isGetOutputEndpoint = false;

        lock (_endpointSnapshotGuard)
        {
            // Cleared first so that when no input endpoint is found the snapshot stays null
            // instead of pointing at a stale endpoint.
            _inputEndpointSnapshot = null;

            foreach (var endpoint in endpoints)
            {
                // The isGet flags make only the first matching endpoint of each type count, even
                // if several share the product id.
                if (endpoint.Type == AudioEndpointType.Input && isGetInputEndpoint == false)
                {
                    isGetInputEndpoint = true;
                    _inputEndpointSnapshot = endpoint;
                    UpdateInputVolumeSilently(_audioService.GetVolume(endpoint.Id));
                    // A null mute state leaves InputMuted as it is; only a returned value is
                    // applied.
                    if (_audioService.GetMuteState(endpoint.Id) is { } inMute)
                    {
                        UpdateInputMutedSilently(inMute);
                    }
                }

                if (endpoint.Type == AudioEndpointType.Output && isGetOutputEndpoint == false)
                {
                    isGetOutputEndpoint = true;
                    UpdateOutputVolumeSilently(_audioService.GetVolume(endpoint.Id));
                    if (_audioService.GetMuteState(endpoint.Id) is { } outMute)
                    {
                        UpdateOutputMutedSilently(outMute);
                    }
                }
            }
        }

        // The enable flags are set after the lock so control availability reflects this scan. The
        // call comes from GetBasicInfo's Task.Run, so they are assigned on the UI thread.
        CommonUtils.RunOnUIThread(() =>
        {
            IsEnableOutputControl = isGetOutputEndpoint;
            IsEnableInputControl = isGetInputEndpoint;
        });
        // With no output endpoint, the headphone controls are disabled and reset to 0 so they do
        // not show values from a device that is gone.
        if (isGetOutputEndpoint == false)
        {
            UpdateOutputVolumeSilently(0);
            UpdateBalanceVolumeSilently(0);
        }
    }

    /// <summary>
    /// Debounces UI writes. The previous timer is stopped and a new one-shot timer fires 50 ms
    /// after the latest change. Values 10, 20, 30 set within 50 ms of each other send only 30.
    /// Input volume, output volume and balance share this one timer, so a change to any of them
    /// replaces the pending callback of the others.
    /// </summary>
    private void StartOrResetDelayUpdateTimer(TimerCallback callback)
    {
        _delayUpdateTimer?.Change(Timeout.Infinite, Timeout.Infinite);
        _delayUpdateTimer = new Timer(callback, state: null, 50, Timeout.Infinite);
    }

    #endregion

    #region Event

    /// <summary>
    /// Only changes flagged as triggered by the system and belonging to the configured product are
    /// mirrored, and mute is applied before volume. The updates are silent, so they are not written
    /// back to the endpoint.
    /// </summary>
    private void AudioServiceOnEndpointVolumeChanged(AudioEndpoint endpoint, bool muted, int volume,
        bool triggerBySystem)
    {
        if (endpoint is not null && triggerBySystem && endpoint.ProductId == _audioConfiguration.AudioInputEndpointProductId)
        {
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
    }

    /// <summary>
    /// Any change in the endpoint list triggers a full re-read, which also re-enables or disables
    /// the controls.
    /// </summary>
    private void AudioServiceOnEndpointsChanged()
    {
        GetBasicInfo();
    }

    #endregion

    #region Method

    /// <summary>
    /// The flag is set, the property assigned and the flag cleared inside one UI-thread action.
    /// That works because the generated setter calls OnInputVolumeChanged synchronously; an equal
    /// value raises no change at all. The other Silently helpers follow the same pattern.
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

    private void UpdateSelectedPolarPatternIndexSilently(int index)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreSelectedPolarPatternIndexUpdate = true;
            SelectedPolarPatternIndex = index;
            _ignoreSelectedPolarPatternIndexUpdate = false;
        });
    }

    private void UpdateBalanceVolumeSilently(int vol)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreBalanceVolumeUpdate = true;
            BalanceVolume = vol;
            _ignoreBalanceVolumeUpdate = false;
        });
    }

    /// <summary>
    /// Moves the selection without sending it to the device. The silent index update skips the
    /// handler's visibility step, so visibility is set here directly. An unlisted pattern changes
    /// nothing.
    /// </summary>
    private void UpdateSelectedPolarPattern(PolarPattern polarPattern)
    {
        switch (polarPattern)
        {
            case PolarPattern.Cardioid:
                UpdateSelectedPolarPatternIndexSilently(0);
                UpdatePolarPatternDescVisibility(cardioid: true, omni: false,
                    stereo: false, bidirection: false);
                break;
            case PolarPattern.Omni:
                UpdateSelectedPolarPatternIndexSilently(1);
                UpdatePolarPatternDescVisibility(cardioid: false, omni: true,
                    stereo: false, bidirection: false);
                break;
            case PolarPattern.Stereo:
                UpdateSelectedPolarPatternIndexSilently(2);
                UpdatePolarPatternDescVisibility(cardioid: false, omni: false,
                    stereo: true, bidirection: false);
                break;
            case PolarPattern.Bidirectional:
                UpdateSelectedPolarPatternIndexSilently(3);
                UpdatePolarPatternDescVisibility(cardioid: false, omni: false,
                    stereo: false, bidirection: true);
                break;
        }
    }
    private void UpdatePolarPatternDescVisibility(bool cardioid, bool omni, bool stereo, bool bidirection)
    {
        IsCardioidDescVisible = cardioid;
        IsOmnidirectionalDescVisible = omni;
        IsStereoDescVisible = stereo;
        IsBidirectionalDescVisible = bidirection;
    }

    #endregion

    #region Static

    /// <summary>
    /// Builds the audio configuration and input feature controller from the device information and
    /// goes through the private constructor so _audioConfiguration is set. BaseId is assigned by
    /// the initializer, so it is still 0 inside the constructors.
    /// </summary>
    public static QuadCast2SAudioViewModel Create(DeviceInformation deviceInformation, AudioStorageData audioStorage)
    {
        var audioConfig = deviceInformation.DeviceModel.GetDeviceAudioConfiguration();
        var inputFeatureController =
            AudioEngineInputFeatureController.Create(deviceInformation.BaseId, audioConfig, audioStorage);
        return new QuadCast2SAudioViewModel(audioConfig)
        {
            BaseId = deviceInformation.BaseId,
            InputFeatureController = inputFeatureController
        };
    }
    #endregion

    #region Event

    /// <summary>
    /// Runs only for user-driven selections. It sends the chosen pattern to the device and shows
    /// the matching description. An index outside 0 to 3 sends nothing and leaves the descriptions
    /// as they are.
    /// </summary>
    partial void OnSelectedPolarPatternIndexChanged(int oldValue, int newValue)
    {
        if (_ignoreSelectedPolarPatternIndexUpdate)
        {
            return;
        }

        switch (newValue)
        {
            case 0:
                _communicationHubManager.SetAudioInputPolarPattern(BaseId, PolarPattern.Cardioid);
                UpdatePolarPatternDescVisibility(cardioid: true, omni: false,
                    stereo: false, bidirection: false);
                break;
            case 1:
                _communicationHubManager.SetAudioInputPolarPattern(BaseId, PolarPattern.Omni);
                UpdatePolarPatternDescVisibility(cardioid: false, omni: true,
                    stereo: false, bidirection: false);
                break;
            case 2:
                _communicationHubManager.SetAudioInputPolarPattern(BaseId, PolarPattern.Stereo);
                UpdatePolarPatternDescVisibility(cardioid: false, omni: false,
                    stereo: true, bidirection: false);
                break;
            case 3:
                _communicationHubManager.SetAudioInputPolarPattern(BaseId, PolarPattern.Bidirectional);
                UpdatePolarPatternDescVisibility(cardioid: false, omni: false,
                    stereo: false, bidirection: true);
                break;
        }
    }

    /// <summary>
    /// Debounced through the shared timer. The threading Timer calls back on a pool thread, so the
    /// work is marshalled to the UI thread.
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
                // Skip setting the input device for Virtual Device
                if (CommonUtils.IsVirtualDevice(BaseId))
                {
                    return;
                }

                var targetEndpoint = _audioService?.GetAudioEndpoints().Find(x =>
                    x.ProductId == _audioConfiguration.AudioInputEndpointProductId && x.Type == AudioEndpointType.Input);

                if (targetEndpoint is null)
                {
                    return;
                }

                if (string.IsNullOrEmpty(targetEndpoint.Id) == false)
                {
                    _audioService.SetVolume(targetEndpoint.Id, newValue);
                }

                // Marks the control muted when the volume reaches 0 and unmuted otherwise. The
                // update is silent, so no separate mute command is sent to the endpoint.
                UpdateInputMutedSilently(newValue == 0);
            });
        });
    }

    /// <summary>
    /// Unlike volume, mute changes are applied immediately without the debounce timer.
    /// </summary>
    partial void OnInputMutedChanged(bool oldValue, bool newValue)
    {
        if (_ignoreInputMutedUpdate)
        {
            return;
        }

        // Skip setting the input device for Virtual Device
        if (CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }

        // The endpoint is looked up by the AudioEndpointProductId constant, not by the
        // configuration value used for input volume.
        var targetEndpoint = _audioService?.GetAudioEndpoints().Find(x =>
            x.ProductId == AudioEndpointProductId && x.Type == AudioEndpointType.Input);

        if (targetEndpoint is null)
        {
            return;
        }

        if (string.IsNullOrEmpty(targetEndpoint.Id) == false)
        {
            _audioService.SetMuteState(targetEndpoint.Id, newValue);
        }
    }

    /// <summary>
    /// Same debounce and marshalling as input volume, but it targets the output endpoint found
    /// through the AudioEndpointProductId constant.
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
                // Skip setting the output device (headphone volume) for Virtual Device
                if (CommonUtils.IsVirtualDevice(BaseId))
                {
                    return;
                }

                var targetEndpoint = _audioService?.GetAudioEndpoints().Find(x =>
                    x.ProductId == AudioEndpointProductId &&
                    x.Type == AudioEndpointType.Output);

                if (targetEndpoint is null)
                {
                    return;
                }

                if (string.IsNullOrEmpty(targetEndpoint.Id) == false)
                {
                    _audioService.SetVolume(targetEndpoint.Id, newValue);
                }

                // Output mute in the UI follows the volume the same way as input: 0 shows muted
                // and anything else unmuted.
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

        // Skip setting the output device (headphone mute) for Virtual Device
        if (CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }

        var targetEndpoint = _audioService?.GetAudioEndpoints().Find(x =>
            x.ProductId == AudioEndpointProductId && x.Type == AudioEndpointType.Output);

        if (targetEndpoint is null)
        {
            return;
        }

        if (string.IsNullOrEmpty(targetEndpoint.Id) == false)
        {
            _audioService.SetMuteState(targetEndpoint.Id, newValue);
        }
    }

    /// <summary>
    /// Debounced like the volume sliders. The write converts back to the device scale, e.g. slider
    /// -2 is sent as level 1.
    /// </summary>
    partial void OnBalanceVolumeChanged(int oldValue, int newValue)
    {
        if (_ignoreBalanceVolumeUpdate)
        {
            return;
        }

        StartOrResetDelayUpdateTimer(_ =>
        {
            CommonUtils.RunOnUIThread(async void () =>
            {
                // The flag is raised before the write and cleared 50 ms after it. During that
                // window, balance notifications match no case in the notification handler and are
                // dropped.
                _ignoreDeviceBalanceNotificationUpdate = true;
                _communicationHubManager.SetAudioInputMonitoringBalanceLevel(BaseId, (byte)(newValue + 3));

                // Avoiding infinite adjustment caused by the device responding with earlier data.
                await Task.Delay(50);
                _ignoreDeviceBalanceNotificationUpdate = false;
            });
        });
    }

    #endregion
}
