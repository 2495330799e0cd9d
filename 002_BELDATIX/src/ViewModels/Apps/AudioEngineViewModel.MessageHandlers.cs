/*
 * Mirrors audio engine state into this view model. Each OnReceived handler takes a messenger
 * callback of the form (recipient, message), unpacks the message's Value (a single value, an array
 * or a tuple) and passes it to a matching "Silently" update method, and channel arrays are walked
 * band by band or channel by channel. OnDeactivated undoes the messenger side: it drops the
 * registrations on WeakReferenceMessenger.Default for the message types these handlers take, stops
 * meter polling and microphone record and replay, and resets the microphone test button. Two
 * device callbacks at the end react to endpoint changes and system volume changes, and volume
 * updates are marshalled onto the UI thread.
 */
using System;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Assets.Languages;
using BELDATIX.Commons;
using BELDATIX.Controls.Composed.Audio;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages.AudioEngine;
using BELDATIX.Platform.Services.Audio;
using Serilog;

namespace BELDATIX.ViewModels.Apps;

public partial class AudioEngineViewModel : ObservableRecipient
{
    /// <summary>
    /// Because this override is async void, whoever calls OnDeactivated does not wait for the three
    /// stop calls below. They finish after the method has returned, and the button reset runs only
    /// once all three awaits have completed.
    /// </summary>
    protected override async void OnDeactivated()
    {
        // The base deactivation runs first. The explicit Unregister calls then remove this
        // instance's handlers from WeakReferenceMessenger.Default, one message type per call,
        // grouped as the handlers below are grouped.
        base.OnDeactivated();
        
        WeakReferenceMessenger.Default.Unregister<AudioEngineVersionInfoMessage>(this);

        WeakReferenceMessenger.Default.Unregister<AudioEngineOutputDeviceNameMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineInputDeviceNameMessage>(this);
        
        WeakReferenceMessenger.Default.Unregister<AudioEngineSpatialStateMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineSonamiPresetMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineOutputEQStateMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineOutputEQGainsMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineInputEQGainsMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineMetersMessage>(this);
        
        WeakReferenceMessenger.Default.Unregister<AudioEngineMicMonitoringStateMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineMicModuleBypassStatesMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineMicNoiseSuppressionStatesMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineMicNoiseSuppression1LevelMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineMicNoiseSuppression1LevelNameMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineMicNoiseSuppression2LevelNameMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineMicMultiBandCompressorMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineMicInputGainMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineMicOutputGainMessage>(this);
        
        WeakReferenceMessenger.Default.Unregister<AudioEngineHeadphoneModelMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineChatSpatialPositionMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineHeadTrackingAzimuthMessage>(this);
        
        WeakReferenceMessenger.Default.Unregister<AudioEnginePerChannelFadersMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineLimiterStateMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineLimiterParametersMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineSpatialWidthControlMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEnginePreGainVolumeMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineBassBoostGainMessage>(this);
        
        WeakReferenceMessenger.Default.Unregister<AudioEngineOutputParametricEQStateMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineOutputParametricEQSettingsMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineInputParametricEQSettingsMessage>(this);
        
        WeakReferenceMessenger.Default.Unregister<AudioEngineUpmixStateMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineUpmixHeightStateMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineOutput12ChStateMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineSurroundChSwap12StateMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineSurroundChSwap8StateMessage>(this);
        
        WeakReferenceMessenger.Default.Unregister<AudioEngineSoftwareOutputMuteStateMessage>(this);
        
        WeakReferenceMessenger.Default.Unregister<AudioEngineChatMicEchoCancellationStateMessage>(this);
        
        WeakReferenceMessenger.Default.Unregister<AudioEngineOutputExperienceMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineOutputDistanceMessage>(this);
        
        WeakReferenceMessenger.Default.Unregister<AudioEnginePerChannelSoloStatesMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEnginePerChannelMuteStatesMessage>(this);
        
        WeakReferenceMessenger.Default.Unregister<AudioEngineInputRecordingStatesMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineInputDeEsserParametersMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineInputLimiterParametersMessage>(this);
        
        // The stops are awaited one after another, so input recording is stopped before replay is
        // stopped. If any of them throws, the lines after it, including the button reset, are
        // skipped.
        await _audioEngineManager.StopMeterPolling();
        await _audioEngineManager.StopInputRecord();
        await _audioEngineManager.StopInputReplay();
        
        // Returns the microphone test button to its idle text and Normal state, so that a later
        // activation never shows a test that was left running or replaying when the view was
        // deactivated.
        MicrophoneTestButtonText = Resources.MicrophoneTest;
        MicrophoneTestButtonState = MicrophoneState.Normal;
    }

