/*
 * Binds audio-engine settings to observable properties and forwards each user change to the audio
 * engine manager, or to the platform audio service for device volumes. Each property's generated
 * change hook first checks its own _isUpdating... flag. When that flag is true, the hook returns
 * without touching the engine, so values pushed into the properties from engine state are not sent
 * back. Toggles and list choices are sent at once, either awaited inside a try/catch that logs
 * failures or posted through CommonUtils.RunOnUIThread. Slider-style values are wrapped in a
 * callback passed to StartOrResetDelayUpdateTimer; that callback later runs the engine call on the
 * UI thread.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using BELDATIX.Commons;
using BELDATIX.Platform.Services.Audio;
using Serilog;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace BELDATIX.ViewModels.Apps
{
    public partial class AudioEngineViewModel : ObservableRecipient
    {
        /// <summary>
        /// The toolkit generates the backing field, change notification and the
        /// OnIsSpatialSoundEnabledChanged hook for this partial property; the hook runs only when
        /// the new value differs from the stored one.
        /// </summary>
        [ObservableProperty]
        public partial bool IsSpatialSoundEnabled { get; set; }

        /// <summary>
        /// One switch drives two engine paths: the main spatial state first, then the chat spatial
        /// state. If the first call throws, the chat call is skipped and the exception is logged.
        /// Because the handler is async void, the catch is the only place a failure can be
        /// observed.
        /// </summary>
        async partial void OnIsSpatialSoundEnabledChanged(bool oldValue, bool newValue)
        {
            if (_isUpdatingSpatialState)
                return;

            try
            {
                await _audioEngineManager.SetSpatialStateAsync(newValue);
                await _audioEngineManager.SetChatSpatialStateAsync(newValue);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"An error occurred while {nameof(OnIsSpatialSoundEnabledChanged)}()");
            }
        }

        [ObservableProperty]
        public partial string? SelectedOutputDeviceName { get; set; }

        /// <summary>
        /// The output device is addressed by its friendly name, the same string the volume handler
        /// later matches against endpoint FriendlyName.
        /// </summary>
        async partial void OnSelectedOutputDeviceNameChanged(string? oldValue, string? newValue)
        {
            if (_isUpdatingSelectedOutputDevices)
                return;

            try
            {
                // A null or empty selection, such as a cleared list, is ignored, so the engine
                // keeps its previous output device. Otherwise the steps run in a fixed order: the
                // volume slider is refreshed for the new device, mic-only mode is switched off,
                // and then the engine gets the device name.
                if (!string.IsNullOrEmpty(newValue))
                {
                    RefreshOutputVolume(newValue);
                    await _audioEngineManager.SetMicOnlyModeAsync(false);
                    await _audioEngineManager.SetOutputDeviceNameAsync(newValue);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "An error occurred while OnSelectedOutputDevicesChanged()");
            }
        }

        [ObservableProperty]
        public partial string? SelectedInputDeviceName { get; set; }

        /// <summary>
        /// Mirrors the output-device handler, but it refreshes the input volume and does not touch
        /// mic-only mode.
        /// </summary>
        async partial void OnSelectedInputDeviceNameChanged(string? oldValue, string? newValue)
        {
            if (_isUpdatingSelectedInputDevices)
                return;

            try
            {
                if (!string.IsNullOrEmpty(newValue))
                {
                    RefreshInputVolume(newValue);
                    await _audioEngineManager.SetInputDeviceNameAsync(newValue);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"An error occurred while {nameof(OnSelectedInputDeviceNameChanged)}()");
            }
        }

        [ObservableProperty]
        public partial string? SelectedRoomModel { get; set; }

        /// <summary>
        /// The selected room model string is passed unchanged to SetSonamiPresetAsync. Null or
        /// empty values are ignored, so clearing the selection leaves the current preset in place.
        /// </summary>
        async partial void OnSelectedRoomModelChanged(string? oldValue, string? newValue)
        {
            if (_isUpdatingSelectedRoomModel)
                return;

            try
            {
                if (!string.IsNullOrEmpty(newValue))
                {
                    await _audioEngineManager.SetSonamiPresetAsync(newValue);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "An error occurred while OnSelectedSpatialModelChanged()");
            }
        }

        [ObservableProperty]
        public partial bool IsOutputEqualizerEnabled { get; set; }

        async partial void OnIsOutputEqualizerEnabledChanged(bool oldValue, bool newValue)
        {
            if (_isUpdatingOutputEqualizerState)
                return;

            try
            {
                await _audioEngineManager.SetOutputEqualizerStateAsync(newValue);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"An error occurred while {nameof(OnIsOutputEqualizerEnabledChanged)}()");
            }
        }

        [ObservableProperty]
        public partial int OutputVolume { get; set; }

        /// <summary>
        /// Volume changes skip the engine manager and go straight to the audio service by endpoint
        /// id. A change with no selected output device is dropped.
        /// </summary>
        partial void OnOutputVolumeChanged(int oldValue, int newValue)
        {
            if (_isUpdatingOutputVolume || string.IsNullOrEmpty(SelectedOutputDeviceName))
                return;

            // The callback reads SelectedOutputDeviceName and OutputVolume when it runs, not when
            // this change fired. It therefore applies the latest slider value to whichever device
            // is selected at that moment.
            StartOrResetDelayUpdateTimer(_ =>
            {
                CommonUtils.RunOnUIThread(() =>
                {
                    // List.Find returns the first endpoint whose friendly name matches and whose
                    // type is Output, or null if none matches. If two output endpoints share a
                    // friendly name, only the first receives the volume.
                    AudioEndpoint? endpoint = _audioService.GetAudioEndpoints().Find(d => string.Equals(SelectedOutputDeviceName, d.FriendlyName) && d.Type == AudioEndpointType.Output);
                    if (endpoint == null)
                        return;

                    // An endpoint without an id cannot be addressed by SetVolume, so it is skipped
                    // silently.
                    if (!string.IsNullOrEmpty(endpoint.Id))
                    {
                        _audioService.SetVolume(endpoint.Id, OutputVolume);
                    }
                });
            });
        }

        [ObservableProperty]
        public partial int InputVolume { get; set; }

        /// <summary>
        /// Same flow as OnOutputVolumeChanged, but it matches only Input endpoints and applies
        /// InputVolume as read when the callback runs.
        /// </summary>
        partial void OnInputVolumeChanged(int oldValue, int newValue)
        {
            if (_isUpdatingInputVolume || string.IsNullOrEmpty(SelectedInputDeviceName))
                return;

            StartOrResetDelayUpdateTimer(_ =>
            {
                CommonUtils.RunOnUIThread(() =>
                {
                    AudioEndpoint? endpoint = _audioService.GetAudioEndpoints().Find(d => string.Equals(SelectedInputDeviceName, d.FriendlyName) && d.Type == AudioEndpointType.Input);
                    if (endpoint == null)
                        return;

                    if (!string.IsNullOrEmpty(endpoint.Id))
                    {
                        _audioService.SetVolume(endpoint.Id, InputVolume);
                    }
                });
            });
        }

        [ObservableProperty]
        public partial bool IsMicMonitoringEnabled { get; set; }

        async partial void OnIsMicMonitoringEnabledChanged(bool oldValue, bool newValue)
        {
            if (_isUpdatingMicMonitoringEnabled)
                return;

            try
            {
                await _audioEngineManager.SetMicMonitoringStateAsync(newValue);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"An error occurred while {nameof(OnIsMicMonitoringEnabledChanged)}()");
            }
        }

        [ObservableProperty]
        public partial bool IsMicNoiseSuppressionOneEnabled { get; set; }

        async partial void OnIsMicNoiseSuppressionOneEnabledChanged(bool oldValue, bool newValue)
        {
            if (_isUpdatingMicNoiseSuppressionStates)
                return;

            try
            {
                await _audioEngineManager.SetMicNoiseSuppressionStatesAsync(newValue, IsMicNoiseSuppressionTwoEnabled);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"An error occurred while {nameof(OnIsMicNoiseSuppressionOneEnabledChanged)}()");
            }
        }

        [ObservableProperty]
        public partial bool IsMicNoiseSuppressionTwoEnabled { get; set; }

        async partial void OnIsMicNoiseSuppressionTwoEnabledChanged(bool oldValue, bool newValue)
        {
            if (_isUpdatingMicNoiseSuppressionStates)
                return;

            try
            {
                await _audioEngineManager.SetMicNoiseSuppressionStatesAsync(IsMicNoiseSuppressionOneEnabled, newValue);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"An error occurred while {nameof(OnIsMicNoiseSuppressionTwoEnabledChanged)}()");
            }
        }

        [ObservableProperty]
        public partial float MicNoiseSuppression1Level { get; set; }

        /// <summary>
        /// Unlike the volume handlers, the closure captures newValue, so each scheduled callback
        /// sends the value from the change that created it.
        /// </summary>
        partial void OnMicNoiseSuppression1LevelChanged(float oldValue, float newValue)
        {
            if (_isUpdatingMicNoiseSuppression1Level)
                return;

            StartOrResetDelayUpdateTimer(_ =>
            {
                CommonUtils.RunOnUIThread(async () =>
                {
                    await _audioEngineManager.SetMicNoiseSuppression1LevelAsync(newValue);
                });
            });
        }

        [ObservableProperty]
        public partial string? SelectedMicNoiseSuppression1LevelName { get; set; }

        async partial void OnSelectedMicNoiseSuppression1LevelNameChanged(string? oldValue, string? newValue)
        {
            if (_isUpdatingMicNoiseSuppression1LevelName)
                return;

            // A null or empty level name is ignored before any engine call, so clearing the
            // selection changes nothing.
            if (string.IsNullOrEmpty(newValue))
                return;

            try
            {
                await _audioEngineManager.SetMicNoiseSuppression1LevelNameAsync(newValue);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"An error occurred while {nameof(OnSelectedMicNoiseSuppression1LevelNameChanged)}()");
            }
        }

        [ObservableProperty]
        public partial string? SelectedMicNoiseSuppression2LevelName { get; set; }

        async partial void OnSelectedMicNoiseSuppression2LevelNameChanged(string? oldValue, string? newValue)
        {
            // Same rules as the level-1 name handler, applied to the second suppression stage.
            if (_isUpdatingMicNoiseSuppression2LevelName)
                return;

            if (string.IsNullOrEmpty(newValue))
                return;

            try
            {
                await _audioEngineManager.SetMicNoiseSuppression2LevelNameAsync(newValue);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"An error occurred while {nameof(OnSelectedMicNoiseSuppression2LevelNameChanged)}()");
            }
        }

        [ObservableProperty]
        public partial float MicCompressorThreshold { get; set; }

        /// <summary>
        /// Threshold and makeup go to the engine together as one multi-band compressor call, so
        /// either slider resends both values.
        /// </summary>
        partial void OnMicCompressorThresholdChanged(float oldValue, float newValue)
        {
            if (_isUpdatingMicCompressors)
                return;

            // Both values are copied into locals now, so the callback sends the pair as it stood
            // when this change fired, even if a property changes before the callback runs.
            float threshold = MicCompressorThreshold;
            float makeup = MicCompressorMakeup;
            StartOrResetDelayUpdateTimer(_ =>
            {
                CommonUtils.RunOnUIThread(async () =>
                {
                    await _audioEngineManager.SetMicMultiBandCompressorAsync(threshold, makeup);
                });
            });
        }

        [ObservableProperty]
        public partial float MicCompressorMakeup { get; set; }

        /// <summary>
        /// Identical to the threshold handler: it snapshots both properties and sends them as one
        /// pair.
        /// </summary>
        partial void OnMicCompressorMakeupChanged(float oldValue, float newValue)
        {
            if (_isUpdatingMicCompressors)
                return;

            float threshold = MicCompressorThreshold;
            float makeup = MicCompressorMakeup;
            StartOrResetDelayUpdateTimer(_ =>
            {
                CommonUtils.RunOnUIThread(async () =>
                {
                    await _audioEngineManager.SetMicMultiBandCompressorAsync(threshold, makeup);
                });
            });
        }

        [ObservableProperty]
        public partial float MicInputGain { get; set; }

        /// <summary>
        /// Input gain and output gain each have their own guard flag and engine call, but both
        /// schedule through the same StartOrResetDelayUpdateTimer.
        /// </summary>
        partial void OnMicInputGainChanged(float oldValue, float newValue)
        {
            if (_isUpdatingMicInputGain)
                return;

            StartOrResetDelayUpdateTimer(_ =>
            {
                CommonUtils.RunOnUIThread(async () =>
                {
                    await _audioEngineManager.SetMicInputGainAsync(newValue);
                });
            });
        }

        [ObservableProperty]
        public partial float MicOutputGain { get; set; }

        partial void OnMicOutputGainChanged(float oldValue, float newValue)
        {
            if (_isUpdatingMicOutputGain)
                return;

            StartOrResetDelayUpdateTimer(_ =>
            {
                CommonUtils.RunOnUIThread(async () =>
                {
                    await _audioEngineManager.SetMicOutputGainAsync(newValue);
                });
            });
        }

        [ObservableProperty]
        public partial int SelectedHeadphoneModelIndex { get; set; }

        /// <summary>
        /// Only indices 0, 1 and 2 reach the engine. A value of -1, as a list control reports with
        /// no selection, or 3 or more is dropped without logging.
        /// </summary>
        async partial void OnSelectedHeadphoneModelIndexChanged(int oldValue, int newValue)
        {
            if (_isUpdatingHeadphoneMode)
                return;

            try
            {
                if (newValue >= 0 && newValue < 3)
                {
                    await _audioEngineManager.SetHeadphoneModelAsync(newValue);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"An error occurred while {nameof(OnSelectedHeadphoneModelIndexChanged)}()");
            }
        }

        [ObservableProperty]
        public partial string? SelectedChatSpatialPosition { get; set; }

        async partial void OnSelectedChatSpatialPositionChanged(string? oldValue, string? newValue)
        {
            if (_isUpdatingChatSpatialPosition)
                return;

            // A null or empty position is ignored, so clearing the selection keeps the engine's
            // current chat position.
            if (string.IsNullOrEmpty(newValue))
                return;

            try
            {
                if (!string.IsNullOrEmpty(newValue))
                {
                    await _audioEngineManager.SetChatSpatialPositionAsync(newValue);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"An error occurred while {nameof(OnSelectedChatSpatialPositionChanged)}()");
            }
        }

        [ObservableProperty]
        public partial int HeadTrackingAzimuth { get; set; }

        /// <summary>
        /// The slider value is an angle in degrees that is re-based before sending. The slider's
        /// 270 becomes 0, and the result is folded into the range -180 to 180.
        /// </summary>
        async partial void OnHeadTrackingAzimuthChanged(int oldValue, int newValue)
        {
            if (_isUpdatingHeadTrackingAzimuth)
                return;

            try
            {
                // Worked values: 270 gives (0+360)%360 = 0; 0 gives 90; 90 gives 180, which stays
                // 180 because the test is strictly greater; 180 gives 270, folded to -90; 300
                // gives 30. The arithmetic is done in int and then widened to float.
                float azimuth = (newValue - 270 + 360) % 360;
                if (azimuth > 180)
                {
                    azimuth -= 360;
                }

                await _audioEngineManager.SetHeadTrackingAzimuthAsync(azimuth);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"An error occurred while {nameof(OnSelectedChatSpatialPositionChanged)}()");
            }
        }

        [ObservableProperty]
        public partial bool IsLimiterEnabled { get; set; }

        /// <summary>
        /// Turns the output limiter on or off. The threshold and makeup values are sent separately
        /// by their own handlers.
        /// </summary>
        async partial void OnIsLimiterEnabledChanged(bool oldValue, bool newValue)
        {
            if (_isUpdatingLimiterEnabled)
                return;

            try
            {
                await _audioEngineManager.SetLimiterStateAsync(newValue);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"An error occurred while {nameof(OnIsLimiterEnabledChanged)}()");
            }
        }

        [ObservableProperty]
        public partial float LimiterThreshold { get; set; }

        /// <summary>
        /// The threshold comes from newValue, while makeup is copied now from the current property.
        /// Together they form the pair sent to SetLimiterParametersAsync.
        /// </summary>
        partial void OnLimiterThresholdChanged(float oldValue, float newValue)
        {
            if (_isUpdatingLimiterParameters)
                return;

            float makeup = LimiterMakeup;
            StartOrResetDelayUpdateTimer(_ =>
            {
                CommonUtils.RunOnUIThread(async () =>
                {
                    await _audioEngineManager.SetLimiterParametersAsync(newValue, makeup);
                });
            });
        }

        [ObservableProperty]
        public partial float LimiterMakeup { get; set; }

        /// <summary>
        /// Mirror of the threshold handler: newValue supplies makeup, and threshold is snapshotted
        /// at change time.
        /// </summary>
        partial void OnLimiterMakeupChanged(float oldValue, float newValue)
        {
            if (_isUpdatingLimiterParameters)
                return;

            float threshold = LimiterThreshold;
            StartOrResetDelayUpdateTimer(_ =>
            {
                CommonUtils.RunOnUIThread(async () =>
                {
                    await _audioEngineManager.SetLimiterParametersAsync(threshold, newValue);
                });
            });
        }

        [ObservableProperty]
        public partial float SpatialFrontWidth { get; set; }

        /// <summary>
        /// Front and rear widths are always sent as a pair. The other width is read now, not when
        /// the callback runs.
        /// </summary>
        partial void OnSpatialFrontWidthChanged(float oldValue, float newValue)
        {
            if (_isUpdatingSpatialWidthControl)
                return;

            float rearWidth = SpatialRearWidth;
            StartOrResetDelayUpdateTimer(_ =>
            {
                CommonUtils.RunOnUIThread(async () =>
                {
                    await _audioEngineManager.SetSpatialWidthControlAsync(newValue, rearWidth);
                });
            });
        }

        [ObservableProperty]
        public partial float SpatialRearWidth { get; set; }

        partial void OnSpatialRearWidthChanged(float oldValue, float newValue)
        {
            if (_isUpdatingSpatialWidthControl)
                return;

            float frontWidth = SpatialFrontWidth;
            StartOrResetDelayUpdateTimer(_ =>
            {
                CommonUtils.RunOnUIThread(async () =>
                {
                    await _audioEngineManager.SetSpatialWidthControlAsync(frontWidth, newValue);
                });
            });
        }

        [ObservableProperty]
        public partial float PreGainVolume { get; set; }

        /// <summary>
        /// Pre-gain and bass boost each send only their own value through the delayed callback.
        /// </summary>
        partial void OnPreGainVolumeChanged(float oldValue, float newValue)
        {
            if (_isUpdatingPreGainVolume)
                return;

            StartOrResetDelayUpdateTimer(_ =>
            {
                CommonUtils.RunOnUIThread(async () =>
                {
                    await _audioEngineManager.SetPreGainVolumeAsync(newValue);
                });
            });
        }

        [ObservableProperty]
        public partial float BassBoostGain { get; set; }

        partial void OnBassBoostGainChanged(float oldValue, float newValue)
        {
            if (_isUpdatingBassBoostGain)
                return;

            StartOrResetDelayUpdateTimer(_ =>
            {
                CommonUtils.RunOnUIThread(async () =>
                {
                    await _audioEngineManager.SetBassBoostGainAsync(newValue);
                });
            });
        }

        /// <summary>
        /// A field-backed observable rather than a partial property. Its hook has no _isUpdating
        /// guard, so every assignment, including one made from code, reprograms the equalizer.
        /// </summary>
        [ObservableProperty]
        private EqPreset? _selectedOutputEqPreset;

        /// <summary>
        /// Copies a preset's band gains into OutputEqualizerGains and then sends all bands to the
        /// engine in one call.
        /// </summary>
        async partial void OnSelectedOutputEqPresetChanged(EqPreset? oldValue, EqPreset? newValue)
        {
            try
            {
                // Only a non-null preset with exactly ten gains is applied. A preset with nine or
                // eleven gains leaves the current bands untouched, and so does clearing the
                // selection.
                if (newValue != null && newValue.Gains.Count == 10)
                {
                    // The flag is raised while the ten bands are written, so code that checks
                    // _isUpdatingOutputEqualizerGain can tell these writes come from a preset. It
                    // is lowered before the engine call.
                    _isUpdatingOutputEqualizerGain = true;
                    for (int i = 0; i < 10; i++)
                    {
                        OutputEqualizerGains[i] = newValue.Gains[i];
                    }
                    _isUpdatingOutputEqualizerGain = false;
                    // ToArray takes a copy of the ten gains, and the band count 10 is passed with
                    // it. This matches the ten-element check above.
                    await _audioEngineManager.SetOutputEqualizerGainsAsync(OutputEqualizerGains.ToArray(), 10);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"An error occurred while {nameof(OnSelectedOutputEqPresetChanged)}()");
            }
        }

        [ObservableProperty]
        public partial bool IsOutputParametricEQEnabled { get; set; }

        /// <summary>
        /// Only the parametric EQ on/off state is sent here. The engine method name has no Async
        /// suffix but is awaited like the others.
        /// </summary>
        async partial void OnIsOutputParametricEQEnabledChanged(bool oldValue, bool newValue)
        {
            if (_isUpdatingOutputParametricEQEnabled)
                return;

            try
            {
                await _audioEngineManager.SetOutputParametricEQState(newValue);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"An error occurred while {nameof(OnIsOutputParametricEQEnabledChanged)}()");
            }
        }

        [ObservableProperty]
        public partial bool IsUpmixEnabled { get; set; }

        /// <summary>
        /// Upmix and the channel toggles below post their engine call to the UI thread without the
        /// delay timer, because an on/off value has no stream of intermediate steps.
        /// </summary>
        partial void OnIsUpmixEnabledChanged(bool oldValue, bool newValue)
        {
            if (_isUpdatingUpmixState)
                return;

            CommonUtils.RunOnUIThread(async () =>
            {
                await _audioEngineManager.SetUpmixStateAsync(newValue);
            });
        }

        [ObservableProperty]
        public partial bool IsUpmixHeightEnabled { get; set; }

        /// <summary>
        /// The height layer of the upmix has its own guard and engine state, separate from
        /// IsUpmixEnabled.
        /// </summary>
        partial void OnIsUpmixHeightEnabledChanged(bool oldValue, bool newValue)
        {
            if (_isUpdatingUpmixHeightState)
                return;

            CommonUtils.RunOnUIThread(async () =>
            {
                await _audioEngineManager.SetUpmixHeightStateAsync(newValue);
            });
        }

        [ObservableProperty]
        public partial bool Is12ChEnabled { get; set; }

        /// <summary>
        /// Switches the engine's 12-channel output state.
        /// </summary>
        partial void OnIs12ChEnabledChanged(bool oldValue, bool newValue)
        {
            if (_isUpdating12ChEnabled)
                return;

            CommonUtils.RunOnUIThread(async () =>
            {
                await _audioEngineManager.SetOutput12ChStateAsync(newValue);
            });
        }

        [ObservableProperty]
        public partial bool IsChSwap12Enabled { get; set; }

        /// <summary>
        /// The 12-channel and 8-channel swap states are separate engine settings with separate
        /// guard flags, so each can be toggled on its own.
        /// </summary>
        partial void OnIsChSwap12EnabledChanged(bool oldValue, bool newValue)
        {
            if (_isUpdatingChSwap12Enabled)
                return;

            CommonUtils.RunOnUIThread(async () =>
            {
                await _audioEngineManager.SetSurroundChSwap12StateAsync(newValue);
            });
        }

        [ObservableProperty]
        public partial bool IsChSwap8Enabled { get; set; }

        partial void OnIsChSwap8EnabledChanged(bool oldValue, bool newValue)
        {
            if (_isUpdatingChSwap8Enabled)
                return;

            CommonUtils.RunOnUIThread(async () =>
            {
                await _audioEngineManager.SetSurroundChSwap8StateAsync(newValue);
            });
        }

        [ObservableProperty]
        public partial bool IsSoftwareOutputMuteEnabled { get; set; }

        /// <summary>
        /// Software output mute is forwarded as its own engine state, separate from the device
        /// volume that the volume handlers set through the audio service.
        /// </summary>
        partial void OnIsSoftwareOutputMuteEnabledChanged(bool oldValue, bool newValue)
        {
            if (_isUpdatingSoftwareOutputMuteEnabled)
                return;

            CommonUtils.RunOnUIThread(async () =>
            {
                await _audioEngineManager.SetSoftwareOutputMuteStateAsync(newValue);
            });
        }

        [ObservableProperty]
        public partial bool IsMicEchoCancellationEnabled { get; set; }

        /// <summary>
        /// Echo cancellation is set through the chat mic path of the engine, not the main mic
        /// chain.
        /// </summary>
        partial void OnIsMicEchoCancellationEnabledChanged(bool oldValue, bool newValue)
        {
            if (_isUpdatingMicEchoCancellationEnabled)
                return;

            CommonUtils.RunOnUIThread(async () =>
            {
                await _audioEngineManager.SetChatMicEchoCancellationStateAsync(newValue);
            });
        }

        [ObservableProperty]
        public partial int OutputExperience { get; set; }

        /// <summary>
        /// The output experience value goes through the delay timer like a slider.
        /// </summary>
        partial void OnOutputExperienceChanged(int oldValue, int newValue)
        {
            if (_isUpdatingOutputExperience)
                return;

            StartOrResetDelayUpdateTimer(_ =>
            {
                CommonUtils.RunOnUIThread(async () =>
                {
                    // The experience is set first, and then the Sonami preset is read back in the
                    // same callback. The read always follows the write, never the reverse.
                    await _audioEngineManager.SetOutputExperienceAsync(newValue);
                    await _audioEngineManager.GetSonamiPresetAsync();
                });
            });
        }

        [ObservableProperty]
        public partial float OutputDistance { get; set; }

        /// <summary>
        /// Output distance follows the usual slider pattern: guard check, then a delayed call with
        /// the captured newValue.
        /// </summary>
        partial void OnOutputDistanceChanged(float oldValue, float newValue)
        {
            if (_isUpdatingOutputDistance)
                return;

            StartOrResetDelayUpdateTimer(_ =>
            {
                CommonUtils.RunOnUIThread(async () =>
                {
                    await _audioEngineManager.SetOutputDistanceAsync(newValue);
                });
            });
        }

        [ObservableProperty]
        public partial float InputDeEsserThreshold { get; set; }

        /// <summary>
        /// Unlike the compressor handlers, this closure reads InputDeEsserFreq when the callback
        /// runs, so the frequency sent is the latest one, not a snapshot.
        /// </summary>
        partial void OnInputDeEsserThresholdChanged(float oldValue, float newValue)
        {
            if (_isUpdatingInputDeEsserParameters)
                return;

            StartOrResetDelayUpdateTimer(_ =>
            {
                CommonUtils.RunOnUIThread(async () =>
                {
                    await _audioEngineManager.SetInputDeEsserParametersAsync(newValue, InputDeEsserFreq);
                });
            });
        }

        [ObservableProperty]
        public partial float InputDeEsserFreq { get; set; }

        /// <summary>
        /// Mirror of the threshold handler: newValue supplies the frequency, and the threshold is
        /// read live when the callback runs.
        /// </summary>
        partial void OnInputDeEsserFreqChanged(float oldValue, float newValue)
        {
            if (_isUpdatingInputDeEsserParameters)
                return;

            StartOrResetDelayUpdateTimer(_ =>
            {
                CommonUtils.RunOnUIThread(async () =>
                {
                    await _audioEngineManager.SetInputDeEsserParametersAsync(InputDeEsserThreshold, newValue);
                });
            });
        }

        [ObservableProperty]
        public partial float InputLimiterThreshold { get; set; }

        /// <summary>
        /// The input limiter pairs threshold with InputLimiterMakeup, read when the callback runs.
        /// This differs from the output limiter, which snapshots the other value.
        /// </summary>
        partial void OnInputLimiterThresholdChanged(float oldValue, float newValue)
        {
            if (_isUpdatingInputLimiterParameters)
                return;

            StartOrResetDelayUpdateTimer(_ =>
            {
                CommonUtils.RunOnUIThread(async () =>
                {
                    await _audioEngineManager.SetInputLimiterParametersAsync(newValue, InputLimiterMakeup);
                });
            });
        }

        [ObservableProperty]
        public partial float InputLimiterMakeup { get; set; }

        /// <summary>
        /// Mirror of the input limiter threshold handler: newValue supplies makeup, and the
        /// threshold is read live in the callback.
        /// </summary>
        partial void OnInputLimiterMakeupChanged(float oldValue, float newValue)
        {
            if (_isUpdatingInputLimiterParameters)
                return;

            StartOrResetDelayUpdateTimer(_ =>
            {
                CommonUtils.RunOnUIThread(async () =>
                {
                    await _audioEngineManager.SetInputLimiterParametersAsync(InputLimiterThreshold, newValue);
                });
            });
        }
    }
}
