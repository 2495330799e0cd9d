/*
 * A view model for one microphone device's tab. It mirrors the system input endpoint's volume and
 * mute state and the device's filter and presence-boost settings, and sends user edits back.
 * Create builds an instance with the device's audio configuration and feature controller.
 * Activation subscribes to audio-service events and driver messages, then GetBasicInfo reads the
 * current state on a background thread. Incoming values go through the "Silently" setters, which
 * raise an ignore flag so the generated change handlers don't write them back. Volume and
 * presence-level edits are debounced through one shared timer, so scheduling either replaces any
 * pending callback of the other.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Avalonia;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Configurations;
using BELDATIX.Controls.Composed.Audio;
using BELDATIX.Extensions;
using BELDATIX.FeatureControllers;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages.Drivers;
using BELDATIX.Models.Storages.Audios;
using BELDATIX.Platform.Services.Audio;
using Splat;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Audios.Controls.Devices
{
    public partial class SoloCast2AudioViewModel : ObservableRecipient, IDeviceTabViewModel
    {
        /// <summary>
        /// Minimum and maximum are the same 604x296, so the tab keeps one fixed size.
        /// </summary>
        public Size MinSize => new(604, 296);
        public Size MaxSize => new(604, 296);

        /// <summary>
        /// Device id passed to every hub-manager call and to the virtual-device checks.
        /// </summary>
        [ObservableProperty]
        private ulong _baseId;

        [ObservableProperty]
        private int _inputVolume;

        [ObservableProperty]
        private bool _inputMuted;

        /// <summary>
        /// True only when the last RefreshAudioEndpoints call found an input endpoint whose product
        /// id matches the configuration.
        /// </summary>
        [ObservableProperty]
        private bool _isEnableInputControl;

        [ObservableProperty]
        private bool _isHighPassEnabled;

        [ObservableProperty]
        private bool _isLowPassEnabled;

        [ObservableProperty]
        private bool _isMuteLightReverse;

        /// <summary>
        /// Assigned by Create; OnActivated and OnDeactivated switch it on and off, so it must be
        /// set before the view model is activated.
        /// </summary>
        [ObservableProperty]
        private AudioEngineInputFeatureController _inputFeatureController;

        /// <summary>
        /// Starts true and acts as a master switch: while off, high-pass and low-pass are sent as
        /// false and the EQ band is reset, but the two flags themselves keep their values.
        /// </summary>
        [ObservableProperty]
        private bool _isFreqFilterEnabled = true;

        /// <summary>
        /// Starts true; nothing in this class reads it from the device, so it keeps this default
        /// until the user changes it.
        /// </summary>
        [ObservableProperty]
        private bool _isPresenceBoostEnabled = true;

        /// <summary>
        /// Gain of microphone EQ band 0; read from the device in GetBasicInfo.
        /// </summary>
        [ObservableProperty]
        private double _presenceBoostLevel;

        private readonly IAudioService _audioService;
        private readonly CommunicationHubManager _communicationHubManager;
        private readonly IAudioConfiguration _audioConfiguration;
        /// <summary>
        /// Guards the endpoint snapshot, which RefreshAudioEndpoints writes from a background
        /// thread.
        /// </summary>
        private readonly object _endpointSnapshotGuard = new();
        /// <summary>
        /// First matching input endpoint found by the last refresh, or null when none matched.
        /// </summary>
        private AudioEndpoint? _inputEndpointSnapshot;

        // Delay update
        private Timer _delayUpdateTimer;

        /// <summary>
        /// Flag để ignore InputVolume update (tránh vòng lặp khi update UI)
        /// </summary>
        private bool _ignoreInputVolumeUpdate = false;
        
        /// <summary>
        /// Flag để ignore InputMuted update
        /// </summary>
        private bool _ignoreInputMutedUpdate = false;
        
        /// <summary>
        /// Flag để ignore IsFreqFilterEnabled update
        /// </summary>
        private bool _ignoreIsFreqFilterEnabledUpdate = false;
        
        /// <summary>
        /// Flag để ignore IsHighPassEnabled update
        /// </summary>
        private bool _ignoreIsHighPassEnabledUpdate = false;
        
        /// <summary>
        /// Flag để ignore IsLowPassEnabled update
        /// </summary>
        private bool _ignoreIsLowPassEnabledUpdate = false;
        
        /// <summary>
        /// Flag để ignore IsPresenceBoostEnabled update
        /// </summary>
        private bool _ignoreIsPresenceBoostEnabled = false;
        
        /// <summary>
        /// Flag để ignore PresenceBoostLevel update
        /// </summary>
        private bool _ignorePresenceBoostLevel = false;

        /// <summary>
        /// Resolves the hub manager and audio service only; _audioConfiguration, which every
        /// endpoint filter reads, is set only by the private constructor used in Create.
        /// </summary>
        public SoloCast2AudioViewModel()
        {
            _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
            _audioService = AppLocator.Current.GetService<IAudioService>();
        }
        
        /// <summary>
        /// Chains to the parameterless constructor so the services are resolved before the
        /// configuration is stored.
        /// </summary>
        private SoloCast2AudioViewModel(IAudioConfiguration audioConfiguration) : this()
        {
            _audioConfiguration = audioConfiguration;
        }

        /// <summary>
        /// Tạo SoloCast2AudioViewModel với màn Input.
        /// </summary>
        public static SoloCast2AudioViewModel Create(DeviceInformation deviceInformation, AudioStorageData audioStorage)
        {
            // The configuration chosen by device model supplies AudioInputEndpointProductId, which
            // is used to pick this device's system endpoints.
            IAudioConfiguration deviceAudioConfiguration = deviceInformation.DeviceModel.GetDeviceAudioConfiguration();
            AudioEngineInputFeatureController controller = AudioEngineInputFeatureController.Create(deviceInformation.BaseId, deviceAudioConfiguration, audioStorage);
            return new SoloCast2AudioViewModel(deviceAudioConfiguration)
            {
                BaseId = deviceInformation.BaseId,
                InputFeatureController = controller,
            };
        }

        /// <summary>
        /// Subscriptions are made before the first refresh, so endpoint or driver changes during
        /// that refresh still cause another refresh.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            
            _audioService.OnEndpointsChanged += AudioServiceOnEndpointsChanged;
            _audioService.OnEndpointVolumeChanged += AudioServiceOnEndpointVolumeChanged;

            WeakReferenceMessenger.Default.Register<DriverInstallationResultMessage>(this, OnReceivedDriverInstallationResultMessage);

            InputFeatureController.IsActive = true;
            GetBasicInfo();
        }
        
        /// <summary>
        /// Undoes every subscription made in OnActivated; without this, the audio service's events
        /// would keep calling into this instance.
        /// </summary>
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            
            _audioService.OnEndpointsChanged -= AudioServiceOnEndpointsChanged;
            _audioService.OnEndpointVolumeChanged -= AudioServiceOnEndpointVolumeChanged;

            WeakReferenceMessenger.Default.Unregister<DriverInstallationResultMessage>(this);
            
            InputFeatureController.IsActive = false;
        }

        /// <summary>
        /// Only changes flagged as system-triggered on an endpoint with the configured product id
        /// are applied; all others return at once.
        /// </summary>
        private void AudioServiceOnEndpointVolumeChanged(AudioEndpoint? endpoint, bool muted, int volume, bool triggerBySystem)
        {
            if (endpoint is null || !triggerBySystem || endpoint.ProductId != _audioConfiguration.AudioInputEndpointProductId)
            {
                return;
            }

            // Output endpoints with the same product id pass the filter above and are dropped
            // here.
            CommonUtils.RunOnUIThread(() =>
            {
                if (endpoint.Type == AudioEndpointType.Input)
                {
                    UpdateInputMutedSilently(muted);
                    UpdateInputVolumeSilently(volume);
                }
            });
        }

        /// <summary>
        /// Any change in the endpoint list causes a full re-read, including re-detecting whether an
        /// input endpoint exists.
        /// </summary>
        private void AudioServiceOnEndpointsChanged()
        {
            GetBasicInfo();
        }
        
        /// <summary>
        /// Update InputVolume không trigger OnInputVolumeChanged
        /// </summary>
        private void UpdateInputVolumeSilently(int volume)
        {
            // The generated setter calls OnInputVolumeChanged synchronously, so setting and
            // clearing the flag inside one UI-thread callback hides only this write. If the value
            // is unchanged, the setter does nothing.
            CommonUtils.RunOnUIThread(() =>
            {
                _ignoreInputVolumeUpdate = true;
                InputVolume = volume;
                _ignoreInputVolumeUpdate = false;
            });
        }
        
        /// <summary>
        /// Update InputMuted không trigger OnInputMutedChanged
        /// </summary>
        private void UpdateInputMutedSilently(bool muted)
        {
            // Same pattern as the volume setter; OnInputMutedChanged sees the flag and skips
            // SetMuteState.
            CommonUtils.RunOnUIThread(() =>
            {
                _ignoreInputMutedUpdate = true;
                InputMuted = muted;
                _ignoreInputMutedUpdate = false;
            });
        }
        
        /// <summary>
        /// Update IsFreqFilterEnabled không trigger OnIsFreqFilterEnabledChanged
        /// </summary>
        private void UpdateIsFreqFilterEnabledSilently(bool enabled)
        {
            // Same flag pattern, shielding OnIsFreqFilterEnabledChanged from device-originated
            // values.
            CommonUtils.RunOnUIThread(() =>
            {
                _ignoreIsFreqFilterEnabledUpdate = true;
                IsFreqFilterEnabled = enabled;
                _ignoreIsFreqFilterEnabledUpdate = false;
            });
        }
        
        /// <summary>
        /// Update IsHighPassEnabled không trigger OnIsHighPassEnabledChanged
        /// </summary>
        private void UpdateIsHighPassEnabledSilently(bool enabled)
        {
            // Called from GetBasicInfo with the device's high-pass state, so showing it doesn't
            // send it straight back.
            CommonUtils.RunOnUIThread(() =>
            {
                _ignoreIsHighPassEnabledUpdate = true;
                IsHighPassEnabled = enabled;
                _ignoreIsHighPassEnabledUpdate = false;
            });
        }
        
        /// <summary>
        /// Update IsLowPassEnabled không trigger OnIsLowPassEnabledChanged
        /// </summary>
        private void UpdateIsLowPassEnabledSilently(bool enabled)
        {
            // Counterpart of the high-pass setter for the low-pass flag.
            CommonUtils.RunOnUIThread(() =>
            {
                _ignoreIsLowPassEnabledUpdate = true;
                IsLowPassEnabled = enabled;
                _ignoreIsLowPassEnabledUpdate = false;
            });
        }
        
        /// <summary>
        /// Update IsPresenceBoostEnabled không trigger OnIsPresenceBoostEnabledChanged
        /// </summary>
        private void UpdateIsPresenceBoostEnabledSilently(bool enabled)
        {
            // Same flag pattern for the presence-boost switch.
            CommonUtils.RunOnUIThread(() =>
            {
                _ignoreIsPresenceBoostEnabled = true;
                IsPresenceBoostEnabled = enabled;
                _ignoreIsPresenceBoostEnabled = false;
            });
        }
        
        /// <summary>
        /// Update PresenceBoostLevel không trigger OnPresenceBoostLevelChanged
        /// </summary>
        private void UpdatePresenceBoostLevelSilently(double level)
        {
            // Keeps a device-read gain from starting the debounce timer and writing the EQ again.
            CommonUtils.RunOnUIThread(() =>
            {
                _ignorePresenceBoostLevel = true;
                PresenceBoostLevel = level;
                _ignorePresenceBoostLevel = false;
            });
        }
        
        /// <summary>
        /// A driver installation can change which endpoints exist, so the whole state is read
        /// again.
        /// </summary>
        private void OnReceivedDriverInstallationResultMessage(object recipient, DriverInstallationResultMessage message)
        {
            GetBasicInfo();
        }
        
        /// <summary>
        /// Fire-and-forget: the blocking audio-service and hub calls run on a thread-pool thread,
        /// and their results reach the properties through the Silently setters, which post to the
        /// UI thread.
        /// </summary>
        private async void GetBasicInfo()
        {
            await Task.Run(() =>
            {
                RefreshAudioEndpoints();

                // A null response leaves both filter flags as they were.
                CommunicationHubManager.AudioConfigurationResponse? audioSettingsConf = _communicationHubManager.GetGenericAudioSettingsConfiguration(BaseId);
                if (audioSettingsConf is not null)
                {
                    UpdateIsHighPassEnabledSilently(audioSettingsConf.Value.HighPassEnabled);
                    UpdateIsLowPassEnabledSilently(audioSettingsConf.Value.LowPassEnabled);
                }

                // Only band 0 of the microphone EQ is read, and its gain becomes
                // PresenceBoostLevel; a missing response, zero bands or a null band leaves the
                // level unchanged.
                OnboardEQInformationResponse? onboardEqInformationResponse = _communicationHubManager.GetOnboardEQConfiguration(BaseId, 0, EQType.Microphone, 0);
                if (onboardEqInformationResponse is not null && onboardEqInformationResponse.Value.BandsLength > 0)
                {
                    var band = onboardEqInformationResponse.Value.Bands(0);
                    if (band is not null)
                    {
                        UpdatePresenceBoostLevelSilently(band.Value.GainLevelValue);
                    }
                }
            });
        }

        /// <summary>
        /// For a virtual device it returns before touching the snapshot or IsEnableInputControl, so
        /// both keep their previous values.
        /// </summary>
        private void RefreshAudioEndpoints()
        {
            bool hasInputEndpoint = false;
            if (CommonUtils.IsVirtualDevice(BaseId))
            {
                return;
            }
            
            // Both input and output endpoints with the product id are kept here; the loop below
            // picks the input.
            var audioEndpoints = _audioService.GetAudioEndpoints().FindAll(x => x.ProductId == _audioConfiguration.AudioInputEndpointProductId);
            lock (_endpointSnapshotGuard)
            {
                _inputEndpointSnapshot = null;
                foreach (var endpoint in audioEndpoints)
                {
                    // hasInputEndpoint makes only the first matching input endpoint count; later
                    // matches are ignored.
                    if (endpoint.Type == AudioEndpointType.Input && !hasInputEndpoint)
                    {
                        hasInputEndpoint = true;
                        _inputEndpointSnapshot = endpoint;
                        // An endpoint without an id still enables the input controls, but its
                        // volume and mute state are not read.
                        if (endpoint.Id is not null)
                        {
                            UpdateInputVolumeSilently(_audioService.GetVolume(endpoint.Id));
                            var muteState = _audioService.GetMuteState(endpoint.Id);
                            // When the mute state is unknown, InputMuted keeps its current value.
                            if (muteState.HasValue)
                            {
                                UpdateInputMutedSilently(muteState.Value);
                            }
                        }
                    }
                }
            }

            // Set after the lock is released; false when no input endpoint matched.
            CommonUtils.RunOnUIThread(() => IsEnableInputControl = hasInputEndpoint);
        }

        /// <summary>
        /// Reset or Start the timer that will call back the method containing logic to update
        /// </summary>
        private void StartOrResetDelayUpdateTimer(TimerCallback callback)
        {
            // Change(-1, -1) stops the old timer's pending callback, and the new one-shot timer
            // starts a fresh 50 ms window. Example: slider values 10, 20 and 30 set 20 ms apart
            // cancel the first two callbacks, so only the write for 30 runs, 50 ms after the last
            // change.
            _delayUpdateTimer?.Change(-1, -1); // Cancel any previous scheduling that hasn't executed yet
            _delayUpdateTimer = new Timer(callback, null, dueTime: 50, period: 0); // Run a timer that will call back on a new background thread
        }

        /// <summary>
        /// Debounced through the shared timer; each callback captures its own newValue, so the last
        /// scheduled value is the one written.
        /// </summary>
        partial void OnInputVolumeChanged(int oldValue, int newValue)
        {
            if (_ignoreInputVolumeUpdate)
                return;
            
            StartOrResetDelayUpdateTimer(_ =>
            {
                CommonUtils.RunOnUIThread(() =>
                {
                    // The endpoint is looked up again at write time rather than taken from the
                    // snapshot.
                    if (CommonUtils.IsVirtualDevice(BaseId))
                    {
                        return;
                    }

                    AudioEndpoint? endpoint = _audioService?.GetAudioEndpoints().Find(x => x.ProductId == _audioConfiguration.AudioInputEndpointProductId && x.Type == AudioEndpointType.Input);
                    if (endpoint is not null && !string.IsNullOrEmpty(endpoint.Id))
                    {
                        _audioService.SetVolume(endpoint.Id, newValue);
                    }

                    // Mute follows the volume: 0 sets InputMuted true and any other value sets it
                    // false, silently, so no separate SetMuteState call is made.
                    UpdateInputMutedSilently(newValue == 0);
                });
            });
        }

        /// <summary>
        /// Unlike volume, mute is written at once, on the thread that set the property.
        /// </summary>
        partial void OnInputMutedChanged(bool oldValue, bool newValue)
        {
            if (_ignoreInputMutedUpdate)
                return;
            
            if (CommonUtils.IsVirtualDevice(BaseId))
            {
                return;
            }

            AudioEndpoint? endpoint = _audioService?.GetAudioEndpoints().Find(x => x.ProductId == _audioConfiguration.AudioInputEndpointProductId && x.Type == AudioEndpointType.Input);
            if (endpoint is not null && !string.IsNullOrEmpty(endpoint.Id))
            {
                _audioService.SetMuteState(endpoint.Id, newValue);
            }
        }

        /// <summary>
        /// The device takes both filter flags in one call, so the current low-pass flag is sent
        /// with the new high-pass value.
        /// </summary>
        partial void OnIsHighPassEnabledChanged(bool oldValue, bool newValue)
        {
            if (_ignoreIsHighPassEnabledUpdate)
                return;
            
            _communicationHubManager.SetGenericAudioSettingsConfiguration(BaseId, new CommunicationHubManager.AudioConfiguration()
            {
                HighPassEnabled = newValue,
                LowPassEnabled = IsLowPassEnabled
            });
        }

        /// <summary>
        /// Mirror of the high-pass handler: the current high-pass flag is sent with the new
        /// low-pass value.
        /// </summary>
        partial void OnIsLowPassEnabledChanged(bool oldValue, bool newValue)
        {
            if (_ignoreIsLowPassEnabledUpdate)
                return;
            
            _communicationHubManager.SetGenericAudioSettingsConfiguration(BaseId, new CommunicationHubManager.AudioConfiguration()
            {
                HighPassEnabled = IsHighPassEnabled,
                LowPassEnabled = newValue
            });
        }

        /// <summary>
        /// Example: with high-pass on and low-pass off, switching the master off sends (false,
        /// false); switching it back on sends (true, false), because the stored flags were never
        /// cleared.
        /// </summary>
        partial void OnIsFreqFilterEnabledChanged(bool oldValue, bool newValue)
        {
            if (_ignoreIsFreqFilterEnabledUpdate)
                return;
            
            bool highPass = newValue ? IsHighPassEnabled : false;
            bool lowPass = newValue ? IsLowPassEnabled : false;

            _communicationHubManager.SetGenericAudioSettingsConfiguration(BaseId, new CommunicationHubManager.AudioConfiguration()
            {
                HighPassEnabled = highPass,
                LowPassEnabled = lowPass
            });
            
            // On with presence boost enabled re-sends the current level; on with boost disabled
            // writes no EQ at all; off writes a default-constructed band.
            if (newValue)
            {
                if (IsPresenceBoostEnabled)
                {
                    ObservableCollection<EqualizerBand>? bands = new();
                    bands.Add(new EqualizerBand { Gain = PresenceBoostLevel });
                    _communicationHubManager.SetOnboardEQConfiguration(BaseId, 1, 0, EQType.Microphone, 0, bands);
                }
            }
            else
            {
                ObservableCollection<EqualizerBand>? bands = new();
                bands.Add(new EqualizerBand());
                _communicationHubManager.SetOnboardEQConfiguration(BaseId, 1, 0, EQType.Microphone, 0, bands);
            }
        }

        /// <summary>
        /// Enabling sends the current PresenceBoostLevel as band 0's gain and disabling sends a
        /// default-constructed band, whatever the state of IsFreqFilterEnabled.
        /// </summary>
        partial void OnIsPresenceBoostEnabledChanged(bool oldValue, bool newValue)
        {
            if (_ignoreIsPresenceBoostEnabled)
                return;
            
            if (newValue)
            {
                ObservableCollection<EqualizerBand>? bands = new();
                bands.Add(new EqualizerBand { Gain = PresenceBoostLevel });
                _communicationHubManager.SetOnboardEQConfiguration(BaseId, 1, 0, EQType.Microphone, 0, bands);
            }
            else
            {
                ObservableCollection<EqualizerBand>? bands = new();
                bands.Add(new EqualizerBand());
                _communicationHubManager.SetOnboardEQConfiguration(BaseId, 1, 0, EQType.Microphone, 0, bands);
            }
        }

        /// <summary>
        /// Debounced like volume; because the timer is shared, a volume change within 50 ms cancels
        /// a pending level write, and the reverse is also true.
        /// </summary>
        partial void OnPresenceBoostLevelChanged(double oldValue, double newValue)
        {
            if (_ignorePresenceBoostLevel)
                return;
            
            StartOrResetDelayUpdateTimer(_ =>
            {
                ObservableCollection<EqualizerBand>? bands = new();
                bands.Add(new EqualizerBand { Gain = newValue });
                _communicationHubManager.SetOnboardEQConfiguration(BaseId, 1, 0, EQType.Microphone, 0, bands);
            });
        }
    }
}