    private void OnReceivedVersionInfoMessage(object? recipient, AudioEngineVersionInfoMessage message)
    {
        LibVersion = message.Value;
    }

    /// <summary>
    /// An empty or null name clears the selection. Any other name is matched against
    /// OutputDeviceNames with exact string Equals. When no entry matches, FirstOrDefault yields
    /// null, so the selection is cleared even though the volume is still refreshed for the reported
    /// name.
    /// </summary>
    private void OnReceivedOutputDeviceNameMessage(object receiver, AudioEngineOutputDeviceNameMessage msg)
    {
        if (!string.IsNullOrEmpty(msg.Value))
        {
            UpdateSelectedOutputDeviceNameSilently(OutputDeviceNames.FirstOrDefault(x => x.Equals(msg.Value)));
            RefreshOutputVolume(msg.Value);
        }
        else
        {
            UpdateSelectedOutputDeviceNameSilently(null);
        }
    }
    
    /// <summary>
    /// Works the same way for the input side: null or empty clears the selection, and an unmatched
    /// name also ends up selecting null while the input volume is still refreshed.
    /// </summary>
    private void OnReceivedInputDeviceNameMessage(object recipient, AudioEngineInputDeviceNameMessage msg)
    {
        if (!string.IsNullOrEmpty(msg.Value))
        {
            UpdateSelectedInputDeviceNameSilently(InputDeviceNames.FirstOrDefault(x => x.Equals(msg.Value)));
            RefreshInputVolume(msg.Value);
        }
        else
        {
            UpdateSelectedInputDeviceNameSilently(null);
        }
    }

    private void OnReceivedSpatialStateMessage(object? recipient, AudioEngineSpatialStateMessage message)
    {
        UpdateIsSpatialSoundEnabledSilently(message.Value);
    }

    /// <summary>
    /// An empty preset string is turned into null, so the engine reporting "no preset" shows as no
    /// selected room model rather than as an empty entry.
    /// </summary>
    private void OnReceivedSonamiPresetMessage(object? recipient, AudioEngineSonamiPresetMessage message)
    {
        UpdateSelectedRoomModelSilently(string.IsNullOrEmpty(message.Value) ? null : message.Value);
    }

    private void OnReceivedOutputEQStateMessage(object? recipient, AudioEngineOutputEQStateMessage message)
    {
        UpdateIsOutputEqualizerEnabledSilently(message.Value);
    }

    /// <summary>
    /// Only Item2 of the tuple is read here, and only its first 10 entries, one per output EQ band.
    /// An array shorter than 10 throws IndexOutOfRangeException partway through, leaving the
    /// earlier bands updated; any extra entries are ignored.
    /// </summary>
    private void OnReceivedOutputEQGainsMessage(object receiver, AudioEngineOutputEQGainsMessage msg)
    {
        for (int x = 0; x < 10; x++)
        {
            UpdateOutputEqualizerGainSilently(x, msg.Value.Item2[x]);
        }
    }

    /// <summary>
    /// Same 10-band walk for the input equalizer, reading Item2 and ignoring Item1.
    /// </summary>
    private void OnReceivedInputEQGainsMessage(object? recipient, AudioEngineInputEQGainsMessage message)
    {
        for (int x = 0; x < 10; x++)
        {
            UpdateInputEqualizerGainSilently(x, message.Value.Item2[x]);
        }
    }

