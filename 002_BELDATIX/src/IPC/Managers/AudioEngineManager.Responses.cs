/*
 * Turns one decoded audio engine reply into either a log entry or an in-process message.
 * DispatchResponse looks at the payload type first: an empty payload is dropped, and Okay and
 * Error acknowledgements are only logged. Any other payload is routed by the reply's Action to
 * read the matching typed table. Its values then go out through the default WeakReferenceMessenger
 * as an action-specific message, or to DispatchNotification for notifications. The method keeps no
 * state; subscribers of each message type see the result.
 */
using AudioEngine;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;

using BELDATIX.Messages;
using BELDATIX.Messages.AudioEngine;
using BELDATIX.Messages.Services;
using BELDATIX.Services;

using Serilog;

using Action = AudioEngine.Action;
using Notification = AudioEngine.Notification;

namespace BELDATIX.IPC.Managers;

internal partial class AudioEngineManager : ObservableObject, IServiceManager, IRecipient<ServiceStatusChangedMessage>
{
    /// <summary>
    /// Handles a single reply and returns nothing. The only visible effects are Serilog entries and
    /// messages sent on WeakReferenceMessenger.Default. A reply whose typed payload turns out to be
    /// absent is dropped silently, because each such branch returns before anything is sent or
    /// logged.
    /// </summary>
    private void DispatchResponse(Response response)
    {
        // The outer switch goes by payload kind, not by Action. An Okay or Error acknowledgement
        // is handled the same way whatever command it answers, and only data-bearing payloads
        // reach the per-action switch below.
        switch (response.PayloadType)
        {
            // A reply with no payload carries nothing to forward, so it is ignored without a log
            // line.
            case ResponsePayload.NONE:
                break;

            case ResponsePayload.Okay:
            {
                // The Okay table only adds a text message, which is logged together with the
                // Action so an acknowledgement can be matched to the command that caused it.
                var okay = response.PayloadAsOkay();
                Log.Information("Received Okay message, action={Action}, message={Message}", response.Action, okay.Message);
                break;
            }

            case ResponsePayload.Error:
            {
                // Error replies are written to the log with their Action and text only. No message
                // is sent, so subscribers that wait for a value for that Action receive nothing
                // for this reply.
                var error = response.PayloadAsError();
                Log.Information("Received Error message, action={Action}, message={Message}", response.Action, error.Message);
                break;
            }

            default:
            {
                // Action here is AudioEngine.Action through the file's alias, not System.Action.
                // The payload table type to read is chosen from the Action, so each case assumes
                // the engine packed the table that belongs to that action.
                switch (response.Action)
                {
                    case Action.GetVersionInfo:
                    {
                        // Payload<T>() yields a nullable table. When HasValue is false, the return
                        // leaves DispatchResponse entirely rather than just this case. Nothing is
                        // sent and nothing is logged, and each case below follows the same
                        // pattern.
                        var v = response.Payload<VersionInfo>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        // Send delivers the message synchronously to every recipient registered
                        // for that message type, on the thread that called DispatchResponse. If no
                        // recipient is registered, the value is simply discarded.
                        WeakReferenceMessenger.Default.Send(new AudioEngineVersionInfoMessage(data.Version));
                        break;
                    }

                    case Action.GetOutputDeviceName:
                    {
                        // The output and input device name replies share the DeviceName table.
                        // Only the Action decides whether an output or an input name message is
                        // sent.
                        var v = response.Payload<DeviceName>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineOutputDeviceNameMessage(data.Name));
                        break;
                    }

                    case Action.GetInputDeviceName:
                    {
                        var v = response.Payload<DeviceName>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineInputDeviceNameMessage(data.Name));
                        break;
                    }

                    case Action.GetSpatialState:
                    {
                        // EnableState is a single-boolean table reused by many actions below
                        // (spatial, EQ, limiter, upmix, mute, streaming and others). The Enabled
                        // flag means nothing on its own, and the message type chosen here is what
                        // tells subscribers which feature it refers to.
                        var v = response.Payload<EnableState>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineSpatialStateMessage(data.Enabled));
                        break;
                    }

                    case Action.GetChatSpatialState:
                    {
                        // The same EnableState table as the case above, but routed to the chat
                        // spatial message.
                        var v = response.Payload<EnableState>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineChatSpatialStateMessage(data.Enabled));
                        break;
                    }

