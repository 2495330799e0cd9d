/*
 * Applies a device's saved audio settings to an external audio engine and wraps each engine
 * command as a synchronous request. InternalSetBaseId asks the device for its info over the
 * messenger. InternalAssignDevice then picks the matching OS audio endpoints. On success, the base
 * id is stored and the stored output, spatial or input settings are replayed through the setter
 * methods. Each Internal command method builds a FlatBuffers payload with
 * AudioEngineFlatBufferBuilder and passes it to SendRequest, which sends it over the IPC client
 * and only logs the reply. The fields _outputDeviceBaseId and _inputDeviceBaseId are the shared
 * state, and every assignment attempt broadcasts them in an AudioEngineDeviceChangedMessage.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Google.FlatBuffers;
using BELDATIX.Commons;
using BELDATIX.Common.Device.Enums;
using BELDATIX.Configurations;
using BELDATIX.Extensions;
using BELDATIX.IPC.Commons;
using BELDATIX.Messages;
using BELDATIX.Messages.AudioEngine;
using BELDATIX.Messages.Services;
using BELDATIX.Models.Audio;
using BELDATIX.Models.Storages;
using BELDATIX.Models.Storages.Audios;
using BELDATIX.Platform.Services.Audio;
using BELDATIX.Services;
using Serilog;

namespace BELDATIX.IPC.Managers;

internal partial class AudioEngineManager : ObservableObject, IServiceManager, IRecipient<ServiceStatusChangedMessage>
{
    /// <summary>
    /// Replays the output half of a device's stored audio settings. The two output equalizer enable
    /// flags are sent first. Then the equalizer content is either reset or replaced by the selected
    /// preset, so the engine never keeps curves left over from a previously assigned device.
    /// </summary>
    private void InternalApplyOutputAudioStorage(AudioStorageData audioStorage)
    {
        InternalSetOutputEqualizerState(audioStorage.AudioEngineCommonPreset.IsOutputSimpleEqualizerEnabled);
        InternalSetOutputParametricEQState(audioStorage.AudioEngineCommonPreset.IsOutputParametricEqualizerEnabled);

        // No selected output preset guid means both output equalizers go back to their reset
        // state, the simple one before the parametric one.
        if (!audioStorage.AudioEngineCommonPreset.SelectedOutputEqualizerPresetGuid.HasValue)
        {
            InternalResetOutputSimpleEqualizer();
            InternalResetOutputParametricEqualizer();
        }
        else
        {
            // The Guid is compared against the nullable selection, so only a preset whose Guid
            // equals the stored value matches. If none matches, FirstOrDefault passes its default
            // value to the preset method.
            InternalApplyOutputEqualizerPreset(audioStorage.EqualizerPresets.FirstOrDefault(x => x.Guid == audioStorage.AudioEngineCommonPreset.SelectedOutputEqualizerPresetGuid));
        }
    }

    /// <summary>
    /// Sends each stored spatial setting as its own request, one after another, in the order
    /// written here. A failure part-way leaves the earlier settings already applied in the engine.
    /// </summary>
    private void InternalApplyAudioEngineSpatialStorage(AudioEngineSpatialStorageData audioEngineSpatialStorage)
    {
        // One stored flag drives both the main and the chat spatial state, so the two cannot be
        // restored to different values from this storage.
        InternalSetSpatialState(audioEngineSpatialStorage.IsSpatialEnabled);
        InternalChatSetSpatialState(audioEngineSpatialStorage.IsSpatialEnabled);
        InternalSetOutputExperience(audioEngineSpatialStorage.SpatialExperience);
        InternalSetOutputDistance(audioEngineSpatialStorage.SpatialDistance);
        InternalSetSpatialWidthControl(audioEngineSpatialStorage.SpatialFrontWidth, audioEngineSpatialStorage.SpatialRearWidth);
        InternalSetUpmixHeightState(audioEngineSpatialStorage.IsAddHeightEnabled);
        InternalSetOutput12ChState(audioEngineSpatialStorage.Is12ChEnabled);
        InternalSetSurroundChSwap8State(audioEngineSpatialStorage.Is8ChSideRearSwapEnabled);
        InternalSetSurroundChSwap12State(audioEngineSpatialStorage.Is12ChSideRearSwapEnabled);
        // The stored chat position is an index into CHAT_SPATIAL_POSITION_OPTIONS, and the engine
        // receives the option string, not the index. Any index not below Count falls back to entry
        // 0. For example, with three options a stored value of 5 sends
        // CHAT_SPATIAL_POSITION_OPTIONS[0].
        InternalSetChatSpatialPosition(audioEngineSpatialStorage.ChatSpatialPosition < CHAT_SPATIAL_POSITION_OPTIONS.Count ? CHAT_SPATIAL_POSITION_OPTIONS[audioEngineSpatialStorage.ChatSpatialPosition] : CHAT_SPATIAL_POSITION_OPTIONS[0]);
        // ToArray turns each stored per-channel collection into the array form the payload
        // builders take.
        InternalSetPerChannelFaders(audioEngineSpatialStorage.PerChannelFaders.ToArray());
        InternalSetPerChannelMuteStates(audioEngineSpatialStorage.PerChannelMuteStates.ToArray());
        InternalSetPerChannelSoloStates(audioEngineSpatialStorage.PerChannelSoloStates.ToArray());
    }

    /// <summary>
    /// Replays the input half of the stored settings. The eight mic flags travel in a single
    /// request, followed by the input equalizer reset or preset.
    /// </summary>
    private void InternalApplyInputAudioStorage(AudioStorageData audioStorage)
    {
        // Only array position ties each flag to a mic module, so inserting, removing or reordering
        // an entry shifts every flag after it onto a different module.
        InternalSetMicModuleBypassStates([
            audioStorage.AudioEngineCommonPreset.IsMicEffectAINREnabled,
            audioStorage.AudioEngineCommonPreset.IsMicEffectHighPassEnabled,
            audioStorage.AudioEngineCommonPreset.IsInputSimpleEqualizerEnabled,
            audioStorage.AudioEngineCommonPreset.IsInputParametricEqualizerEnabled,
            audioStorage.AudioEngineCommonPreset.IsMicEffectMultiBandCompressorEnabled,
            audioStorage.AudioEngineCommonPreset.IsMicEffectPresenceEnabled,
            audioStorage.AudioEngineCommonPreset.IsMicEffectDeesserEnabled,
            audioStorage.AudioEngineCommonPreset.IsMicEffectLimiterEnabled
        ]);

        // Same rule as the output side. Without a selected input preset, both input equalizers are
        // reset, simple first.
        if (!audioStorage.AudioEngineCommonPreset.SelectedInputEqualizerPresetGuid.HasValue)
        {
            InternalResetInputSimpleEqualizer();
            InternalResetInputParametricEqualizer();
        }
        else
        {
            // A guid that no stored preset matches passes FirstOrDefault's default value to
            // InternalApplyInputEqualizerPreset.
            InternalApplyInputEqualizerPreset(audioStorage.EqualizerPresets.FirstOrDefault(x => x.Guid == audioStorage.AudioEngineCommonPreset.SelectedInputEqualizerPresetGuid));
        }
    }

    /// <summary>
    /// Binds a physical device, identified by baseId, to the engine as its output (isOutput true)
    /// or its input. The method returns early, without logging or broadcasting, for virtual
    /// devices. It also returns early when no recipient answers the device request or the device
    /// lacks the Audios feature.
    /// </summary>
    private void InternalSetBaseId(ulong baseId, bool isOutput)
    {
        // Do nothing if this device is the virtual device
        if (CommonUtils.IsVirtualDevice(baseId))
        {
            return;
        }

        // The request is sent on the baseId token, so only recipients registered for that id can
        // reply. HasReceivedResponse stays false when none did.
        var deviceMessage = WeakReferenceMessenger.Default.Send(new DeviceMessage(), baseId);

        if (deviceMessage.HasReceivedResponse)
        {
            Log.Information("Received get device message. BaseId: {BaseId}, DeviceModel:{DeviceModel}", deviceMessage.Response.DeviceInfo.BaseId, deviceMessage.Response.DeviceInfo.DeviceModel);
            if (deviceMessage.Response.DeviceInfo.SupportedFeatures.Contains(ConfigFeature.Audios))
            {
                // The configuration may be null. InternalAssignDevice accepts null and reports
                // failure, which takes the cleanup branch below.
                var audioConfig = deviceMessage.Response.DeviceInfo.DeviceModel.GetDeviceAudioConfiguration();
                Log.Information("Device has Audio feature. Start assign to Audio Engine process");
                if (InternalAssignDevice(audioConfig, isOutput))
                {
                    var deviceStorage = StorageCenter.Instance.GetDeviceStorage(deviceMessage.Response.DeviceInfo);

                    // DefaultIfEmpty with a fresh object makes First always succeed. A device with
                    // no saved AudioStorageData or spatial data therefore gets freshly constructed
                    // defaults applied instead of an exception.
                    var audioStorage = deviceStorage.AllStorages.OfType<AudioStorageData>().DefaultIfEmpty(new AudioStorageData()).First();
                    var audioEngineSpatialStorage = deviceStorage.AllStorages.OfType<AudioEngineSpatialStorageData>().DefaultIfEmpty(new AudioEngineSpatialStorageData()).First();

                    Log.Information("Assign process succeeded.");
                    if (isOutput)
                    {
                        // The base id is recorded before the stored settings are sent. Only output
                        // assignment also replays the spatial storage.
                        _outputDeviceBaseId = baseId;
                        InternalApplyOutputAudioStorage(audioStorage);
                        InternalApplyAudioEngineSpatialStorage(audioEngineSpatialStorage);
                    }
                    else
                    {
                        _inputDeviceBaseId = baseId;
                        InternalApplyInputAudioStorage(audioStorage);
                    }
                }
                else
                {
                    // On failure only the id for the requested direction is cleared to 0. The
                    // other direction's binding stays as it was.
                    Log.Information("Assign process failed. Clean up output device base id and configurations.");
                    if (isOutput)
                    {
                        _outputDeviceBaseId = 0;
                    }
                    else
                    {
                        _inputDeviceBaseId = 0;
                    }
                }

                // Broadcast after both success and failure, carrying the tuple (output id, input
                // id). Listeners see 0 for a direction whose assignment just failed.
                WeakReferenceMessenger.Default.Send(new AudioEngineDeviceChangedMessage((_outputDeviceBaseId, _inputDeviceBaseId)));
            }
            else
            {
                Log.Information("Device has no Audio feature. Skip SetBaseId().");
            }
        }
        else
        {
            Log.Information("No response from Get Device Message. Skip SetBaseId().");
        }
    }
    /// <summary>
    /// Finds the OS endpoint names for the configured device and sends them to the engine. The
    /// method returns true only after a main endpoint name has been found and sent. Every early
    /// exit returns false with nothing sent to the engine.
    /// </summary>
    private bool InternalAssignDevice(IAudioConfiguration? audioConfig, bool isOutputDevice)
    {
        Log.Information("Audio Engine Manager InternalAssignOutputDevice() started.");
        var assigned = false;

        if (audioConfig == null)
        {
            Log.Information("No configuration found. Skip assign ice process.");
            return assigned;
        }

        // PID, endpoint type and search keyword are all picked by direction. The chat keyword is
        // read only for output devices further down.
        var targetEndpointPID = isOutputDevice ? audioConfig.AudioOutputEndpointProductId : audioConfig.AudioInputEndpointProductId;
        var targetEndpointType = isOutputDevice ? AudioEndpointType.Output : AudioEndpointType.Input;
        var findEndpointKeyword = isOutputDevice ? audioConfig.AudioEngineFindOutputEndpointKeyword : audioConfig.AudioEngineFindInputEndpointKeyword;

        // A PID of 0 means the configuration declares no endpoint for this direction, so nothing
        // is searched.
        if (targetEndpointPID == 0)
        {
            Log.Information("No PID found in configuration. Skip assign process.");
            return assigned;
        }

        // Keeps only endpoints with the target PID and type and a non-empty friendly name. Every
        // name examined below is therefore non-empty.
        var audioEndpoints = _audioService.GetAudioEndpoints().FindAll(x => x.ProductId == targetEndpointPID && x.Type == targetEndpointType && !string.IsNullOrEmpty(x.FriendlyName));

        Log.Information("Matched audio endpoints: PID: {PID}, Type: {Type}, Count: {Count}", targetEndpointPID, targetEndpointType, audioEndpoints.Count);

        if (audioEndpoints.Count == 0)
        {
            Log.Information("No matched audio endpoints found. Skip assign process.");
            return assigned;
        }

        string? mainEndpointFriendlyName = null;
        string? chatEndpointFriendlyName = null;

        // Scans in the order GetAudioEndpoints returned. The first name containing the main
        // keyword, case-insensitive, becomes main. For output, the first name containing the chat
        // keyword becomes chat. One endpoint can match both keywords and fill both.
        foreach (var audioEndpoint in audioEndpoints)
        {
            if (mainEndpointFriendlyName == null && audioEndpoint.FriendlyName.Contains(findEndpointKeyword, StringComparison.OrdinalIgnoreCase))
            {
                mainEndpointFriendlyName = audioEndpoint.FriendlyName;
                Log.Information("Target audio endpoint found. FriendlyName: {MainEndpointFriendlyName}", mainEndpointFriendlyName);
            }

            if (isOutputDevice && chatEndpointFriendlyName == null && !string.IsNullOrEmpty(audioConfig.AudioEngineFindChatOutputEndpointKeyword) && audioEndpoint.FriendlyName.Contains(audioConfig.AudioEngineFindChatOutputEndpointKeyword, StringComparison.OrdinalIgnoreCase))
            {
                chatEndpointFriendlyName = audioEndpoint.FriendlyName;
                Log.Information("Target chat audio endpoint found. FriendlyName: {ChatEndpointFriendlyName}", chatEndpointFriendlyName);
            }

            // The scan stops once main is found. For input, or for output with no chat keyword
            // configured, that is immediate. Otherwise it goes on until chat is found too. Example
            // with keywords "main" and "chat" over ["Alpha Main", "Alpha Chat"]: pass one sets
            // main and continues; pass two sets chat and breaks. If no endpoint matches chat, the
            // loop simply runs out.
            if (mainEndpointFriendlyName != null)
            {
                if (isOutputDevice && chatEndpointFriendlyName == null)
                {
                    // For output devices, keep looking for the chat endpoint only if a chat keyword is configured
                    if (!string.IsNullOrEmpty(audioConfig.AudioEngineFindChatOutputEndpointKeyword))
                    {
                        continue;
                    }
                    break;
                }
                break;
            }
        }

        // Names come from the filtered list and are never empty, so in practice this catches only
        // the case where no endpoint contained the main keyword.
        if (string.IsNullOrEmpty(mainEndpointFriendlyName))
        {
            Log.Information("Target MAIN audio endpoint not found. Failed to assign audio device to Audio Engine.");
            return assigned;
        }

        if (isOutputDevice)
        {
            // Without a separate chat endpoint, chat output is routed to the main endpoint, so the
            // engine always receives a chat device name for an output assignment.
            if (chatEndpointFriendlyName == null)
            {
                chatEndpointFriendlyName = mainEndpointFriendlyName;
            }

            Log.Information("Disable mic only mode");
            // Mic-only mode is switched off before the output names are sent. The order is
            // mic-only mode, main name, chat name.
            InternalSetMicOnlyMode(false);

            Log.Information("Set audio engine MAIN output device to {MainEndpointName}", mainEndpointFriendlyName);
            InternalSetOutputDeviceName(mainEndpointFriendlyName);

            Log.Information("Set audio engine CHAT output device to {ChatEndpointName}", chatEndpointFriendlyName);
            InternalSetChatOutputDeviceName(chatEndpointFriendlyName);

            assigned = true;
        }
        else
        {
            // Input assignment sends only the input endpoint name and leaves mic-only mode and the
            // chat device untouched.
            Log.Information("Set audio engine input device to {MainEndpointName}", mainEndpointFriendlyName);
            InternalSetInputDeviceName(mainEndpointFriendlyName);

            assigned = true;
        }
        return assigned;
    }
    /// <summary>
    /// Sends one payload and blocks until the IPC client returns the reply bytes. The reply is read
    /// as an AudioEngine.Message whose content is a Response union. Only its action and payload
    /// type are logged, so the Get methods here return nothing to their callers.
    /// </summary>
    private void SendRequest(byte[] payload)
    {
        var fb = new ByteBuffer(_ipcClient?.Send(payload));
        var fbMessage = AudioEngine.Message.GetRootAsMessage(fb);
        var fbResponse = fbMessage.ContentAsResponse();

        Log.Debug("Received sync response: action={Action}, payload type={PayloadType}", fbResponse.Action, fbResponse.PayloadType);
    }

    /// <summary>
    /// The start payload carries a fixed true together with the mic-only flag, which defaults to
    /// false.
    /// </summary>
    private void InternalStartEngine(bool isMicOnly = false)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateStartEnginePayload(new FlatBufferBuilder(1024), true, isMicOnly);
        SendRequest(payload);
    }

    private void InternalStopEngine()
    {
        // Stop uses the same pattern with a fixed false in place of the start's true.
        var payload = AudioEngineFlatBufferBuilder.CreateStopEnginePayload(new FlatBufferBuilder(1024), false);
        SendRequest(payload);
    }

    private void InternalSetMicOnlyMode(bool isMicOnly)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetMicOnlyMode(new FlatBufferBuilder(1024), isMicOnly);
        SendRequest(payload);
    }

    private void InternalEnableAllEndpoints(bool isMicOnly = false)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateEnableAllEndpointsPayload(new FlatBufferBuilder(1024), true);
        _ipcClient?.Send(payload);
        SendRequest(payload);
    }

    private void InternalDisableAllEndpoints(bool isMicOnly = false)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateDisableAllEndpointsPayload(new FlatBufferBuilder(1024), true);
        SendRequest(payload);
    }

    /// <summary>
    /// The Get methods from here on build argument-free request payloads. Any value the engine
    /// returns appears only in SendRequest's debug log.
    /// </summary>
    private void InternalGetVersionInfo()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetVersionInfoPayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    private void InternalStartMeterPolling()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateStartMeterPollingPayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    private void InternalStopMeterPolling()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateStopMeterPollingPayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    private void InternalGetSpatialState()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetSpatialStatePayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    private void InternalSetSpatialState(bool isEnabled)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetSpatialStatePayload(new FlatBufferBuilder(1024), isEnabled);
        SendRequest(payload);
    }

    private void InternalChatGetSpatialState()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetChatSpatialStatePayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    private void InternalChatSetSpatialState(bool isEnabled)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetChatSpatialStatePayload(new FlatBufferBuilder(1024), isEnabled);
        SendRequest(payload);
    }

    private void InternalGetOutputDeviceName()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetOutputDeviceNamePayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    private void InternalSetOutputDeviceName(string name)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetOutputDeviceNamePayload(new FlatBufferBuilder(1024), name);
        SendRequest(payload);
    }

    private void InternalGetChatOutputDeviceName()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetChatOutputDeviceNamePayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    private void InternalSetChatOutputDeviceName(string name)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetChatOutputDeviceNamePayload(new FlatBufferBuilder(1024), name);
        SendRequest(payload);
    }

    /// <summary>
    /// Runs synchronously like every other request here. It returns as soon as SendRequest has the
    /// reply.
    /// </summary>
    private void InternalSetOutputDeviceNameAndWaitForDeviceAvailableAsync(string name)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetOutputDeviceNameAndWaitForDeviceAvailablePayload(new FlatBufferBuilder(1024), name);
        SendRequest(payload);
    }

    private void InternalSetEngineStopFallbackOutputDeviceNameKeyword(string keyword)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetEngineStopFallbackOutputDeviceNameKeywordPayload(new FlatBufferBuilder(1024), keyword);
        SendRequest(payload);
    }

    private void InternalSetOutputDeviceFromOSDefault()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetOutputDeviceFromOSDefaultPayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    private void InternalGetInputDeviceName()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetInputDeviceNamePayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    private void InternalSetInputDeviceName(string name)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetInputDeviceNamePayload(new FlatBufferBuilder(1024), name);
        SendRequest(payload);
    }

    private void InternalSetInputDeviceNameAndWaitForDeviceAvailable(string name)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetInputDeviceNameAndWaitForDeviceAvailablePayload(new FlatBufferBuilder(1024), name);
        SendRequest(payload);
    }

    private void InternalGetSonamiPreset()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetSonamiPresetPayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    private void InternalSetSonamiPreset(string model)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetSonamiPresetPayload(new FlatBufferBuilder(1024), model);
        SendRequest(payload);
    }

    private void InternalGetOutputEqualizerState()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetOutputEQStatePayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    private void InternalSetOutputEqualizerState(bool isEnabled)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetOutputEQStatePayload(new FlatBufferBuilder(1024), isEnabled);
        SendRequest(payload);
    }

    /// <summary>
    /// The band count tells the engine how many gains to report.
    /// </summary>
    private void InternalGetOutputEqualizerGains(int bandCount)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetOutputEQGainsPayload(new FlatBufferBuilder(1024), bandCount);
        SendRequest(payload);
    }

    /// <summary>
    /// The builder takes bandCount before the gains array, the reverse of this method's own
    /// parameter order.
    /// </summary>
    private void InternalSetOutputEqualizerGains(float[] gains, int bandCount)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetOutputEQGainsPayload(new FlatBufferBuilder(1024), bandCount, gains);
        SendRequest(payload);
    }

    private void InternalGetInputEqualizerGains(int bandCount)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetInputEQGainsPayload(new FlatBufferBuilder(1024), bandCount);
        SendRequest(payload);
    }

    /// <summary>
    /// Same argument order as the output version, with bandCount before gains, for the input
    /// equalizer.
    /// </summary>
    private void InternalSetInputEqualizerGains(float[] gains, int bandCount)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetInputEQGainsPayload(new FlatBufferBuilder(1024), bandCount, gains);
        SendRequest(payload);
    }

    private void InternalGetMicMonitoringState()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetMicMonitoringStatePayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    private void InternalSetMicMonitoringState(bool isEnabled)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetMicMonitoringStatePayload(new FlatBufferBuilder(1024), isEnabled);
        SendRequest(payload);
    }

    private void InternalGetMicModuleBypassStates()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetMicModuleBypassStatesPayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    /// <summary>
    /// The array is passed unchanged, in whatever order the caller built it, as
    /// InternalApplyInputAudioStorage does with its eight flags.
    /// </summary>
    private void InternalSetMicModuleBypassStates(bool[] states)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetMicModuleBypassStatesPayload(new FlatBufferBuilder(1024), states);
        SendRequest(payload);
    }

    private void InternalGetMicNoiseSuppressionStates()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetMicNoiseSuppressionStatesPayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    /// <summary>
    /// The two suppressor flags travel together in a single request, so changing one means sending
    /// the current value of the other as well.
    /// </summary>
    private void InternalSetMicNoiseSuppressionStates(bool suppressionOneEnabled, bool suppressionTwoEnabled)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetMicNoiseSuppressionStatesPayload(new FlatBufferBuilder(1024), suppressionOneEnabled, suppressionTwoEnabled);
        SendRequest(payload);
    }

    private void InternalGetMicNoiseSuppression1Level()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetMicNoiseSuppression1LevelPayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    private void InternalSetMicNoiseSuppression1Level(float level)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetMicNoiseSuppression1LevelPayload(new FlatBufferBuilder(1024), level);
        SendRequest(payload);
    }

    private void InternalGetMicNoiseSuppression1LevelName()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetMicNoiseSuppression1LevelNamePayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    /// <summary>
    /// The level is sent as a string name here, while InternalSetMicNoiseSuppression1Level sends a
    /// float for the same suppressor.
    /// </summary>
    private void InternalSetMicNoiseSuppression1LevelName(string level)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetMicNoiseSuppression1LevelNamePayload(new FlatBufferBuilder(1024), level);
        SendRequest(payload);
    }

    private void InternalGetMicNoiseSuppression2LevelName()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetMicNoiseSuppression2LevelNamePayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    private void InternalSetMicNoiseSuppression2LevelName(string level)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetMicNoiseSuppression2LevelNamePayload(new FlatBufferBuilder(1024), level);
        SendRequest(payload);
    }

    private void InternalGetMicMultiBandCompressor()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetMicMultiBandCompressorPayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    /// <summary>
    /// Threshold and makeup are sent together in one request, in that order.
    /// </summary>
    private void InternalSetMicMultiBandCompressor(float thresh, float makeup)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetMicMultiBandCompressorPayload(new FlatBufferBuilder(1024), thresh, makeup);
        SendRequest(payload);
    }

    private void InternalGetMicInputGain()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetMicInputGainPayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    private void InternalSetMicInputGain(float gain)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetMicInputGainPayload(new FlatBufferBuilder(1024), gain);
        SendRequest(payload);
    }

    private void InternalGetMicOutputGain()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetMicOutputGainPayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    private void InternalSetMicOutputGain(float gain)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetMicOutputGainPayload(new FlatBufferBuilder(1024), gain);
        SendRequest(payload);
    }

    private void InternalGetHeadphoneModel()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetHeadphoneModelPayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    /// <summary>
    /// The headphone model is sent as an int, unlike InternalSetSonamiPreset, which sends a string.
    /// </summary>
    private void InternalSetHeadphoneModel(int model)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetHeadphoneModelPayload(new FlatBufferBuilder(1024), model);
        SendRequest(payload);
    }

    private void InternalGetChatSpatialPosition()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetChatSpatialPositionPayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    /// <summary>
    /// Receives the option string that InternalApplyAudioEngineSpatialStorage picked from
    /// CHAT_SPATIAL_POSITION_OPTIONS.
    /// </summary>
    private void InternalSetChatSpatialPosition(string position)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetChatSpatialPositionPayload(new FlatBufferBuilder(1024), position);
        SendRequest(payload);
    }

    private void InternalGetHeadTrackingAzimuth()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetHeadTrackingAzimuthPayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    private void InternalSetHeadTrackingAzimuth(float angle)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetHeadTrackingAzimuthPayload(new FlatBufferBuilder(1024), angle);
        SendRequest(payload);
    }

    private void InternalGetPerChannelFaders()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetPerChannelFadersPayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    /// <summary>
    /// Takes the whole fader array at once, as produced by ToArray in the spatial storage replay,
    /// rather than one channel at a time.
    /// </summary>
    private void InternalSetPerChannelFaders(float[] faders)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetPerChannelFadersPayload(new FlatBufferBuilder(1024), faders);
        SendRequest(payload);
    }

    private void InternalGetLimiterState()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetLimiterStatePayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    private void InternalSetLimiterState(bool enabled)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetLimiterStatePayload(new FlatBufferBuilder(1024), enabled);
        SendRequest(payload);
    }

    private void InternalGetLimiterParameters()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetLimiterParametersPayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }

    /// <summary>
    /// Same pair of values and order as the mic multi-band compressor: threshold first, then
    /// makeup.
    /// </summary>
    private void InternalSetLimiterParameters(float threshold, float makeup)
    {
        var payload = AudioEngineFlatBufferBuilder.CreateSetLimiterParametersPayload(new FlatBufferBuilder(1024), threshold, makeup);
        SendRequest(payload);
    }

    /// <summary>
    /// As with the other getters, the engine's reply is only logged by SendRequest and never
    /// reaches the caller.
    /// </summary>
    private void InternalGetSpatialWidthControl()
    {
        var payload = AudioEngineFlatBufferBuilder.CreateGetSpatialWidthControlPayload(new FlatBufferBuilder(1024));
        SendRequest(payload);
    }
}