    /// <summary>
    /// The lambda captures the message, so the arrays are read when the UI thread runs the
    /// delegate, not when the message arrives. Item1 holds 13 channel levels in fixed index order
    /// from chat to right rear height, Item2[0] is the input level and Item3 is the limiter
    /// reduction. Each float is cast to int, which truncates toward zero, and then offset: -12.7
    /// becomes -12, plus 60 gives 48; -60 gives 0. The limiter uses +30, so -6.4 becomes 24.
    /// </summary>
    private void OnReceivedMetersMessage(object? recipient, AudioEngineMetersMessage message)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            ChatMeter = (int)message.Value.Item1[0] + 60;
            LeftMeter = (int)message.Value.Item1[1] + 60;
            CenterMeter = (int)message.Value.Item1[2] + 60;
            RightMeter = (int)message.Value.Item1[3] + 60;
            LssMeter = (int)message.Value.Item1[4] + 60;
            RssMeter = (int)message.Value.Item1[5] + 60;
            LsrMeter = (int)message.Value.Item1[6] + 60;
            RsrMeter = (int)message.Value.Item1[7] + 60;
            LfeMeter = (int)message.Value.Item1[8] + 60;
            TslMeter = (int)message.Value.Item1[9] + 60;
            TsrMeter = (int)message.Value.Item1[10] + 60;
            LrhMeter = (int)message.Value.Item1[11] + 60;
            RrhMeter = (int)message.Value.Item1[12] + 60;
            InputMeter = (int)message.Value.Item2[0] + 60;
            
