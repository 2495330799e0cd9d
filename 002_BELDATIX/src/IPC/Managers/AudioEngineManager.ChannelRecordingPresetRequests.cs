/*
 * Forwards audio engine requests from the app: output experience and distance, per-channel solo
 * and mute, processing channel counts, input recording and replay, de-esser, limiter, mic
 * auto-sleep, smooth mic session changes, streaming, stored settings and equalizer presets. Most
 * methods run inside WithClientLock, do nothing when _isConnected is false, log the request, call
 * a matching Internal* helper and turn any exception into an error log while still returning a
 * completed task. The start/stop record and replay methods and the wav-file replay instead build a
 * FlatBuffers payload, send it through _ipcClient on a thread-pool task and decode the reply into
 * a bool. The aggregate getters await the single getters one after another, so the requests go out
 * in a fixed order.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Google.FlatBuffers;
using AudioEngine;
using BELDATIX.IPC.Commons;
using BELDATIX.Messages.Services;
using BELDATIX.Models.Audio;
using BELDATIX.Models.Storages.Audios;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Message = AudioEngine.Message;

namespace BELDATIX.IPC.Managers;

internal partial class AudioEngineManager :  ObservableObject, IServiceManager, IRecipient<ServiceStatusChangedMessage>
{
    /// <summary>
    /// Only asks the engine for the current output experience. No value comes back through this
    /// method, so a completed task means the request was attempted, not that a reply arrived.
    /// </summary>
    public Task GetOutputExperienceAsync()
    {
        return WithClientLock(() =>
        {
            // The connection flag is read inside the callback given to WithClientLock. When it is
            // false, the method returns before logging, so a skipped request leaves no log line.
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager GetOutputExperienceAsync()");
            // A failure in the internal send is caught and logged here and never rethrown, so the
            // caller cannot tell a failed request from a sent one.
            try
            {
                InternalGetOutputExperience();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetOutputExperienceAsync");
            }

            // The task is already completed whether the send worked or not; awaiting it only waits
            // for WithClientLock to run the callback.
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// The experience value is logged and forwarded exactly as given. No range check happens here,
    /// so any int, including a negative one, reaches InternalSetOutputExperience.
    /// </summary>
    public Task SetOutputExperienceAsync(int exp)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager SetOutputExperienceAsync({Exp})", exp);
            try
            {
                InternalSetOutputExperience(exp);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetOutputExperienceAsync");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Like the other getters, this one only triggers the request. The distance value itself is not
    /// returned by this method.
    /// </summary>
    public Task GetOutputDistanceAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager GetOutputDistanceAsync()");
            try
            {
                InternalGetOutputDistance();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetOutputDistanceAsync");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// The float is forwarded unchanged. Zero, negative, NaN or infinite distances are not filtered
    /// at this level.
    /// </summary>
    public Task SetOutputDistanceAsync(float distance)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager SetOutputDistanceAsync({Distance})", distance);
            try
            {
                InternalSetOutputDistance(distance);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetOutputDistanceAsync");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the solo flag of every channel in one call rather than one call per channel.
    /// </summary>
    public Task GetPerChannelSoloStatesAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager GetPerChannelSoloStatesAsync()");
            try
            {
                InternalGetPerChannelSoloStates();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetPerChannelSoloStatesAsync");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// The whole array is sent as one request, with one flag per channel in array order.
    /// </summary>
    public Task SetPerChannelSoloStatesAsync(bool[] solos)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            // solos.Length is read before the try block, so a null array throws here and the
            // exception leaves the callback instead of being logged by the catch below. An empty
            // array logs a length of 0 and is still forwarded.
            Log.Information("AudioEngineManager SetPerChannelSoloStatesAsync(SolosLength: {SolosLength})", solos.Length);
            try
            {
                InternalSetPerChannelSoloStates(solos);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetPerChannelSoloStatesAsync");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the mute flag of every channel together, mirroring the solo getter above.
    /// </summary>
    public Task GetPerChannelMuteStatesAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager GetPerChannelMuteStatesAsync()");
            try
            {
                InternalGetPerChannelMuteStates();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetPerChannelMuteStatesAsync");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// The mute array is forwarded whole. Its length is logged, but it is not checked against any
    /// channel count here.
    /// </summary>
    public Task SetPerChannelMuteStatesAsync(bool[] mutes)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            // As with the solo setter, a null mutes array throws on .Length before the try, so the
            // catch does not handle it.
            Log.Information("AudioEngineManager SetPerChannelMuteStatesAsync(MutesLength: {MutesLength})", mutes.Length);
            try
            {
                InternalSetPerChannelMuteStates(mutes);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetPerChannelMuteStatesAsync");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the processing channel counts. This is the last getter called by
    /// GetOutputFeatureParametersAsync.
    /// </summary>
    public Task GetProcessingChannelCountsAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager GetProcessingChannelCountsAsync()");
            try
            {
                InternalGetProcessingChannelCounts();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetProcessingChannelCountsAsync");
            }

            return Task.CompletedTask;
        });
    }

    // Set/Get APIs for input recording and replay

    public Task GetInputRecordingStatesAsync()
    {
        // This getter is part of GetInputFeatureParametersAsync, so a full input refresh also asks
        // for the recording state.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager GetInputRecordingStatesAsync()");
            try
            {
                InternalGetInputRecordingStates();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetInputRecordingStatesAsync");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Unlike the fire-and-forget methods, this one waits for the engine's reply and returns true
    /// only when the reply payload is Okay. A disconnected state, a null reply, an Error reply, an
    /// unexpected payload type or any exception all yield false.
    /// </summary>
    public async Task<bool> StartInputRecord()
    {
        // The connection check runs before WithClientLock, so a disconnected manager returns false
        // at once without entering the lock.
        if (!_isConnected) return false;

        return await WithClientLock(async () =>
        {
            Log.Information("AudioEngineManager StartInputRecord()");

            var ret = false;
            try
            {
                // Each call creates its own builder, so no buffer state is shared between
                // requests. 1024 is only the starting capacity of the builder.
                var builder = new FlatBufferBuilder(1024);
                var payload = AudioEngineFlatBufferBuilder.CreateStartInputRecordPayload(builder);

                // Send runs on the thread pool so the caller's thread is not blocked.
                // ConfigureAwait(false) lets the reply decoding continue without returning to the
                // captured context. If _ipcClient is null, the null-conditional call yields null
                // and the method returns false.
                var res = await Task.Run(() => _ipcClient?.Send(payload)).ConfigureAwait(false);
                // A null reply skips decoding and logs nothing, so ret stays false. Example: Send
                // returns null, so the method returns false with only the opening information log
                // written.
                if (res != null)
                {
                    // The reply is a FlatBuffers Message whose content is a Response. Only an
                    // Okay payload counts as success. An Error payload is logged with its
                    // message. Any other payload type is logged and treated as failure.
                    var message = Message.GetRootAsMessage(new ByteBuffer(res));
                    var responseMessage = message.ContentAsResponse();
                    switch (responseMessage.PayloadType)
                    {
                        case ResponsePayload.Okay:
                            ret = true;
                            break;
                        case ResponsePayload.Error:
                            var error = responseMessage.PayloadAsError();
                            Log.Warning("Failed to start input record, Error: {ErrorMsg}", error.Message);
                            break;
                        default:
                            Log.Warning("Received incorrect response while StartInputRecord, ResponseType: {ResponseType}", responseMessage.PayloadType);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Decoding sits inside the same try block, so a malformed reply buffer also ends
                // here and the method returns false instead of throwing.
                Log.Error(ex, "Failed to send StartInputRecord");
            }

            // ret is set to true in only one place: the Okay case. Every other path leaves it
            // false.
            return ret;
        });
    }

    /// <summary>
    /// Uses the same request and reply handling as StartInputRecord, built with the stop-record
    /// payload. For example, an Error reply logs its message as a warning and returns false.
    /// </summary>
    public async Task<bool> StopInputRecord()
    {
        if (!_isConnected) return false;

        return await WithClientLock(async () =>
        {
            Log.Information("AudioEngineManager StopInputRecord()");

            var ret = false;
            try
            {
                var builder = new FlatBufferBuilder(1024);
                var payload = AudioEngineFlatBufferBuilder.CreateStopInputRecordPayload(builder);

                // As in the start call, a null _ipcClient gives a null result here, and the method
                // returns false without decoding.
                var res = await Task.Run(() => _ipcClient?.Send(payload)).ConfigureAwait(false);
                if (res != null)
                {
                    // The reply is decoded with the same Message and Response layout that the
                    // start call expects.
                    var message = Message.GetRootAsMessage(new ByteBuffer(res));
                    var responseMessage = message.ContentAsResponse();
                    switch (responseMessage.PayloadType)
                    {
                        case ResponsePayload.Okay:
                            ret = true;
                            break;
                        case ResponsePayload.Error:
                            var error = responseMessage.PayloadAsError();
                            Log.Warning("Failed to stop input record, Error: {ErrorMsg}", error.Message);
                            break;
                        default:
                            Log.Warning("Received incorrect response while StopInputRecord, ResponseType: {ResponseType}", responseMessage.PayloadType);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send StopInputRecord");
            }

            return ret;
        });
    }

    /// <summary>
    /// Starts replay of the input. It returns true only for an Okay reply, and is checked the same
    /// way as the record calls.
    /// </summary>
    public async Task<bool> StartInputReplay()
    {
        if (!_isConnected) return false;

        return await WithClientLock(async () =>
        {
            Log.Information("AudioEngineManager StartInputReplay()");

            var ret = false;
            try
            {
                var builder = new FlatBufferBuilder(1024);
                var payload = AudioEngineFlatBufferBuilder.CreateStartInputReplayPayload(builder);

                // The blocking Send is moved off the caller's thread, as in the record methods.
                var res = await Task.Run(() => _ipcClient?.Send(payload)).ConfigureAwait(false);
                if (res != null)
                {
                    var message = Message.GetRootAsMessage(new ByteBuffer(res));
                    var responseMessage = message.ContentAsResponse();
                    switch (responseMessage.PayloadType)
                    {
                        case ResponsePayload.Okay:
                            ret = true;
                            break;
                        case ResponsePayload.Error:
                            var error = responseMessage.PayloadAsError();
                            Log.Warning("Failed to start input replay, Error: {ErrorMsg}", error.Message);
                            break;
                        default:
                            Log.Warning("Received incorrect response while StartInputReplay, ResponseType: {ResponseType}", responseMessage.PayloadType);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send StartInputReplay");
            }

            return ret;
        });
    }

    /// <summary>
    /// Stops input replay. The result is false when disconnected, when the reply is null, or when
    /// the payload is not Okay.
    /// </summary>
    public async Task<bool> StopInputReplay()
    {
        if (!_isConnected) return false;

        return await WithClientLock(async () =>
        {
            Log.Information("AudioEngineManager StopInputReplay()");

            var ret = false;
            try
            {
                var builder = new FlatBufferBuilder(1024);
                var payload = AudioEngineFlatBufferBuilder.CreateStopInputReplayPayload(builder);

                // A missing client or a null reply leaves ret false, which is what the method
                // returns.
                var res = await Task.Run(() => _ipcClient?.Send(payload)).ConfigureAwait(false);
                if (res != null)
                {
                    var message = Message.GetRootAsMessage(new ByteBuffer(res));
                    var responseMessage = message.ContentAsResponse();
                    switch (responseMessage.PayloadType)
                    {
                        case ResponsePayload.Okay:
                            ret = true;
                            break;
                        case ResponsePayload.Error:
                            var error = responseMessage.PayloadAsError();
                            Log.Warning("Failed to stop input replay, Error: {ErrorMsg}", error.Message);
                            break;
                        default:
                            Log.Warning("Received incorrect response while StopInputReplay, ResponseType: {ResponseType}", responseMessage.PayloadType);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send StopInputReplay");
            }

            return ret;
        });
    }

    /// <summary>
    /// The file path is written only into the payload. It is not logged and not checked for
    /// existence here, so whether the file can be replayed depends only on the engine's reply.
    /// </summary>
    public async Task<bool> StartInputReplayWithWavFile(string filePath)
    {
        if (!_isConnected) return false;

        return await WithClientLock(async () =>
        {
            Log.Information("AudioEngineManager StartInputReplayWithWavFile()");

            var ret = false;
            try
            {
                var builder = new FlatBufferBuilder(1024);
                // A null or empty path is passed to the builder unchanged. Paths longer than the
                // initial 1024 bytes still fit, because the builder grows as needed.
                var payload = AudioEngineFlatBufferBuilder.CreateStartInputReplayWithWavFilePayload(builder, filePath);

                var res = await Task.Run(() => _ipcClient?.Send(payload)).ConfigureAwait(false);
                if (res != null)
                {
                    var message = Message.GetRootAsMessage(new ByteBuffer(res));
                    var responseMessage = message.ContentAsResponse();
                    switch (responseMessage.PayloadType)
                    {
                        case ResponsePayload.Okay:
                            ret = true;
                            break;
                        case ResponsePayload.Error:
                            var error = responseMessage.PayloadAsError();
                            Log.Warning("Failed to start input replay with wav file, Error: {ErrorMsg}", error.Message);
                            break;
                        default:
                            Log.Warning("Received incorrect response while StartInputReplayWithWavFile, ResponseType: {ResponseType}", responseMessage.PayloadType);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send StartInputReplayWithWavFile");
            }

            // true means the engine answered Okay. false covers every failure, including a file
            // the engine rejects through an Error reply.
            return ret;
        });
    }

    /// <summary>
    /// Requests the input de-esser threshold and frequency. Nothing is returned through this
    /// method.
    /// </summary>
    public Task GetInputDeEsserParametersAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager GetInputDeEsserParametersAsync()");
            try
            {
                InternalGetInputDeEsserParameters();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetInputDeEsserParametersAsync");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Both values are logged by name and forwarded together in one call, with no range checks at
    /// this level.
    /// </summary>
    public Task SetInputDeEsserParametersAsync(float threshold, float freq)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager SetInputDeEsserParametersAsync(Threshold: {Threshold}, Freq: {Freq})", threshold, freq);
            try
            {
                InternalSetInputDeEsserParameters(threshold, freq);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetInputDeEsserParametersAsync");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the input limiter settings. This is part of the input refresh sequence.
    /// </summary>
    public Task GetInputLimiterParametersAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager GetInputLimiterParametersAsync()");
            try
            {
                InternalGetInputLimiterParameters();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetInputLimiterParametersAsync");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Threshold and makeup are forwarded together, so both values always change in the same
    /// request.
    /// </summary>
    public Task SetInputLimiterParametersAsync(float threshold, float makeup)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager SetInputLimiterParametersAsync(Threshold: {Threshold}, Makeup: {Makeup})", threshold, makeup);
            try
            {
                InternalSetInputLimiterParameters(threshold, makeup);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetInputLimiterParametersAsync");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests whether mic auto-sleep is enabled. Any reply is handled outside this method.
    /// </summary>
    public Task GetMicAutoSleepEnabledAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager GetMicAutoSleepEnabledAsync()");
            try
            {
                InternalGetMicAutoSleepEnabled();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetMicAutoSleepEnabledAsync");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Forwards the flag as given and logs it, so log entries show each enable and disable request.
    /// </summary>
    public Task SetMicAutoSleepEnabledAsync(bool isEnabled)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager SetMicAutoSleepEnabledAsync({IsEnabled})", isEnabled);
            try
            {
                InternalSetMicAutoSleepEnabled(isEnabled);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetMicAutoSleepEnabledAsync");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// The two timeouts are forwarded as plain ints in one request. Zero or negative values are not
    /// rejected here. There is no matching getter in the input or output refresh sequences.
    /// </summary>
    public Task SetSurround12ChIdleTimeoutSettingsAsync(int case1Seconds, int case2Seconds)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager SetSurround12ChIdleTimeoutSettingsAsync(Case1: {Case1}, Case2: {Case2})", case1Seconds, case2Seconds);
            try
            {
                InternalSetSurround12ChIdleTimeoutSettings(case1Seconds, case2Seconds);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetSurround12ChIdleTimeoutSettingsAsync");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the smooth mic session setting. It is the last request sent by
    /// GetInputFeatureParametersAsync.
    /// </summary>
    public Task GetSmoothMicSessionStateChangeEnabledAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager GetSmoothMicSessionStateChangeEnabledAsync()");
            try
            {
                InternalGetSmoothMicSessionStateChangeEnabled();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetSmoothMicSessionStateChangeEnabledAsync");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// The enable flag and both millisecond timings travel in a single call, so the timings are
    /// sent even when enabled is false.
    /// </summary>
    public Task SetSmoothMicSessionStateChangeEnabledAsync(bool enabled, int fadeInStartTimeMs, int toggleMicSessionTimeMs)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager SetSmoothMicSessionStateChangeEnabledAsync(Enabled: {Enabled}, FadeInStartTimeMs: {FadeInStartTimeMs}, ToggleMicSessionTimeMs: {ToggleMicSessionTimeMs})", 
                enabled, fadeInStartTimeMs, toggleMicSessionTimeMs);
            try
            {
                InternalSetSmoothMicSessionStateChangeEnabled(enabled, fadeInStartTimeMs, toggleMicSessionTimeMs);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetSmoothMicSessionStateChangeEnabledAsync");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// The getters are awaited one by one, so each request is sent only after the previous method
    /// finishes. Because most getters complete once their request is sent, this fixes the order of
    /// the requests, not the order of the replies. A getter that throws stops the rest of the
    /// sequence.
    /// </summary>
    public async Task GetInputFeatureParametersAsync()
    {
        await GetInputDeviceNameAsync();
        await GetMicMonitoringStateAsync();
        await GetMicModuleBypassStatesAsync();
        await GetMicNoiseSuppressionStatesAsync();
        await GetMicNoiseSuppression1LevelAsync();
        await GetMicNoiseSuppression1LevelNameAsync();
        await GetMicNoiseSuppression2LevelNameAsync();
        await GetMicMultiBandCompressorAsync();
        await GetMicInputGainAsync();
        await GetMicOutputGainAsync();
        await GetInputEqualizerGainsAsync(10);
        await GetInputParametricEQSettings();
        // The recording state is requested between the equalizer and the de-esser queries, so a
        // refresh also reports whether recording is active.
        await GetInputRecordingStatesAsync();
        await GetInputDeEsserParametersAsync();
        await GetInputLimiterParametersAsync();
        await GetMicAutoSleepEnabledAsync();
        await GetSmoothMicSessionStateChangeEnabledAsync();
    }

    /// <summary>
    /// Refreshes the output side in the listed order, from spatial and device state through
    /// equalizers, upmix, channel swaps and mute, ending with the experience, distance, solo, mute
    /// and channel-count getters defined in this file.
    /// </summary>
    public async Task GetOutputFeatureParametersAsync()
    {
        await GetSpatialStateAsync();
        await GetChatSpatialStateAsync();
        await GetOutputDeviceNameAsync();
        await GetSonamiPresetAsync();
        await GetHeadphoneModelAsync();
        await GetChatSpatialPositionAsync();
        await GetHeadTrackingAzimuthAsync();
        await GetPerChannelFadersAsync();
        await GetLimiterStateAsync();
        await GetLimiterParametersAsync();
        await GetSpatialWidthControlAsync();
        await GetPreGainVolumeAsync();
        await GetBassBoostGainAsync();
        await GetOutputEqualizerStateAsync();
        await GetOutputEqualizerGainsAsync(10);
        await GetOutputParametricEQState();
        await GetOutputParametricEQSettings();
        await GetUpmixStateAsync();
        await GetUpmixHeightStateAsync();
        await GetOutput12ChStateAsync();
        await GetSurroundChSwap12StateAsync();
        await GetSurroundChSwap8StateAsync();
        await GetSoftwareOutputMuteStateAsync();
        await GetChatMicEchoCancellationStateAsync();
        await GetOutputExperienceAsync();
        await GetOutputDistanceAsync();
        await GetPerChannelSoloStatesAsync();
        await GetPerChannelMuteStatesAsync();
        await GetProcessingChannelCountsAsync();
    }

    /// <summary>
    /// The storage object appears in the log through the Serilog template, rendered by its default
    /// string form because the placeholder has no @ destructuring. A failure inside
    /// InternalApplyOutputAudioStorage is logged and swallowed.
    /// </summary>
    public Task ApplyOutputAudioStorageAsync(AudioStorageData audioStorage)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager ApplyOutputAudioStorage(AudioStorageData: {AudioStorageData})", audioStorage);
            try
            {
                InternalApplyOutputAudioStorage(audioStorage);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to apply output audio storage");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Applies the spatial storage through the same locked, log-and-swallow pattern as the output
    /// storage method.
    /// </summary>
    public Task ApplyAudioEngineSpatialStorageAsync(AudioEngineSpatialStorageData audioEngineSpatialStorage)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager ApplyAudioEngineSpatialStorageAsync(AudioEngineSpatialStorageData: {AudioEngineSpatialStorageData})", audioEngineSpatialStorage);
            try
            {
                InternalApplyAudioEngineSpatialStorage(audioEngineSpatialStorage);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to apply audio engine spatial storage");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Applies the input storage. It uses the same storage type as the output method but calls the
    /// input-side helper.
    /// </summary>
    public Task ApplyInputAudioStorageAsync(AudioStorageData audioStorage)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager ApplyInputAudioStorageAsync(AudioStorageData: {AudioStorageData})", audioStorage);
            try
            {
                InternalApplyInputAudioStorage(audioStorage);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to apply Input audio storage");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Resets the output simple equalizer. Callers that need the new gains must request them
    /// afterwards, because this method returns no values.
    /// </summary>
    public Task ResetOutputSimpleEqualizerAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager ResetOutputSimpleEqualizer()");
            try
            {
                InternalResetOutputSimpleEqualizer();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to reset output simple equalizer");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Resets the output parametric equalizer, separately from the simple one. Each reset affects
    /// only its own equalizer.
    /// </summary>
    public Task ResetOutputParametricEqualizerAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager ResetOutputParametricEqualizer()");
            try
            {
                InternalResetOutputParametricEqualizer();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to reset output parametric equalizer");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Resets the input simple equalizer. The input and output reset methods share no state in this
    /// file.
    /// </summary>
    public Task ResetInputSimpleEqualizerAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager ResetInputSimpleEqualizer()");
            try
            {
                InternalResetInputSimpleEqualizer();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to reset input simple equalizer");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Resets the input parametric equalizer. Any exception is logged with a message naming the
    /// input parametric equalizer.
    /// </summary>
    public Task ResetInputParametricEqualizerAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager ResetInputParametricEqualizer()");
            try
            {
                InternalResetInputParametricEqualizer();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to reset input parametric equalizer");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// The preset is passed to the helper but not written to the log, so the log line shows only
    /// that a preset was applied.
    /// </summary>
    public Task ApplyOutputEqualizerPresetAsync(IEqualizerPreset preset)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager ApplyOutputEqualizerPreset()");
            try
            {
                InternalApplyOutputEqualizerPreset(preset);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to apply output equalizer preset");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Input counterpart of the output preset method. A null preset is forwarded to the helper
    /// unchanged.
    /// </summary>
    public Task ApplyInputEqualizerPresetAsync(IEqualizerPreset preset)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager ApplyInputEqualizerPreset()");
            try
            {
                InternalApplyInputEqualizerPreset(preset);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to apply input equalizer preset");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Version info is requested first, then the input parameters, then the output parameters. Each
    /// group finishes sending before the next starts.
    /// </summary>
    public async Task GetAllParameters()
    {
        await GetVersionInfoAsync();
        await GetInputFeatureParametersAsync();
        await GetOutputFeatureParametersAsync();
    }

    /// <summary>
    /// This public name calls the helper for the streaming endpoint, so the request concerns that
    /// endpoint's enabled state.
    /// </summary>
    public Task GetStreamingEnabledAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager GetStreamingEnabledAsync()");
            try
            {
                InternalGetStreamingEndpointEnabled();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetStreamingEnabledAsync");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Forwards the enabled flag for the streaming endpoint and logs the value requested.
    /// </summary>
    public Task SetStreamingEnabledAsync(bool enabled)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;

            Log.Information("AudioEngineManager SetStreamingEnabledAsync({Enabled})", enabled);
            try
            {
                InternalSetStreamingEndpointEnabled(enabled);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetStreamingEnabledAsync");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Returns null when disconnected, before taking the lock. When connected, it returns the
    /// helper's list, or an empty list in its place if the helper yields null.
    /// </summary>
    public async Task<List<DeviceEndpointInfo>> ListAllDeviceEndpointsAsync()
    {
        if (!_isConnected) return null;

        // The ?? [] fallback builds a new empty List when the locked call yields null. Example:
        // connected but no list produced gives a list with 0 items, while disconnected gives null.
        return await WithClientLock(InternalListAllDeviceEndpoints) ?? [];
    }
}
