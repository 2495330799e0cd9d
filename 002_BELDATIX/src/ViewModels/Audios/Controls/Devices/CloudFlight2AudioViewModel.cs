/*
 * Backs the audio tab for one headset identified by BaseId, keeping its volume, mute and sidetone
 * values in step with the host audio endpoints and with the device through the communication hub.
 * Create builds it with the device's audio configuration and two feature controllers. Activation
 * hooks endpoint events, hub notifications and driver-installation messages, then GetBasicInfo
 * reads the current state on a worker thread. Values that arrive from outside are written through
 * the Update*Silently helpers, which raise a per-property ignore flag so the generated change
 * hooks do not push them back out. User edits reach the hooks without that flag: volumes go to the
 * host after a 50 ms debounce, mute goes to the host at once, and mic mute and sidetone are also
 * sent to the device together.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using CommunicationHub;
using BELDATIX.Common.Device;
using BELDATIX.Commons;
using BELDATIX.Configurations;
using BELDATIX.Extensions;
using BELDATIX.FeatureControllers;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages.Drivers;
using BELDATIX.Platform.Services.Audio;
using BELDATIX.Models.Storages.Audios;
using Google.FlatBuffers;
using Splat;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Audios.Controls.Devices
{
    public partial class CloudFlight2AudioViewModel : ObservableRecipient, IDeviceTabViewModel
    {
        /// <summary>
        /// Supplies the product ids used to pick this headset's input and output entries from the
        /// host endpoint list; it is set only by the private constructor that Create calls.
        /// </summary>
        private readonly IAudioConfiguration _audioConfiguration;

        private readonly IAudioService _audioService;

        private readonly CommunicationHubManager _communicationHubManager;

        /// <summary>
        /// Single-shot debounce timer shared by both volume hooks; every volume edit stops the
        /// previous timer and replaces it with a new one.
        /// </summary>
        private Timer _delayUpdateTimer;

        /// <summary>
        /// Device id; notifications whose message carries another BaseId are dropped, and it
        /// selects the device in every hub call and every virtual-device check.
        /// </summary>
        [ObservableProperty]
        private ulong _baseId;

        [ObservableProperty]
        private int _outputVolume;

        [ObservableProperty]
        private int _inputVolume;

        [ObservableProperty]
        private bool _outputMuted;

        [ObservableProperty]
        private bool _inputMuted;

        [ObservableProperty]
        private bool _sidetoneEnabled;

        [ObservableProperty]
        private AudioEngineOutputFeatureController _outputFeatureController;

        [ObservableProperty]
        private AudioEngineInputFeatureController _inputFeatureController;

        /// <summary>
        /// The five ignore flags pair with the Update*Silently helpers: each is true only while its
        /// helper assigns the property, so the matching On...Changed hook returns without writing
        /// back to the host or the device.
        /// </summary>
        private bool _ignoreOutputVolumeUpdate;

        private bool _ignoreInputVolumeUpdate;

        private bool _ignoreOutputMutedUpdate;

        private bool _ignoreInputMutedUpdate;

        private bool _ignoreSidetoneEnabledUpdate;

        /// <summary>
        /// Serializes the endpoint read loop in RefreshAudioEndpoints, which can run on several
        /// thread-pool threads at once when refreshes overlap.
        /// </summary>
        private readonly object _endpointRefreshGuard = new();

        public Size MinSize => new Size(816, 296);

        public Size MaxSize => new Size(912.0, 296.0);

        /// <summary>
        /// Resolves the audio service and hub manager from the locator; Create reaches this through
        /// the private constructor, which also stores the audio configuration.
        /// </summary>
        public CloudFlight2AudioViewModel()
        {
            _audioService = AppLocator.Current.GetService<IAudioService>()!;
            _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
        }

        private CloudFlight2AudioViewModel(IAudioConfiguration audioConfiguration) : this()
        {
            _audioConfiguration = audioConfiguration;
        }

        /// <summary>
        /// Event sources are wired up before the feature controllers are activated and the initial
        /// state is read; OnDeactivated removes the same subscriptions, so handlers do not stack up
        /// across repeated activations.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();

            _audioService.OnEndpointsChanged += AudioServiceOnEndpointsChanged;
            _audioService.OnEndpointVolumeChanged += AudioServiceOnEndpointVolumeChanged;
            _communicationHubManager.OnReceivedNotificationMessage += OnReceivedDeviceNotificationMessage;
            WeakReferenceMessenger.Default.Register<DriverInstallationResultMessage>(this,
                OnReceivedDriverInstallationResultMessage);

            OutputFeatureController.IsActive = true;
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

            OutputFeatureController.IsActive = false;
            InputFeatureController.IsActive = false;
        }

        private void AudioServiceOnEndpointsChanged()
        {
            GetBasicInfo();
        }

        private void AudioServiceOnEndpointVolumeChanged(AudioEndpoint? endpoint, bool muted, int volume, bool triggerBySystem)
        {
            // Only changes raised by the system for this headset's endpoints are mirrored; each
            // endpoint is matched against the product id configured for its type.
            if (endpoint != null && triggerBySystem && endpoint.ProductId == (endpoint.Type == AudioEndpointType.Output
                    ? _audioConfiguration.AudioOutputEndpointProductId
                    : _audioConfiguration.AudioInputEndpointProductId))
            {
                // Each branch applies mute before volume, and both go through the silent helpers,
                // so a change the host reported is not written back to the host.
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
        /// The payload is a FlatBuffers Message; its BaseId filters out notifications meant for
        /// other devices on the same hub.
        /// </summary>
        private void OnReceivedDeviceNotificationMessage(CommunicationHub.Notification notification, byte[] payload)
        {
            ByteBuffer bf = new ByteBuffer(payload);
            Message message = Message.GetRootAsMessage(bf);

            if (message.BaseId != BaseId)
            {
                return;
            }

            switch (notification)
            {
                case CommunicationHub.Notification.MicrophoneMuteNotification:
                    MicrophoneMuteNotification microphoneMuteNotification = message.ActionAsIncomingNotification().NotificationAsMicrophoneMuteNotification();
                    // A mute toggled on the headset updates the view and is mirrored to the host
                    // microphone endpoint; the silent update keeps OnInputMutedChanged from
                    // sending the same state back to the device.
                    UpdateInputMutedSilently(microphoneMuteNotification.IsMuted);
                    SetAudioServiceMicMuteState(microphoneMuteNotification.IsMuted);
                    break;
                case CommunicationHub.Notification.SidetoneMuteStateChangedNotification:
                    SidetoneMuteStateChangedNotification sidetoneMuteStateChangedNotification = message.ActionAsIncomingNotification().NotificationAsSidetoneMuteStateChangedNotification();
                    // Sidetone changes only update the view; nothing is forwarded to the host.
                    UpdateSidetoneEnabledSilently(sidetoneMuteStateChangedNotification.IsOn);
                    break;
                case CommunicationHub.Notification.WirelessRFDongleStatusNotification:
                    var wirelessRFDongleStatusNotification = message.ActionAsIncomingNotification().NotificationAsWirelessRFDongleStatusNotification();
                    // Only a connect triggers a full re-read; a disconnect leaves the shown values
                    // as they are.
                    if (wirelessRFDongleStatusNotification.Connected)
                    {
                        GetBasicInfo();
                    }
                    break;
            }
        }

        /// <summary>
        /// Set, assign and clear all run inside one UI-thread callback, and the generated setter
        /// calls the change hook synchronously, so the hook sees the flag raised; the generated
        /// setter also skips the hook when the value is unchanged.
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
        /// Callers do not wait for this method. The work runs on the thread pool, and each result
        /// reaches the properties through the silent helpers, which marshal to the UI thread.
        /// Endpoint values are read first, then the device's sidetone and mic mute from the hub; a
        /// null response leaves those two values as they were.
        /// </summary>
        private async void GetBasicInfo()
        {
            await Task.Run(() =>
            {
                RefreshAudioEndpoints();

                // Refresh audio configuration
                CommunicationHubManager.AudioConfigurationResponse? audioConfigurationResponse = _communicationHubManager.GetGenericAudioSettingsConfiguration(BaseId);
                if (audioConfigurationResponse != null)
                {
                    UpdateSidetoneEnabledSilently(audioConfigurationResponse.Value.SidetoneEnabled);
                    UpdateInputMutedSilently(audioConfigurationResponse.Value.MicrophoneMuted);
                    // The hub's mic mute is also pushed to the host input endpoint, so after a
                    // refresh the device value wins over the host mute state read a moment
                    // earlier.
                    SetAudioServiceMicMuteState(audioConfigurationResponse.Value.MicrophoneMuted);
                }
            });
        }

        private void RefreshAudioEndpoints()
        {
            // For a virtual BaseId the host is not queried at all, so only the hub values in
            // GetBasicInfo are refreshed.
            if (!CommonUtils.IsVirtualDevice(BaseId))
            {
                // Each endpoint is chosen by the product id configured for its type, and both
                // input and output entries of that product are then read.
                List<AudioEndpoint> audioEndpoints = _audioService.GetAudioEndpoints().FindAll(x =>
                    x.ProductId == (x.Type == AudioEndpointType.Input
                        ? _audioConfiguration.AudioInputEndpointProductId
                        : _audioConfiguration.AudioOutputEndpointProductId));

                lock (_endpointRefreshGuard)
                {
                    foreach (AudioEndpoint audioEndpoint in audioEndpoints)
                    {
                        // Entries without a friendly name are skipped. With several matching
                        // entries of one type, each posts its values in turn, so the values posted
                        // last are the ones that stay shown.
                        if (!string.IsNullOrEmpty(audioEndpoint.FriendlyName))
                        {
                            if (audioEndpoint.Type == AudioEndpointType.Input)
                            {
                                UpdateInputVolumeSilently(_audioService.GetVolume(audioEndpoint.Id));
                                // A null mute state leaves the current InputMuted unchanged, while
                                // the volume read just before is always applied; the output branch
                                // below follows the same rule.
                                bool? muted = _audioService.GetMuteState(audioEndpoint.Id);
                                if (muted != null)
                                {
                                    UpdateInputMutedSilently((bool)muted!);
                                }
                            }

                            if (audioEndpoint.Type == AudioEndpointType.Output)
                            {
                                UpdateOutputVolumeSilently(_audioService.GetVolume(audioEndpoint.Id));
                                bool? muted = _audioService.GetMuteState(audioEndpoint.Id);
                                if (muted != null)
                                {
                                    UpdateOutputMutedSilently((bool)muted!);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void StartOrResetDelayUpdateTimer(TimerCallback callback)
        {
            // Stops any pending callback and starts a one-shot timer due in 50 ms with period 0,
            // so a burst of slider moves yields one host write for the last value. For example,
            // edits at 0, 20 and 40 ms push only the 40 ms value, at about 90 ms. One timer serves
            // both volume hooks, so a newer edit to either one stops the pending callback of the
            // other.
            _delayUpdateTimer?.Change(Timeout.Infinite, Timeout.Infinite);
            _delayUpdateTimer = new Timer(callback, null, 50, 0);
        }

        /// <summary>
        /// Looks up the first host input entry with the configured input product id; a virtual
        /// BaseId, no matching entry or an empty Id each make this a no-op.
        /// </summary>
        private void SetAudioServiceMicMuteState(bool muted)
        {
            if (!CommonUtils.IsVirtualDevice(BaseId))
            {
                AudioEndpoint? audioEndpoint = _audioService?.GetAudioEndpoints().Find(d =>
                    d.ProductId == _audioConfiguration.AudioInputEndpointProductId && d.Type == AudioEndpointType.Input);
                if (audioEndpoint == null)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(audioEndpoint.Id))
                {
                    _audioService.SetMuteState(audioEndpoint.Id, muted);
                }
            }
        }

        public static CloudFlight2AudioViewModel Create(DeviceInformation deviceInformation, AudioStorageData audioStorage)
        {
            // The shared mic equalizer presets are built in audioStorage before either controller
            // is created. Both controllers and the new instance then get the same BaseId,
            // configuration and storage.
            IAudioConfiguration audioConfiguration = deviceInformation.DeviceModel.GetDeviceAudioConfiguration();

            AudioEngineInputFeatureController.CreateCommonMicEqualizerPresets(audioStorage);
            var outputFeatureController = AudioEngineOutputFeatureController.Create(deviceInformation.BaseId, audioConfiguration, audioStorage);
            var inputFeatureController = AudioEngineInputFeatureController.Create(deviceInformation.BaseId, audioConfiguration, audioStorage);

            return new CloudFlight2AudioViewModel(audioConfiguration)
            {
                BaseId = deviceInformation.BaseId,
                OutputFeatureController = outputFeatureController,
                InputFeatureController = inputFeatureController
            };
        }

        /// <summary>
        /// Runs only for user edits. The host write happens later in the timer callback on the UI
        /// thread, using the newValue captured when the edit was made.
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
                    // Update host volume
                    if (!CommonUtils.IsVirtualDevice(BaseId))
                    {
                        AudioEndpoint? audioEndpoint = _audioService?.GetAudioEndpoints().Find(d =>
                            d.ProductId == _audioConfiguration.AudioOutputEndpointProductId && d.Type == AudioEndpointType.Output);
                        if (audioEndpoint == null)
                        {
                            return;
                        }

                        if (!string.IsNullOrEmpty(audioEndpoint.Id))
                        {
                            _audioService.SetVolume(audioEndpoint.Id, newValue);
                        }

                        // Reaching 0 marks the output muted and any other value unmutes it; for
                        // example, dragging to 0 gives SetVolume(id, 0) then OutputMuted = true,
                        // while 35 gives OutputMuted = false. The update is silent, so
                        // OnOutputMutedChanged makes no second host call.
                        UpdateOutputMutedSilently(newValue == 0);
                    }
                });
            });
        }

        /// <summary>
        /// Mirrors OnOutputVolumeChanged for the input endpoint. Only the host is written, not the
        /// device hub, and the derived mute update is silent, so OnInputMutedChanged does not send
        /// it to the device.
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
                    // Update host volume
                    if (!CommonUtils.IsVirtualDevice(BaseId))
                    {
                        AudioEndpoint? audioEndpoint = _audioService?.GetAudioEndpoints().Find(d =>
                            d.ProductId == _audioConfiguration.AudioInputEndpointProductId && d.Type == AudioEndpointType.Input);
                        if (audioEndpoint == null)
                        {
                            return;
                        }

                        if (!string.IsNullOrEmpty(audioEndpoint.Id))
                        {
                            _audioService.SetVolume(audioEndpoint.Id, newValue);
                        }

                        UpdateInputMutedSilently(newValue == 0);
                    }
                });
            });
        }

        /// <summary>
        /// Unlike volume, a mute toggle goes to the host immediately, without the debounce timer;
        /// only the host is written, not the device.
        /// </summary>
        partial void OnOutputMutedChanged(bool oldValue, bool newValue)
        {
            if (_ignoreOutputMutedUpdate)
            {
                return;
            }

            // Update host mute state
            if (!CommonUtils.IsVirtualDevice(BaseId))
            {
                AudioEndpoint? audioEndpoint = _audioService?.GetAudioEndpoints().Find(d =>
                    d.ProductId == _audioConfiguration.AudioOutputEndpointProductId && d.Type == AudioEndpointType.Output);
                if (audioEndpoint == null)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(audioEndpoint.Id))
                {
                    _audioService.SetMuteState(audioEndpoint.Id, newValue);
                }
            }
        }

        /// <summary>
        /// Sets the host microphone mute, then sends the device a full audio configuration; the hub
        /// call takes both fields, so the current SidetoneEnabled is resent unchanged.
        /// </summary>
        partial void OnInputMutedChanged(bool oldValue, bool newValue)
        {
            if (_ignoreInputMutedUpdate)
            {
                return;
            }

            SetAudioServiceMicMuteState(newValue);

            _communicationHubManager.SetGenericAudioSettingsConfiguration(BaseId, new CommunicationHubManager.AudioConfiguration()
            {
                MicrophoneMuted = newValue,
                SidetoneEnabled = SidetoneEnabled
            });
        }

        /// <summary>
        /// Uses the same combined hub call as OnInputMutedChanged, carrying the current InputMuted
        /// along; the host is not touched for sidetone.
        /// </summary>
        partial void OnSidetoneEnabledChanged(bool oldValue, bool newValue)
        {
            if (_ignoreSidetoneEnabledUpdate)
            {
                return;
            }

            _communicationHubManager.SetGenericAudioSettingsConfiguration(BaseId, new CommunicationHubManager.AudioConfiguration()
            {
                MicrophoneMuted = InputMuted,
                SidetoneEnabled = newValue
            });
        }
    }
}
