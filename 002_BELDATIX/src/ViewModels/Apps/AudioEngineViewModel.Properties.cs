/*
 * Holds the audio engine view model's bindable state and drives the engine when the started flag
 * changes. Setting IsEngineStarted locks the view, then either starts the engine, applies the
 * selected devices, reads parameters back and starts meter polling, or stops the engine. The view
 * is unlocked again afterwards. Output and input EQ values sit in separate observable collections,
 * one per parameter, next to per-channel solo and mute flags and the microphone test button's
 * state and text.
 */
using Avalonia.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Controls.Composed.Audio;
using Serilog;
using System;
using System.Collections.ObjectModel;
using System.Runtime.Versioning;
using System.Threading.Tasks;

namespace BELDATIX.ViewModels.Apps
{
    public partial class AudioEngineViewModel
    {
        [ObservableProperty] 
        private partial bool IsEngineStarted {get; set;}

        /// <summary>
        /// Runs as async void from the generated setter, so any exception must be caught and logged
        /// here rather than reaching the caller.
        /// </summary>
        async partial void OnIsEngineStartedChanged(bool oldValue, bool newValue)
        { 
            // Locks the view for the whole awaited sequence; the finally block unlocks it even
            // when a step throws.
            this.IsEnableAll = false;
            try
            {
                if (newValue)
                {
                    await _audioEngineManager.StartAsync();
                    // A null or empty name skips the device call; mic-only mode is turned off only
                    // when an output device has been chosen.
                    if (!string.IsNullOrEmpty(this.SelectedOutputDeviceName))
                    {
                        await _audioEngineManager.SetMicOnlyModeAsync(false);
                        await _audioEngineManager.SetOutputDeviceNameAsync(this.SelectedOutputDeviceName);
                    }
                    if (!string.IsNullOrEmpty(this.SelectedInputDeviceName))
                    {
                        await _audioEngineManager.SetInputDeviceNameAsync(this.SelectedInputDeviceName);
                    }
                    // Parameters are read and meter polling begins only after the engine has
                    // started and both device selections have been applied.
                    await _audioEngineManager.GetAllParameters();
                    await _audioEngineManager.StartMeterPolling();
                }
                else
                {
                    await _audioEngineManager.StopAsync();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"An error occurred while {nameof(OnIsEngineStartedChanged)}()");
            }
            finally
            {
                this.IsEnableAll = true;
            }
        }

        /// <summary>
        /// Each collection starts empty rather than null, so bindings always have a list to show.
        /// </summary>
        [ObservableProperty]
        public partial ObservableCollection<EqPreset> OutputEqPresets { get; set; } = [];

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

        // 每个声道 Solo 状态
        [ObservableProperty]
        public partial ObservableCollection<bool> PerChannelSoloStates { get; set; } =
            new(new bool[12]);

        // 每个声道 Mute 状态
        [ObservableProperty]
        public partial ObservableCollection<bool> PerChannelMuteStates { get; set; } =
            new(new bool[12]);

        /// <summary>
        /// Button state and text are separate properties; nothing in this file keeps them in step.
        /// </summary>
        [ObservableProperty]
        public partial MicrophoneState MicrophoneTestButtonState { get; set; }

        [ObservableProperty]
        public partial string MicrophoneTestButtonText { get; set; }

    }
}