                    case Action.GetSonamiPreset:
                    {
                        var v = response.Payload<SonamiPreset>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineSonamiPresetMessage(data.Preset));
                        break;
                    }

                    case Action.GetOutputEQState:
                    {
                        // This is the on/off state of the output EQ. The gains arrive in a
                        // separate reply with their own Action.
                        var v = response.Payload<EnableState>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineOutputEQStateMessage(data.Enabled));
                        break;
                    }

                    case Action.GetOutputEQGains:
                    {
                        var v = response.Payload<EQGains>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        // The band count and the gains array travel together as one tuple.
                        // Receivers read the count and the array from the same reply instead of
                        // pairing values from two messages.
                        WeakReferenceMessenger.Default.Send(new AudioEngineOutputEQGainsMessage((data.BandCount, data.GetGainsArray())));
                        break;
                    }

                    case Action.GetInputEQGains:
                    {
                        var v = response.Payload<EQGains>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        // The input EQ gains use the same EQGains table and tuple shape as the
                        // output case. Only the message type differs.
                        WeakReferenceMessenger.Default.Send(new AudioEngineInputEQGainsMessage((data.BandCount, data.GetGainsArray())));
                        break;
                    }

                    case Action.MetersUpdated:
                    {
                        // The Meters table bundles every level reading of one update, so a single
                        // reply feeds all meter displays at once.
                        var v = response.Payload<Meters>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        // The tuple order is fixed: per-channel meters, input meters, limiter
                        // reduction, input de-esser attenuation, mic output limiter reduction,
                        // then the mic multi-band compressor reduction array. Subscribers read the
                        // values by position, so the order must match on both sides.
                        WeakReferenceMessenger.Default.Send(new AudioEngineMetersMessage((data.GetPerChannelMetersArray(), data.GetInputMetersArray(), data.LimiterReductionMeter, data.InputDeesserAttenuationMeter, data.MicOutputLimiterReductionMeter, data.GetMicMultiBandCompressorReductionMeterArray())));
                        break;
                    }

                    case Action.GetMicMonitoringState:
                    {
                        var v = response.Payload<EnableState>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineMicMonitoringStateMessage(data.Enabled));
                        break;
                    }

                    case Action.GetMicModuleBypassStates:
                    {
                        var v = response.Payload<MicModuleBypassStates>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        // The bypass flags of the mic modules are forwarded as one array, copied
                        // out of the table by GetStatesArray.
                        WeakReferenceMessenger.Default.Send(new AudioEngineMicModuleBypassStatesMessage(data.GetStatesArray()));
                        break;
                    }

                    case Action.GetMicNoiseSuppressionStates:
                    {
                        var v = response.Payload<MicNoiseSuppressionStates>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        // Both noise suppression switches arrive in one table and are sent as a
                        // two-value tuple, first suppression 1 and then suppression 2.
                        WeakReferenceMessenger.Default.Send(new AudioEngineMicNoiseSuppressionStatesMessage((data.Suppression1Enabled, data.Suppression2Enabled)));
                        break;
                    }

                    case Action.GetMicNoiseSuppression1Level:
                    {
                        // This switch has a numeric level case only for suppression 1. A reply for
                        // any other level action falls through to the default branch and is only
                        // logged.
                        var v = response.Payload<MicNoiseSuppressionLevel>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineMicNoiseSuppression1LevelMessage(data.Level));
                        break;
                    }

                    case Action.GetMicNoiseSuppression1LevelName:
                    {
                        // The level name cases for suppression 1 and 2 read the same
                        // MicNoiseSuppressionLevelName table. The Action picks which of the two
                        // name messages is sent.
                        var v = response.Payload<MicNoiseSuppressionLevelName>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineMicNoiseSuppression1LevelNameMessage(data.Name));
                        break;
                    }

                    case Action.GetMicNoiseSuppression2LevelName:
                    {
                        var v = response.Payload<MicNoiseSuppressionLevelName>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineMicNoiseSuppression2LevelNameMessage(data.Name));
                        break;
                    }

                    case Action.GetMicMultiBandCompressor:
                    {
                        var v = response.Payload<MicMultiBandCompressor>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        // Threshold and makeup are passed as two separate message arguments, not
                        // as a tuple.
                        WeakReferenceMessenger.Default.Send(new AudioEngineMicMultiBandCompressorMessage(data.Threshold, data.Makeup));
                        break;
                    }

                    case Action.GetMicInputGain:
                    {
                        // The MicGain table serves both the mic input gain and the mic output
                        // gain. The Action selects the input message here and the output message
                        // in the next case.
                        var v = response.Payload<MicGain>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineMicInputGainMessage(data.Gain));
                        break;
                    }

                    case Action.GetMicOutputGain:
                    {
                        var v = response.Payload<MicGain>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineMicOutputGainMessage(data.Gain));
                        break;
                    }

                    case Action.GetHeadphoneModel:
                    {
                        var v = response.Payload<HeadphoneModel>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineHeadphoneModelMessage(data.Model));
                        break;
                    }

                    case Action.GetChatSpatialPosition:
                    {
                        // The chat spatial position is forwarded as the single value stored in the
                        // table.
                        var v = response.Payload<ChatSpatialPosition>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineChatSpatialPositionMessage(data.Position));
                        break;
                    }

                    case Action.GetHeadtrackingAzimuth:
                    {
                        var v = response.Payload<HeadtrackingAzimuth>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        // The azimuth table's Angle is carried as the head tracking message's only
                        // value.
                        WeakReferenceMessenger.Default.Send(new AudioEngineHeadTrackingAzimuthMessage(data.Angle));
                        break;
                    }

                    case Action.GetPerChannelFaders:
                    {
                        var v = response.Payload<PerChannelFaders>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        // The fader values are copied out of the table into an array by
                        // GetFadersArray before sending.
                        WeakReferenceMessenger.Default.Send(new AudioEnginePerChannelFadersMessage(data.GetFadersArray()));
                        break;
                    }

                    case Action.GetLimiterState:
                    {
                        var v = response.Payload<EnableState>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineLimiterStateMessage(data.Enabled));
                        break;
                    }

                    case Action.GetLimiterParameters:
                    {
                        // LimiterParameters is also read for the input limiter further down. Both
                        // send threshold and makeup, and only the message type differs.
                        var v = response.Payload<LimiterParameters>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineLimiterParametersMessage(data.Threshold, data.Makeup));
                        break;
                    }

                    case Action.GetSpatialWidthControl:
                    {
                        var v = response.Payload<SpatialWidthControl>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        // The front width and rear width are sent as two arguments, in that order.
                        WeakReferenceMessenger.Default.Send(new AudioEngineSpatialWidthControlMessage(data.FrontWidth, data.RearWidth));
                        break;
                    }

                    case Action.GetPreGainVolume:
                    {
                        var v = response.Payload<PreGainVolume>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEnginePreGainVolumeMessage(data.Volume));
                        break;
                    }

                    case Action.GetBassBoostGain:
                    {
                        var v = response.Payload<BassBoostGain>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineBassBoostGainMessage(data.Gain));
                        break;
                    }

                    case Action.GetOutputParametricEQState:
                    {
                        var v = response.Payload<EnableState>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineOutputParametricEQStateMessage(data.Enabled));
                        break;
                    }

                    case Action.GetOutputParametricEQSettings:
                    {
                        // The parametric EQ settings arrive as four arrays.
                        var v = response.Payload<ParametricEQSettings>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        // The arrays are sent in a fixed order: frequencies, bandwidths, gains,
                        // types. Receivers rely on that position order.
                        WeakReferenceMessenger.Default.Send(new AudioEngineOutputParametricEQSettingsMessage((data.GetFreqsArray(), data.GetBandWidthsArray(), data.GetGainsArray(), data.GetTypesArray())));
                        break;
                    }

                    case Action.GetInputParametricEQSettings:
                    {
                        var v = response.Payload<ParametricEQSettings>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        // The input parametric EQ uses the same ParametricEQSettings table and the
                        // same four-array order as the output case.
                        WeakReferenceMessenger.Default.Send(new AudioEngineInputParametricEQSettingsMessage((data.GetFreqsArray(), data.GetBandWidthsArray(), data.GetGainsArray(), data.GetTypesArray())));
                        break;
                    }

                    case Action.GetUpmixState:
                    {
                        var v = response.Payload<EnableState>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineUpmixStateMessage(data.Enabled));
                        break;
                    }

                    case Action.GetUpmixHeightState:
                    {
                        var v = response.Payload<EnableState>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineUpmixHeightStateMessage(data.Enabled));
                        break;
                    }

                    case Action.Get12ChState:
                    {
                        // This case still reads the shared EnableState table. The Action selects
                        // the 12-channel output message.
                        var v = response.Payload<EnableState>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineOutput12ChStateMessage(data.Enabled));
                        break;
                    }

                    case Action.GetSurroundChSwap12State:
                    {
                        var v = response.Payload<EnableState>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineSurroundChSwap12StateMessage(data.Enabled));
                        break;
                    }

                    case Action.GetSurroundChSwap8State:
                    {
                        var v = response.Payload<EnableState>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineSurroundChSwap8StateMessage(data.Enabled));
                        break;
                    }

                    case Action.GetSoftwareOutputMuteState:
                    {
                        var v = response.Payload<EnableState>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineSoftwareOutputMuteStateMessage(data.Enabled));
                        break;
                    }

                    case Action.GetChatMicEchoCancellationState:
                    {
                        var v = response.Payload<EnableState>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineChatMicEchoCancellationStateMessage(data.Enabled));
                        break;
                    }

                    case Action.GetOutputExperience:
                    {
                        var v = response.Payload<OutputExperience>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineOutputExperienceMessage(data.Experience));
                        break;
                    }

                    case Action.GetOutputDistance:
                    {
                        var v = response.Payload<OutputDistance>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineOutputDistanceMessage(data.Distance));
                        break;
                    }

                    case Action.GetPerChannelSoloStates:
                    {
                        // The solo flags are copied into an array by GetStatesArray.
                        var v = response.Payload<PerChannelSoloStates>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEnginePerChannelSoloStatesMessage(data.GetStatesArray()));
                        break;
                    }

                    case Action.GetPerChannelMuteStates:
                    {
                        // The mute case reads the same PerChannelSoloStates table type as the solo
                        // case above. Only the message it sends differs.
                        var v = response.Payload<PerChannelSoloStates>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEnginePerChannelMuteStatesMessage(data.GetStatesArray()));
                        break;
                    }

                    case Action.GetProcessingChannelCounts:
                    {
                        var v = response.Payload<ProcessingChannelCounts>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        // The input and output channel counts are sent together as one tuple,
                        // input count first.
                        WeakReferenceMessenger.Default.Send(new AudioEngineProcessingChannelCountsMessage((data.InputChannelCount, data.OutputChannelCount)));
                        break;
                    }

                    case Action.GetInputRecordingStates:
                    {
                        var v = response.Payload<InputRecordingStates>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        // Recording and playback flags come from one table, so they are forwarded
                        // as a pair in a single message.
                        WeakReferenceMessenger.Default.Send(new AudioEngineInputRecordingStatesMessage((data.IsRecording, data.IsPlaying)));
                        break;
                    }

                    case Action.GetInputDeEsserParameters:
                    {
                        var v = response.Payload<DeEsserParameters>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        // The de-esser message gets the threshold first and the frequency second.
                        WeakReferenceMessenger.Default.Send(new AudioEngineInputDeEsserParametersMessage(data.Threshold, data.Freq));
                        break;
                    }

                    case Action.GetInputLimiterParameters:
                    {
                        var v = response.Payload<LimiterParameters>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        // The input limiter reads the same LimiterParameters table as the output
                        // limiter case, but sends the input limiter message.
                        WeakReferenceMessenger.Default.Send(new AudioEngineInputLimiterParametersMessage(data.Threshold, data.Makeup));
                        break;
                    }

                    case Action.GetMicAutoSleepEnabled:
                    {
                        var v = response.Payload<EnableState>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineMicAutoSleepEnabledMessage(data.Enabled));
                        break;
                    }

                    case Action.GetSmoothMicSessionStateChangeEnabled:
                    {
                        var v = response.Payload<SmoothMicSessionStateChange>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        // The enabled flag and both timing values, whose names end in Ms, are
                        // passed in one message so subscribers get a consistent set.
                        WeakReferenceMessenger.Default.Send(new AudioEngineSmoothMicSessionStateChangeEnabledMessage(data.Enabled, data.FadeInStartTimeMs, data.ToggleMicSessionTimeMs));
                        break;
                    }

                    case Action.GetStreamingEnabled:
                    {
                        var v = response.Payload<EnableState>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        WeakReferenceMessenger.Default.Send(new AudioEngineStreamingEnabledMessage(data.Enabled));
                        break;
                    }

                    case Action.Notification:
                    {
                        // Notification here is AudioEngine.Notification through the file's alias.
                        // Notifications are not turned into a message here; the table is handed to
                        // DispatchNotification, which decides what to do with it.
                        var v = response.Payload<Notification>();
                        if (!v.HasValue) return;
                        var data = v.Value;
                        DispatchNotification(data);
                        break;
                    }

                    default:
                    {
                        // Any Action without a case here is logged and otherwise ignored, so a new
                        // engine action has no effect until a case is added for it.
                        Log.Information("Unhandled action: {Action}", response.Action);
                        break;
                    }
                }

                // C# needs this break to close the outer default section, because switch sections
                // may not fall through.
                break;
            }
        }
    }
}
