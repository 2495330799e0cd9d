using Avalonia.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Controls.Composed.Audio;
using System;
using System.Collections.ObjectModel;
using System.Runtime.Versioning;
using System.Threading.Tasks;

namespace BELDATIX.ViewModels.Apps
{
    public partial class AudioEngineViewModel
    {
        /// <summary>
        /// Starting or stopping the engine is driven entirely by this flag. Setting it runs the
        /// start or stop sequence in the change handler below.
        /// </summary>
        [ObservableProperty] 
        private partial bool IsEngineStarted {get; set;}

        /// <summary>
        /// The handler returns to the caller at its first await and continues later. IsEnableAll
        /// stays false until the whole start or stop sequence has finished, so the screen cannot
        /// change settings partway through it.
        /// </summary>
        async partial void OnIsEngineStartedChanged(bool oldValue, bool newValue)
        { 
            this.IsEnableAll = false;
            if (newValue)
            {
                // The engine must be running before devices are routed or parameters are read, so
                // every later step depends on this await finishing first.
                await _audioEngineManager.StartAsync();
                // An empty or null output name leaves the engine's current output as it was. When
                // a name is set, mic-only mode is switched off first and the output device is
                // applied after that.
                if (!string.IsNullOrEmpty(this.SelectedOutputDeviceName))
                {
                    await _audioEngineManager.SetMicOnlyModeAsync(false);
                    await _audioEngineManager.SetOutputDeviceNameAsync(this.SelectedOutputDeviceName);
                }
                // An empty or null input name leaves the engine's current input unchanged.
                if (!string.IsNullOrEmpty(this.SelectedInputDeviceName))
                {
                    await _audioEngineManager.SetInputDeviceNameAsync(this.SelectedInputDeviceName);
                }
                // Parameters are read only after both devices are applied, so the values returned
                // reflect the chosen routing. Meter polling starts last, once the engine is fully
                // configured.
                await _audioEngineManager.GetAllParameters();
                await _audioEngineManager.StartMeterPolling();
            }
            else
            {
                await _audioEngineManager.StopAsync();
            }

            this.IsEnableAll = true;
        }

        [ObservableProperty]
        public partial float PreGainVolume { get; set; }

        /// <summary>
        /// This is called synchronously on whichever thread raised the change, once for every new
        /// value, so a dragged slider sends many updates.
        /// </summary>
        partial void OnPreGainVolumeChanged(float oldValue, float newValue)
        {
            _audioEngineManager.SetPreGain(newValue);
        }

        [ObservableProperty]
        public partial float BassBoostGain { get;set; }
        partial void OnBassBoostGainChanged(float oldValue, float newValue)
        {
            _audioEngineManager.SetBassBoostGain(newValue);
        }

        [ObservableProperty]
        public partial ObservableCollection<EqPreset> OutputEqPresets { get; set; } = [];

        [ObservableProperty]
        public partial EqPreset SelectedOutputEqPreset { get; set; }
        partial void OnSelectedOutputEqPresetChanged(EqPreset oldValue, EqPreset newValue)
        {
            // The send runs on the thread pool and nothing awaits it, so changing the preset never
            // blocks the UI thread. The whole output EQ is sent again, not only the preset.
            _ = Task.Run(async () => await _audioEngineManager.SendOutputEq());
        }

        [ObservableProperty] public partial bool IsOutputParametricEQEnabled { get; set; }
        partial void OnIsOutputParametricEQEnabledChanged(bool oldValue, bool newValue)
        {
            // This uses the same full output EQ send as a preset change, so toggling parametric
            // mode re-applies every band.
            _ = Task.Run(async () => await _audioEngineManager.SendOutputEq());
        }

        [ObservableProperty]
        public partial ObservableCollection<float> OutputParametricEQFreqs { get; set; } = [];

        [ObservableProperty]
        public partial ObservableCollection<float> OutputParametricEQBandWidths { get; set; } = [];

        [ObservableProperty]
        public partial ObservableCollection<float> OutputParametricEQGains { get; set; } = [];

        [ObservableProperty]
        public partial ObservableCollection<int> OutputParametricEQTypes { get; set; } = [];

        [ObservableProperty]
        public partial ObservableCollection<float> InputParametricEQFreqs { get; set; } = [];

        [ObservableProperty]
        public partial ObservableCollection<float> InputParametricEQBandWidths { get; set; } = [];

        [ObservableProperty]
        public partial ObservableCollection<float> InputParametricEQGains { get; set; } = [];

        [ObservableProperty]
        public partial ObservableCollection<int> InputParametricEQTypes { get; set; } = [];

