/*
 * Builds FlatBuffers request payloads for the audio engine's spatial, gain, equalizer, upmix,
 * channel, microphone and endpoint settings, and passes each one to SendRequest. Getter methods
 * return nothing to their caller. Incoming engine messages are decoded separately in
 * OnIPCSubscriberMessageReceived and handed to DispatchResponse. Equalizer presets are applied as
 * a short sequence of requests: first a reset of the other equalizer kind, then the new band
 * values. WithClientLock runs asynchronous client work one holder at a time under _clientLock, and
 * skips the work when the service is neither started nor connected.
 */
#nullable enable

using AudioEngine;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Google.FlatBuffers;
using BELDATIX.Controls.Composed.Audio;
using BELDATIX.IPC.Commons;
using BELDATIX.Messages.Services;
using BELDATIX.Models.Audio;
using BELDATIX.Services;
using NetMQ;
using Serilog;
using System.Collections.ObjectModel;
using System.IO.Pipes;
using Velopack;
using Message = AudioEngine.Message;

namespace BELDATIX.IPC.Managers
{
    internal partial class AudioEngineManager : ObservableObject, IServiceManager, IService, IDisposable, IRecipient<ServiceStatusChangedMessage>
    {
        /// <summary>
        /// Front and rear widths travel together in one payload, so changing one side still resends
        /// the other. Values are forwarded unchanged, with no clamping here.
        /// </summary>
        private void InternalSetSpatialWidthControl(float frontWidth, float rearWidth)
        {
            // Every request gets a fresh builder with a 1024-byte starting buffer. A
            // FlatBufferBuilder grows its buffer when a payload is larger, so long band arrays
            // still fit. Because no builder is shared, no state carries over from one call to the
            // next.
            var payload = AudioEngineFlatBufferBuilder.CreateSetSpatialWidthControlPayload(
                new FlatBufferBuilder(1024), frontWidth, rearWidth);
            // SendRequest is the single exit point for every method in this file. Nothing is
            // returned here, so the result of the request is not visible to the caller.
            SendRequest(payload);
        }
        private void InternalGetPreGainVolume()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateGetPreGainVolumePayload(new FlatBufferBuilder(1024));
            SendRequest(payload);
        }
        private void InternalSetPreGainVolume(float vol)
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetPreGainVolumePayload(new FlatBufferBuilder(1024), vol);
            SendRequest(payload);
        }
        private void InternalGetBassBoostGain()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateGetBassBoostGainPayload(new FlatBufferBuilder(1024));
            SendRequest(payload);
        }
        private void InternalSetBassBoostGain(float gain)
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetBassBoostGainPayload(new FlatBufferBuilder(1024), gain);
            SendRequest(payload);
        }
        private void InternalGetOutputParametricEQState()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateGetOutputParametricEQStatePayload(new FlatBufferBuilder(1024));
            SendRequest(payload);
        }
        private void InternalSetOutputParametricEQState(bool enabled)
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetOutputParametricEQStatePayload(new FlatBufferBuilder(1024), enabled);
            SendRequest(payload);
        }
        private void InternalGetOutputParametricEQSettings()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateGetOutputParametricEQSettingsPayload(new FlatBufferBuilder(1024));
            SendRequest(payload);
        }
        /// <summary>
        /// The four arrays are parallel: index i of each array describes the same band. Their
        /// lengths are not compared here, so callers must keep them equal.
        /// </summary>
        private void InternalSetOutputParametricEQSettings(float[] freqs, float[] bandWidths, float[] gains, int[] types)
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetOutputParametricEQSettingsPayload(new FlatBufferBuilder(1024), freqs, bandWidths, gains, types);
            SendRequest(payload);
        }
        private void InternalGetInputParametricEQSettings()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateGetInputParametricEQSettingsPayload(new FlatBufferBuilder(1024));
            SendRequest(payload);
        }
        private void InternalSetInputParametricEQSettings(float[] freqs, float[] bandWidths, float[] gains, int[] types)
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetInputParametricEQSettingsPayload(new FlatBufferBuilder(1024), freqs, bandWidths, gains, types);
            SendRequest(payload);
        }
        private void InternalGetUpmixState()
        {
           var payload = AudioEngineFlatBufferBuilder.CreateGetUpmixStatePayload(
                new FlatBufferBuilder(1024));
            SendRequest(payload);
        }
        /// <summary>
        /// Like the other setters, this sends the flag as given. It does not first read the current
        /// state to skip redundant requests.
        /// </summary>
        private void InternalSetUpmixState(bool isEnabled)
{
            var payload = AudioEngineFlatBufferBuilder.CreateSetUpmixStatePayload(
                new FlatBufferBuilder(1024), isEnabled);
            SendRequest(payload);
        }
        private void InternalGetUpmixHeightState()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateGetUpmixHeightStatePayload(
                new FlatBufferBuilder(1024));
            SendRequest(payload);
        }
        private void InternalSetUpmixHeightState(bool isEnabled)
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetUpmixHeightStatePayload(
                new FlatBufferBuilder(1024), isEnabled);
            SendRequest(payload);
        }
        /// <summary>
        /// The payload factory used here is the 12Ch one without an Output prefix, so search for
        /// that name when tracing this request.
        /// </summary>
        private void InternalGetOutput12ChState()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateGet12ChStatePayload(
                new FlatBufferBuilder(1024));
            SendRequest(payload);
        }
        private void InternalSetOutput12ChState(bool isEnabled)
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSet12ChStatePayload(
                new FlatBufferBuilder(1024), isEnabled);
            SendRequest(payload);
        }
        private void InternalGetSurroundChSwap12State()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateGetSurroundChSwap12StatePayload(
                new FlatBufferBuilder(1024));
            SendRequest(payload);
        }
        private void InternalSetSurroundChSwap12State(bool isEnabled)
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetSurroundChSwap12StatePayload(
                new FlatBufferBuilder(1024), isEnabled);
            SendRequest(payload);
        }
        private void InternalGetSurroundChSwap8State()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateGetSurroundChSwap8StatePayload(
                new FlatBufferBuilder(1024));
            SendRequest(payload);
        }
        private void InternalSetSurroundChSwap8State(bool isEnabled)
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetSurroundChSwap8StatePayload(
                new FlatBufferBuilder(1024), isEnabled);
            SendRequest(payload);
        }
        private void InternalGetSoftwareOutputMuteState()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateGetSoftwareOutputMuteStatePayload(
                new FlatBufferBuilder(1024));
            SendRequest(payload);
        }
        private void InternalSetSoftwareOutputMuteState(bool isEnabled)
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetSoftwareOutputMuteStatePayload(
                new FlatBufferBuilder(1024), isEnabled);
            SendRequest(payload);
        }
        private void InternalGetChatMicEchoCancellationState()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateGetChatMicEchoCancellationStatePayload(
                new FlatBufferBuilder(1024));
            SendRequest(payload);
        }
        private void InternalSetChatMicEchoCancellationState(bool isEnabled)
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetChatMicEchoCancellationStatePayload(
                new FlatBufferBuilder(1024), isEnabled);
            SendRequest(payload);
        }
        private void InternalGetOutputExperience()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateGetOutputExperiencePayload(new FlatBufferBuilder(1024));
            SendRequest(payload);
        }
        private void InternalSetOutputExperience(int exp)
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetOutputExperiencePayload(new FlatBufferBuilder(1024), exp);
            SendRequest(payload);
        }
        private void InternalGetOutputDistance()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateGetOutputDistancePayload(new FlatBufferBuilder(1024));
            SendRequest(payload);
        }
        private void InternalSetOutputDistance(float distance)
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetOutputDistancePayload(new FlatBufferBuilder(1024), distance);
            SendRequest(payload);
        }
        private void InternalGetPerChannelSoloStates()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateGetPerChannelSoloStatesPayload(new FlatBufferBuilder(1024));
            SendRequest(payload);
        }
        /// <summary>
        /// The array is forwarded as is. Its length is not checked against any channel count in
        /// this method.
        /// </summary>
        private void InternalSetPerChannelSoloStates(bool[] solos)
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetPerChannelSoloStatesPayload(new FlatBufferBuilder(1024), solos);
            SendRequest(payload);
        }
        private void InternalGetPerChannelMuteStates()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateGetPerChannelMuteStatesPayload(new FlatBufferBuilder(1024));
            SendRequest(payload);
        }
        private void InternalSetPerChannelMuteStates(bool[] mutes)
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetPerChannelMuteStatesPayload(new FlatBufferBuilder(1024), mutes);
            SendRequest(payload);
        }
        /// <summary>
        /// This value can only be requested; no setter for it is defined in this file.
        /// </summary>
        private void InternalGetProcessingChannelCounts()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateGetProcessingChannelCountsPayload(new FlatBufferBuilder(1024));
            SendRequest(payload);
        }
        private void InternalGetInputRecordingStates()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateGetInputRecordingStatesPayload(new FlatBufferBuilder(1024));
            SendRequest(payload);
        }
        private void InternalGetInputDeEsserParameters()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateGetInputDeEsserParametersPayload(new FlatBufferBuilder(1024));
            SendRequest(payload);
        }
        private void InternalSetInputDeEsserParameters(float threshold, float freq)
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetInputDeEsserParametersPayload(new FlatBufferBuilder(1024), threshold, freq);
            SendRequest(payload);
        }
        private void InternalGetInputLimiterParameters()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateGetInputLimiterParametersPayload(new FlatBufferBuilder(1024));
            SendRequest(payload);
        }
        private void InternalSetInputLimiterParameters(float threshold, float makeup)
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetInputLimiterParametersPayload(new FlatBufferBuilder(1024), threshold, makeup);
            SendRequest(payload);
        }
        /// <summary>
        /// Passing a band count of 10 with new float[10] sends ten gains of zero, which flattens
        /// the simple output equalizer.
        /// </summary>
        private void InternalResetOutputSimpleEqualizer()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetOutputEQGainsPayload(new FlatBufferBuilder(1024), 10, new float[10]);
            SendRequest(payload);
        }
        private void InternalResetOutputParametricEqualizer()
        {
            // The reset layout is ten bands at frequencies 20, 63, 125, 250, 500, 1000, 2000,
            // 4000, 8000 and 20000. Every width is 1 and every gain is 0. The first band uses type
            // 2, the last uses type 1, and the eight bands between use type 0. The same table
            // appears in the input reset, so change both together.
            var payload = AudioEngineFlatBufferBuilder.CreateSetOutputParametricEQSettingsPayload(new FlatBufferBuilder(1024),
                [20, 63, 125, 250, 500, 1000, 2000, 4000, 8000, 20000],
                [1, 1, 1, 1, 1, 1, 1, 1, 1, 1],
                new float[10],
                [2, 0, 0, 0, 0, 0, 0, 0, 0, 1]);
            SendRequest(payload);
        }
        private void InternalResetInputSimpleEqualizer()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetInputEQGainsPayload(new FlatBufferBuilder(1024), 10, new float[10]);
            SendRequest(payload);
        }
        private void InternalResetInputParametricEqualizer()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetInputParametricEQSettingsPayload(new FlatBufferBuilder(1024),
                [20, 63, 125, 250, 500, 1000, 2000, 4000, 8000, 20000],
                [1, 1, 1, 1, 1, 1, 1, 1, 1, 1],
                new float[10],
                [2, 0, 0, 0, 0, 0, 0, 0, 0, 1]);
            SendRequest(payload);
        }
        /// <summary>
        /// A null preset resets both the simple and the parametric output equalizers. Any
        /// EqualizerType other than the two output cases, such as an input type, matches no case
        /// and sends nothing.
        /// </summary>
        private void InternalApplyOutputEqualizerPreset(IEqualizerPreset? preset)
        {
            if (preset == null)
            {
                InternalResetOutputSimpleEqualizer();
                InternalResetOutputParametricEqualizer();
                return;
            }

            switch (preset.EqualizerType)
            {
                case EqualizerType.OutputSimple:
                    {
                        // Only the band set at SelectedBandCollectionIndex is sent. Any other sets
                        // held by the preset are ignored.
                        ObservableCollection<EqualizerBand> bands = preset.BandsCollection[preset.SelectedBandCollectionIndex];
                        // Gain is cast down to float for the payload. For example, three bands
                        // with gains 1.5, 0 and -2 become the array [1.5, 0, -2].
                        float[] gains = [.. bands.Select(x => (float)x.Gain)];

                        // The parametric equalizer is flattened before the simple gains are sent.
                        // This stops a previously applied parametric curve from stacking on top of
                        // the new simple curve. The two requests leave in this order.
                        InternalResetOutputParametricEqualizer();

                        // The count passed here always equals gains.Length, because both come from
                        // the same band collection.
                        InternalSetOutputEqualizerGains(gains, bands.Count);
                    }
                    break;
                case EqualizerType.OutputParametric:
                    {
                        ObservableCollection<EqualizerBand> bands = preset.BandsCollection[preset.SelectedBandCollectionIndex];
                        // All four arrays are projected from the same band sequence, so index i of
                        // each array refers to the same band, as the setter requires.
                        float[] freqs = [.. bands.Select(x => x.Frequency)];
                        // QFactor is what fills the bandWidths parameter of the parametric setter.
                        float[] qs = [.. bands.Select(x => (float)x.QFactor)];
                        float[] gains = [.. bands.Select(x => (float)x.Gain)];
                        int[] types = [.. bands.Select(x => (int)x.BandType)];

                        // This mirrors the simple case: the simple equalizer is zeroed first so
                        // only the parametric curve remains in effect.
                        InternalResetOutputSimpleEqualizer();

                        InternalSetOutputParametricEQSettings(freqs, qs, gains, types);
                    }
                    break;
            }
        }
        /// <summary>
        /// Mirrors the output version, using the input payloads. A null preset resets both input
        /// equalizers, and output preset types send nothing here.
        /// </summary>
        private void InternalApplyInputEqualizerPreset(IEqualizerPreset? preset)
        {
            if (preset == null)
            {
                InternalResetInputSimpleEqualizer();
                InternalResetInputParametricEqualizer();
                return;
            }

            switch (preset.EqualizerType)
            {
                case EqualizerType.InputSimple:
                    {
                        ObservableCollection<EqualizerBand> bands = preset.BandsCollection[preset.SelectedBandCollectionIndex];
                        float[] gains = [.. bands.Select(x => (float)x.Gain)];

                        // Flattening the input parametric equalizer first keeps only the new
                        // simple gains in effect.
                        InternalResetInputParametricEqualizer();

                        InternalSetInputEqualizerGains(gains, bands.Count);
                    }
                    break;
                case EqualizerType.InputParametric:
                    {
                        ObservableCollection<EqualizerBand> bands = preset.BandsCollection[preset.SelectedBandCollectionIndex];
                        float[] freqs = [.. bands.Select(x => x.Frequency)];
                        float[] qs = [.. bands.Select(x => (float)x.QFactor)];
                        float[] gains = [.. bands.Select(x => (float)x.Gain)];
                        int[] types = [.. bands.Select(x => (int)x.BandType)];

                        // The input simple equalizer is zeroed before the parametric bands are
                        // sent, so the two curves do not add up.
                        InternalResetInputSimpleEqualizer();

                        InternalSetInputParametricEQSettings(freqs, qs, gains, types);
                    }
                    break;
            }
        }
        private void InternalGetMicAutoSleepEnabled()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateGetMicAutoSleepEnabledPayload(new FlatBufferBuilder(1024));
            SendRequest(payload);
        }
        private void InternalSetMicAutoSleepEnabled(bool isEnabled)
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetMicAutoSleepEnabledPayload(new FlatBufferBuilder(1024), isEnabled);
            SendRequest(payload);
        }
        /// <summary>
        /// Both timeout values go out in one payload and are passed without validation, so zero or
        /// negative values reach the engine unchanged.
        /// </summary>
        private void InternalSetSurround12ChIdleTimeoutSettings(int case1Seconds, int case2Seconds)
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetSurround12ChIdleTimeoutSettingsPayload(new FlatBufferBuilder(1024), case1Seconds, case2Seconds);
            SendRequest(payload);
        }
        private void InternalGetSmoothMicSessionStateChangeEnabled()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateGetSmoothMicSessionStateChangeEnabledPayload(
                new FlatBufferBuilder(1024));
            SendRequest(payload);
        }

        /// <summary>
        /// The enable flag and both millisecond timings are sent together. This means turning the
        /// feature off still sends whatever timings the caller supplies.
        /// </summary>
        private void InternalSetSmoothMicSessionStateChangeEnabled(bool enabled, int fadeInStartTimeMs, int toggleMicSessionTimeMs)
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetSmoothMicSessionStateChangeEnabledPayload(
                new FlatBufferBuilder(1024), enabled, fadeInStartTimeMs, toggleMicSessionTimeMs);
            SendRequest(payload);
        }
        private void InternalGetStreamingEndpointEnabled()
        {
            var payload = AudioEngineFlatBufferBuilder.CreateGetStreamingEndpointEnabledPayload(new FlatBufferBuilder(1024));
            SendRequest(payload);
        }
        private void InternalSetStreamingEndpointEnabled(bool enabled)
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetStreamingEndpointEnabledPayload(new FlatBufferBuilder(1024), enabled);
            SendRequest(payload);
        }
        /// <summary>
        /// deviceId is forwarded untouched. Null or empty handling depends entirely on the payload
        /// factory and the engine.
        /// </summary>
        private void InternalSetDeviceEndpointEnabledById(bool enabled, string deviceId)
        {
            var payload = AudioEngineFlatBufferBuilder.CreateSetDeviceEndpointEnabledByIdPayload(new FlatBufferBuilder(1024), enabled, deviceId);
            SendRequest(payload);
        }
        /// <summary>
        /// Runs action while holding _clientLock. The lock is released in finally, so an exception
        /// thrown by action still frees it; the exception itself propagates to the awaiting caller.
        /// </summary>
        private async Task WithClientLock(Func<Task> action)
        {
            // ConfigureAwait(false) means the code after this await, including action, does not
            // resume on the caller's synchronization context.
            await _clientLock.WaitAsync().ConfigureAwait(false);
            try
            {
                // The action is skipped only when both conditions fail. For example, if the status
                // is not Started but _isConnected is true, the action still runs. The action does
                // not run in only one case: the service is not started and there is no connection.
                if (ServiceStatus != ServiceStatus.Started && !_isConnected)
                {
                    Log.Information("AudioEngineService is not started.");
                    // Returning here still passes through finally, so the lock is released on the
                    // skip path as well.
                    return;
                }

                await action().ConfigureAwait(false);
            }
            finally
            {
                _clientLock.Release();
            }
        }
        /// <summary>
        /// This is the value-returning form of the method above, with the same locking and skip
        /// rules.
        /// </summary>
        private async Task<T?> WithClientLock<T>(Func<Task<T?>> action)
        {
            await _clientLock.WaitAsync().ConfigureAwait(false);
            try
            {
                if (ServiceStatus != ServiceStatus.Started && !_isConnected)
                {
                    Log.Information("AudioEngineService is not started.");
                    // On a skip this returns default, which is null for reference types. Callers
                    // therefore cannot tell a skipped call apart from an action that returned
                    // null.
                    return default;
                }

                return await action().ConfigureAwait(false);
            }
            finally
            {
                _clientLock.Release();
            }
        }
        /// <summary>
        /// The topic bytes are ignored. Every message is treated as a FlatBuffers Message whose
        /// content is read as a Response.
        /// </summary>
        private void OnIPCSubscriberMessageReceived(byte[] topic, byte[] buffers)
        {
            try
            {
                // A null buffer is dropped silently rather than treated as an error.
                if (buffers != null)
                {
                    // The buffer is wrapped without copying and read from its root table. Its
                    // contents are only checked as far as the FlatBuffers accessors check them.
                    Message message = Message.GetRootAsMessage(new ByteBuffer(buffers));
                    Response response = message.ContentAsResponse();
                    // DispatchResponse runs inside the try block. As a result, exceptions thrown
                    // while handling a response are logged by the catch below, along with parse
                    // failures.
                    DispatchResponse(response);
                }
            }
            catch (Exception e)
            {
                // All exceptions are logged and swallowed, so one bad message does not escape this
                // handler. The message that caused it is not processed.
                Log.Error(e, $"Failed to parse message from IPC Subscriber");
            }
        }
    }
}