            LimiterReductionMeter = (int)message.Value.Item3 + 30;
        });
    }

    private void OnReceivedMicMonitoringStateMessage(object? recipient, AudioEngineMicMonitoringStateMessage message)
    {
        UpdateMicMonitoringEnabledSilently(message.Value);
    }

    /// <summary>
    /// Copies exactly 8 bypass flags by index, so Value must hold at least 8 entries, or the loop
    /// throws after the earlier modules have been updated.
    /// </summary>
    private void OnReceivedMicModuleBypassStatesMessage(object? recipient, AudioEngineMicModuleBypassStatesMessage message)
    {
        for (int x = 0; x < 8; x++)
        {
            UpdateMicModuleBypassStateSilently(x, message.Value[x]);
        }
    }

    /// <summary>
    /// Both noise suppression states arrive in one tuple and are applied together in a single call,
    /// not through separate per-state setters.
    /// </summary>
    private void OnReceivedMicNoiseSuppressionStatesMessage(object? recipient, AudioEngineMicNoiseSuppressionStatesMessage message)
    {
        UpdateMicNoiseSuppressionStates(message.Value.Item1, message.Value.Item2);
    }

    private void OnReceivedMicNoiseSuppression1LevelMessage(object? recipient, AudioEngineMicNoiseSuppression1LevelMessage message)
    {
        UpdateMicNoiseSuppression1LevelSilently(message.Value);
    }

    private void OnReceivedMicNoiseSuppression1LevelNameMessage(object? recipient, AudioEngineMicNoiseSuppression1LevelNameMessage message)
    {
        UpdateMicNoiseSuppression1LevelNameSilently(message.Value);
    }

    private void OnReceivedMicNoiseSuppression2LevelNameMessage(object? recipient, AudioEngineMicNoiseSuppression2LevelNameMessage message)
    {
        UpdateMicNoiseSuppression2LevelNameSilently(message.Value);
    }

    private void OnReceivedMicMultiBandCompressorMessage(object? recipient, AudioEngineMicMultiBandCompressorMessage message)
    {
        // The two tuple parts are passed through unchanged in Item1, Item2 order, which
        // UpdateMicMultiBandCompressorSilently receives as its first and second arguments.
        UpdateMicMultiBandCompressorSilently(message.Value.Item1, message.Value.Item2);
    }

    private void OnReceivedMicInputGainMessage(object? recipient, AudioEngineMicInputGainMessage message)
    {
        UpdateMicInputGainSilently(message.Value);
    }

    private void OnReceivedMicOutputGainMessage(object? recipient, AudioEngineMicOutputGainMessage message)
    {
        UpdateMicOutputGainSilently(message.Value);
    }

    private void OnReceivedHeadphoneModelMessage(object? recipient, AudioEngineHeadphoneModelMessage message)
    {
        UpdateSelectedHeadphoneModelSilently(message.Value);
    }

    private void OnReceivedChatSpatialPositionMessage(object? recipient, AudioEngineChatSpatialPositionMessage message)
    {
        UpdateSelectedCharSpatialPositionSilently(message.Value);
    }

    /// <summary>
    /// Rotates the engine azimuth by 270 degrees and wraps it into the range 0 to under 360. C# %
    /// keeps the sign of the dividend, so a negative sum stays negative and needs the +360 step.
    /// Examples: 90 gives 360 % 360 = 0; 0 gives 270; -300 gives -30 and then 330.
    /// </summary>
    private void OnReceivedHeadTrackingAzimuthMessage(object? recipient, AudioEngineHeadTrackingAzimuthMessage message)
    {
        var x = (message.Value + 270f) % 360f;
        if (x < 0f)
        {
            x += 360f;
        }
        UpdateHeadTrackingAzimuthSilently(x);
    }

    private void OnReceivedPerChannelFadersMessage(object? recipient, AudioEnginePerChannelFadersMessage message)
    {
        // 13 faders, the same count as the channel meters above; Value must hold at least 13
        // entries.
        for (int x = 0; x < 13; x++)
        {
            UpdatePerChannelFaderSilently(x, message.Value[x]);
        }
    }

    private void OnReceivedLimiterStateMessage(object? recipient, AudioEngineLimiterStateMessage message)
    {
        UpdateLimiterStateSilently(message.Value);
    }

    private void OnReceivedLimiterParametersMessage(object? recipient, AudioEngineLimiterParametersMessage message)
    {
        // The limiter parameters arrive as a two-part tuple and are applied in one call, so
        // neither part is updated without the other.
        UpdateLimiterParametersSilently(message.Value.Item1, message.Value.Item2);
    }

    private void OnReceivedSpatialWidthControlMessage(object? recipient, AudioEngineSpatialWidthControlMessage message)
    {
        // Width control takes both tuple parts at once, in Item1, Item2 order.
        UpdateSpatialWidthControlSilently(message.Value.Item1, message.Value.Item2);
    }

    private void OnReceivedPreGainVolumeMessage(object? recipient, AudioEnginePreGainVolumeMessage message)
    {
        UpdatePreGainVolumeSilently(message.Value);
    }

    private void OnReceivedBassBoostGainMessage(object? recipient, AudioEngineBassBoostGainMessage message)
    {
        UpdateBassBoostGainSilently(message.Value);
    }

    private void OnReceivedOutputParametricEQStateMessage(object? recipient, AudioEngineOutputParametricEQStateMessage message)
    {
        UpdateIsOutputParametricEQEnabledSilently(message.Value);
    }

    /// <summary>
    /// The tuple packs four parallel arrays: frequencies, band widths, gains and integer filter
    /// types. For each of the 10 bands the four setters run in that order, so band x is fully
    /// updated before band x+1 starts. Every array needs at least 10 entries.
    /// </summary>
    private void OnReceivedOutputParametricEQSettingsMessage(object? recipient, AudioEngineOutputParametricEQSettingsMessage message)
    {
        float[] freqs = message.Value.Item1;
        float[] widths = message.Value.Item2;
        float[] gains = message.Value.Item3;
        int[] types = message.Value.Item4;

        for (int x = 0; x < 10; x++)
        {
            UpdateOutputParametricEQFreqsSilently(x, freqs[x]);
            UpdateOutputParametricEQBandWidthsSilently(x, widths[x]);
            UpdateOutputParametricEQGainsSilently(x, gains[x]);
            UpdateOutputParametricEQTypesSilently(x, types[x]);
        }
    }

    /// <summary>
    /// Same four-array, 10-band unpacking as the output parametric EQ, applied to the input side.
    /// </summary>
    private void OnReceivedInputParametricEQSettingsMessage(object? recipient, AudioEngineInputParametricEQSettingsMessage message)
    {
        float[] freqs = message.Value.Item1;
        float[] widths = message.Value.Item2;
        float[] gains = message.Value.Item3;
        int[] types = message.Value.Item4;

        for (int x = 0; x < 10; x++)
        {
            UpdateInputParametricEQFreqsSilently(x, freqs[x]);
            UpdateInputParametricEQBandWidthsSilently(x, widths[x]);
            UpdateInputParametricEQGainsSilently(x, gains[x]);
            UpdateInputParametricEQTypesSilently(x, types[x]);
        }
    }

    private void OnReceivedUpmixStateMessage(object? recipient, AudioEngineUpmixStateMessage message)
    {
        UpdateUpmixStateSilently(message.Value);
    }

    private void OnReceivedHeightStateMessage(object? recipient, AudioEngineUpmixHeightStateMessage message)
    {
        UpdateUpmixHeightStateSilently(message.Value);
    }

    /// <summary>
    /// The 12-channel output state, the two surround swap flags and the upmix flags each map one
    /// boolean message to one setter.
    /// </summary>
    private void OnReceivedOutput12ChStateMessage(object? recipient, AudioEngineOutput12ChStateMessage message)
    {
        UpdateIs12ChEnabledSilently(message.Value);
    }

    private void OnReceivedSurroundChSwap12StateMessage(object? recipient, AudioEngineSurroundChSwap12StateMessage message)
    {
        UpdateIsChSwap12EnabledSilently(message.Value);
    }

    private void OnReceivedSurroundChSwap8StateMessage(object? recipient, AudioEngineSurroundChSwap8StateMessage message)
    {
        UpdateIsChSwap8EnabledSilently(message.Value);
    }

    private void OnReceivedSoftwareOutputMuteStateMessage(object? recipient, AudioEngineSoftwareOutputMuteStateMessage message)
    {
        UpdateIsSoftwareOutputMuteEnabledilently(message.Value);
    }

    private void OnReceivedChatMicEchoCancellationStateMessage(object? recipient, AudioEngineChatMicEchoCancellationStateMessage message)
    {
        UpdateIsMicEchoCancellationEnabledSilently(message.Value);
    }

    private void OnReceivedOutputExperienceMessage(object? recipient, AudioEngineOutputExperienceMessage message)
    {
        UpdateOutputExperienceSilently(message.Value);
    }

    private void OnReceivedOutputDistanceMessage(object? recipient, AudioEngineOutputDistanceMessage message)
    {
        UpdateOutputDistanceSilently(message.Value);
    }

    /// <summary>
    /// Unlike the fixed 13-step fader loop, the index here follows the enumeration order of Value.
    /// The number of updates is whatever the collection holds, so no entry count is enforced here.
    /// </summary>
    private void OnReceivedPerChannelSoloStatesMessage(object? recipient, AudioEnginePerChannelSoloStatesMessage message)
    {
        int x = 0;
        foreach (var state in message.Value)
        {
            UpdatePerChannelSoloStateSilently(x, state);
            x++;
        }
    }

    /// <summary>
    /// Mute flags are walked the same way as the solo flags, with the index taken from enumeration
    /// order.
    /// </summary>
    private void OnReceivedPerChannelMuteStatesMessage(object? recipient, AudioEnginePerChannelMuteStatesMessage message)
    {
        int x = 0;
        foreach (var state in message.Value)
        {
            UpdatePerChannelMuteStateSilently(x, state);
            x++;
        }
    }

    private void OnReceivedInputRecordingStatesMessage(object? recipient, AudioEngineInputRecordingStatesMessage message)
    {
    }

    private void OnReceivedInputDeEsserParametersMessage(object? recipient, AudioEngineInputDeEsserParametersMessage message)
    {
        // De-esser parameters are forwarded as a pair in Item1, Item2 order.
        UpdateInputDeEsserParametersSilently(message.Value.Item1, message.Value.Item2);
    }

    private void OnReceivedInputLimiterParametersMessage(object? recipient, AudioEngineInputLimiterParametersMessage message)
    {
        UpdateInputLimiterParametersSilently(message.Value.Item1, message.Value.Item2);
    }

    /// <summary>
    /// async void, so the caller does not wait. The endpoint list is refreshed synchronously first,
    /// and only then is the output device name requested from the manager. Any value the awaited
    /// call returns is discarded here.
    /// </summary>
    private async void OnAudioDeviceChanged()
    {
        RefreshAudioEndpoints();
        await _audioEngineManager.GetOutputDeviceNameAsync();
    }

    /// <summary>
    /// Only volume changes flagged as triggered by the system and carrying an endpoint get past the
    /// guard. The update is applied only when the endpoint's FriendlyName equals the currently
    /// selected device name by ordinal string comparison. A change on a device that is not selected
    /// is dropped.
    /// </summary>
    private void OnAudioDeviceVolumeChanged(AudioEndpoint? endpoint, bool muted, int volume, bool triggerBySystem)
    {
        if (endpoint is null || !triggerBySystem)
        {
            return;
        }
        
        // The endpoint, volume and type are read inside the UI-thread delegate, and the selected
        // name is compared at the moment it runs.
        CommonUtils.RunOnUIThread(() =>
        {
            // Endpoint types other than Output and Input match no case and leave both volumes
            // unchanged.
            switch (endpoint.Type)
            {
                case AudioEndpointType.Output:
                    if (string.Equals(SelectedOutputDeviceName, endpoint.FriendlyName))
                    {
                        UpdateOutputVolumeSilently(volume);
                    }
                    break;
                case AudioEndpointType.Input:
                    if (string.Equals(SelectedInputDeviceName, endpoint.FriendlyName))
                    {
                        UpdateInputVolumeSilently(volume);
                    }
                    break;
            }
        });
    }
}