        [ObservableProperty] public partial bool IsUpmixEnabled { get; set; }
        partial void OnIsUpmixEnabledChanged(bool oldValue, bool newValue)
        {
            // The new value is not passed here; the call's argument is always false.
            _ = Task.Run(async () => await _audioEngineManager.SetUpmixEnabledForSpeakerMode(false));
        }

        [ObservableProperty] public partial bool IsUpmixHeightEnabled { get; set; }
        partial void OnIsUpmixHeightEnabledChanged(bool oldValue, bool newValue)
        {
            _ = Task.Run(async () => await _audioEngineManager.SetUpmixHeightEnabled());
        }

        [ObservableProperty] public partial bool Is12ChEnabled { get; set; }
        partial void OnIs12ChEnabledChanged(bool oldValue, bool newValue)
        {
            _ = Task.Run(async () => await _audioEngineManager.SetUpmixLfe12Enabled());
        }

        [ObservableProperty] public partial bool IsChSwap12Enabled { get; set; }
        partial void OnIsChSwap12EnabledChanged(bool oldValue, bool newValue)
        {
            _ = Task.Run(async () => await _audioEngineManager.SetChannelSwap12TestToneEnabled());
        }

        [ObservableProperty] public partial bool IsChSwap8Enabled { get; set; }
        partial void OnIsChSwap8EnabledChanged(bool oldValue, bool newValue)
        {
            _ = Task.Run(async () => await _audioEngineManager.SetChannelSwapEnabled());
        }

        [ObservableProperty] public partial bool IsSoftwareOutputMuteEnabled { get; set; }
        partial void OnIsSoftwareOutputMuteEnabledChanged(bool oldValue, bool newValue)
        {
            // Of these toggles, only this one passes the new value straight to the engine.
            _ = Task.Run(async () => await _audioEngineManager.SetSoftwareMuteEnabled(newValue));
        }

        [ObservableProperty] public partial bool IsMicEchoCancellationEnabled { get; set; }
        partial void OnIsMicEchoCancellationEnabledChanged(bool oldValue, bool newValue)
        {
            _ = Task.Run(async () => await _audioEngineManager.SetMicEchoCancellationEnabled());
        }

        [ObservableProperty] public partial int OutputExperience { get; set; }
        partial void OnOutputExperienceChanged(int oldValue, int newValue)
        {
            // The integer is passed through unchanged as the engine's process mode.
            _ = Task.Run(async () => await _audioEngineManager.SetProcessMode(newValue));
        }

        [ObservableProperty] public partial float OutputDistance { get; set; }
        partial void OnOutputDistanceChanged(float oldValue, float newValue)
        {
            _ = Task.Run(async () => await _audioEngineManager.SetOutputDistance(newValue));
        }

        // 每个声道 Solo 状态
        [ObservableProperty]
        public partial ObservableCollection<bool> PerChannelSoloStates { get; set; } =
            new(new bool[12]);

        // 每个声道 Mute 状态
        [ObservableProperty]
        public partial ObservableCollection<bool> PerChannelMuteStates { get; set; } =
            new(new bool[12]);

        /// <summary>
        /// The state and the text are separate properties and are not kept in step here.
        /// </summary>
        [ObservableProperty]
        public partial MicrophoneState MicrophoneTestButtonState { get; set; }

        [ObservableProperty]
        public partial string MicrophoneTestButtonText { get; set; }

        [ObservableProperty]
        public partial float InputDeEsserThreshold {  get; set; }
        /// <summary>
        /// The de-esser and limiter setters are synchronous, unlike the toggles above, which go
        /// through Task.Run.
        /// </summary>
        partial void OnInputDeEsserThresholdChanged(float oldValue, float newValue)
        {
            _audioEngineManager.SetDeEsserThreshold(newValue);
        }

        [ObservableProperty]
        public partial float InputDeEsserFreq { get; set; }
        partial void OnInputDeEsserFreqChanged(float oldValue, float newValue)
        {
            _audioEngineManager.SetDeEsserFreq(newValue);
        }

        [ObservableProperty]
        public partial float InputLimiterThreshold {  get; set; }
        partial void OnInputLimiterThresholdChanged(float oldValue, float newValue)
        {
            _audioEngineManager.SetLimiterThreshold(newValue);
        }

        [ObservableProperty]
        public partial float InputLimiterMakeup { get; set; }

        partial void OnInputLimiterMakeupChanged(float oldValue, float newValue)
        {
            _audioEngineManager.SetLimiterMakeup(newValue);
        }
    }
}
