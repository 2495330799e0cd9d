/*
 * Builds the binary request messages for an audio engine, one static method per engine action, and
 * each method returns the finished bytes. Every method works on the caller's FlatBufferBuilder in
 * the same order. Strings or vectors come first, then the action's payload table if there is one,
 * then a Request table holding the action, the payload union tag, the payload offset and sometimes
 * a mode. A Message table then wraps the Request as a union of type Request, FinishMessageBuffer
 * makes the Message the root, and the bytes are read back out of the builder's buffer. No method
 * clears the builder, so its starting state is up to the caller.
 */
namespace BELDATIX.IPC.Commons;

using AudioEngine;
using Google.FlatBuffers;
using System;

/// <summary>
/// Holds no fields and only static methods, so nothing carries over between calls. The builder
/// argument is the only state any method touches, and calls that share one builder have to run one
/// after another because each writes into it step by step.
/// </summary>
public class AudioEngineFlatBufferBuilder
{
    /// <summary>
    /// Builds the plainest request shape: action GetVersionInfo, payload tag NONE, no payload
    /// offset and no mode field. Because AddMode is never called, a reader of the Request sees the
    /// schema default for the mode.
    /// </summary>
    public static byte[] CreateGetVersionInfoPayload(FlatBufferBuilder builder)
    {
        // Nothing has to be built before the Request here. Methods with a payload must end their
        // payload table first, because FlatBuffers allows only one table under construction at a
        // time.
        Request.StartRequest(builder);
        // The action is qualified as AudioEngine.Action so that it cannot clash with the
        // System.Action delegate type, which the using System directive also brings into scope.
        Request.AddAction(builder, AudioEngine.Action.GetVersionInfo);
        // NONE is the union tag for no payload, which is why AddPayload is skipped. A reader that
        // follows the tag finds no payload table to read.
        Request.AddPayloadType(builder, RequestPayload.NONE);
        // EndRequest closes the table and returns its offset. The Value of that offset is the
        // plain integer that the Message content field needs.
        var request = Request.EndRequest(builder);

        // The Message can start only after EndRequest, because the Request must be complete before
        // its offset can be stored in another table.
        Message.StartMessage(builder);
        // Content is also a union, so its type tag Request is what tells a reader to treat the
        // offset added next as a Request table.
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        // Writes the root offset that points at the Message. Without this step, GetRootAsMessage
        // below would not find the Message at the front of the data.
        Message.FinishMessageBuffer(builder, message);
        // GetRootAsMessage wraps the builder's own DataBuffer, so the ByteBuffer reached through
        // it is that same buffer. The builder fills its buffer from the back toward the front.
        // ToSizedArray returns the bytes from the buffer's current position to its end, which
        // after finishing are exactly this message, root offset included.
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a StartEngine request whose EnableState payload carries isMicOnly in its Enabled
    /// field, with the mode set to the constant Async. Example: isMicOnly = true gives Enabled true
    /// under payload tag EnableState with mode Async, and isMicOnly = false changes only the
    /// Enabled value.
    /// </summary>
    public static byte[] CreateStartEnginePayload(FlatBufferBuilder builder, bool isAsync, bool isMicOnly)
    {
        // The payload table is started and ended before StartRequest. FlatBuffers forbids opening
        // a second table while one is open, and the Request needs the payload's finished offset.
        EnableState.StartEnableState(builder);
        // If the value equals the field's schema default, the builder leaves the field out unless
        // ForceDefaults is set. A reader then gets the default, which is the same value, so both
        // true and false arrive intact.
        EnableState.AddEnabled(builder, isMicOnly);
        var enableState = EnableState.EndEnableState(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.StartEngine);
        // The tag and the offset must agree. EnableState tells a reader to interpret the offset
        // passed to AddPayload as an EnableState table, and a mismatched tag would make it read
        // that table under the wrong layout.
        Request.AddPayloadType(builder, RequestPayload.EnableState);
        Request.AddPayload(builder, enableState.Value);
        // The constant Async is written whatever the arguments are.
        Request.AddMode(builder, RequestMode.Async);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// The request has no payload. Its mode depends only on isAsync: true writes Async and false
    /// writes Sync.
    /// </summary>
    public static byte[] CreateStopEnginePayload(FlatBufferBuilder builder, bool isAsync)
    {
        // Nothing is built before StartRequest here, because this request has no payload table.
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.StopEngine);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        // The mapping is that true gives RequestMode.Async and false gives RequestMode.Sync.
        Request.AddMode(builder, isAsync ? RequestMode.Async : RequestMode.Sync);
        var request = Request.EndRequest(builder);

        // The Message wrapping, finishing and byte extraction that follow are the same steps as in
        // every other builder in this class.
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds an EnableAllEndpoints request with no payload and a mode chosen by isAsync. Example:
    /// isAsync = true writes action EnableAllEndpoints, tag NONE and mode Async, and isAsync =
    /// false writes the same request with mode Sync.
    /// </summary>
    public static byte[] CreateEnableAllEndpointsPayload(FlatBufferBuilder builder, bool isAsync)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.EnableAllEndpoints);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        Request.AddMode(builder, isAsync ? RequestMode.Async : RequestMode.Sync);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Has the same layout as the enable builder above and differs only in the action
    /// DisableAllEndpoints. isAsync picks Async when true and Sync when false, so for the same flag
    /// both builders produce messages of the same shape.
    /// </summary>
    public static byte[] CreateDisableAllEndpointsPayload(FlatBufferBuilder builder, bool isAsync)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.DisableAllEndpoints);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        Request.AddMode(builder, isAsync ? RequestMode.Async : RequestMode.Sync);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Takes no arguments beyond the builder, so the message is fixed: action StartMeterPolling,
    /// tag NONE, mode Async. Builders in the same starting state produce identical bytes on every
    /// call.
    /// </summary>
    public static byte[] CreateStartMeterPollingPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.StartMeterPolling);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        Request.AddMode(builder, RequestMode.Async);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Mirrors the start builder with action StopMeterPolling. The mode is also fixed at Async, so
    /// the pair differs only in the action value.
    /// </summary>
    public static byte[] CreateStopMeterPollingPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.StopMeterPolling);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        Request.AddMode(builder, RequestMode.Async);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetMicOnlyMode request with the same EnableState payload shape as the start-engine
    /// request, filled straight from enabled, and a fixed Async mode. Example: enabled = false
    /// gives Enabled false under payload tag EnableState with action SetMicOnlyMode.
    /// </summary>
    public static byte[] CreateSetMicOnlyMode(FlatBufferBuilder builder, bool enabled)
    {
        EnableState.StartEnableState(builder);
        EnableState.AddEnabled(builder, enabled);
        var enableState = EnableState.EndEnableState(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetMicOnlyMode);
        Request.AddPayloadType(builder, RequestPayload.EnableState);
        Request.AddPayload(builder, enableState.Value);
        Request.AddMode(builder, RequestMode.Async);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Query form with action GetOutputDeviceName, tag NONE and no mode. The method takes no device
    /// name, so the message carries only the action and the tag.
    /// </summary>
    public static byte[] CreateGetOutputDeviceNamePayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetOutputDeviceName);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetOutputDeviceName request whose DeviceName payload holds outputDeviceName as a
    /// FlatBuffers string: UTF-8 bytes after a 4-byte length, followed by a zero byte. Example:
    /// "Speakers" takes 4 length bytes, 8 text bytes and 1 zero byte before alignment padding. No
    /// mode is written.
    /// </summary>
    public static byte[] CreateSetOutputDeviceNamePayload(FlatBufferBuilder builder, string outputDeviceName)
    {
        // The string goes in first because string bytes cannot be written while a table is open.
        // The offset it returns is then stored in the table's Name field.
        var deviceName = builder.CreateString(outputDeviceName);
        DeviceName.StartDeviceName(builder);
        DeviceName.AddName(builder, deviceName);
        // The Value of this offset is what AddPayload stores below, paired with the DeviceName
        // tag.
        var deviceNameOffset = DeviceName.EndDeviceName(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetOutputDeviceName);
        Request.AddPayloadType(builder, RequestPayload.DeviceName);
        Request.AddPayload(builder, deviceNameOffset.Value);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Query form with action GetChatOutputDeviceName. It differs from the output-device query only
    /// in the action value.
    /// </summary>
    public static byte[] CreateGetChatOutputDeviceNamePayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetChatOutputDeviceName);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Uses the same DeviceName payload as the output-device setter, with the action
    /// SetChatOutputDeviceName. Since the payload types match, the action alone tells the two
    /// requests apart.
    /// </summary>
    public static byte[] CreateSetChatOutputDeviceNamePayload(FlatBufferBuilder builder, string outputDeviceName)
    {
        var deviceName = builder.CreateString(outputDeviceName);
        DeviceName.StartDeviceName(builder);
        DeviceName.AddName(builder, deviceName);
        var deviceNameOffset = DeviceName.EndDeviceName(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetChatOutputDeviceName);
        Request.AddPayloadType(builder, RequestPayload.DeviceName);
        Request.AddPayload(builder, deviceNameOffset.Value);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Sends outputDeviceName in a DeviceName payload under action
    /// SetAndWaitForOutputDeviceAvailable, with no mode. The method itself does no waiting and
    /// returns as soon as the bytes are built.
    /// </summary>
    public static byte[] CreateSetOutputDeviceNameAndWaitForDeviceAvailablePayload(FlatBufferBuilder builder, string outputDeviceName)
    {
        var deviceName = builder.CreateString(outputDeviceName);
        DeviceName.StartDeviceName(builder);
        DeviceName.AddName(builder, deviceName);
        var deviceNameOffset = DeviceName.EndDeviceName(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetAndWaitForOutputDeviceAvailable);
        Request.AddPayloadType(builder, RequestPayload.DeviceName);
        Request.AddPayload(builder, deviceNameOffset.Value);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Reuses the DeviceName table to carry a search keyword instead of a device name. The keyword
    /// goes into the Name field under tag DeviceName, with action
    /// SetEngineStopFallbackOutputDeviceSearchKeyword. It is written exactly as given, and nothing
    /// here trims or validates it.
    /// </summary>
    public static byte[] CreateSetEngineStopFallbackOutputDeviceNameKeywordPayload(FlatBufferBuilder builder, string keyword)
    {
        var keywordOffset = builder.CreateString(keyword);
        DeviceName.StartDeviceName(builder);
        DeviceName.AddName(builder, keywordOffset);
        var deviceNameOffset = DeviceName.EndDeviceName(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetEngineStopFallbackOutputDeviceSearchKeyword);
        Request.AddPayloadType(builder, RequestPayload.DeviceName);
        Request.AddPayload(builder, deviceNameOffset.Value);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// A setter with no payload. No device is named in the message, only action
    /// SetOutputDeviceFromOSDefault, tag NONE and mode Sync. It is the only builder in this class
    /// that writes Sync regardless of its arguments.
    /// </summary>
    public static byte[] CreateSetOutputDeviceFromOSDefaultPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetOutputDeviceFromOSDefault);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        Request.AddMode(builder, RequestMode.Sync);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Query form with action GetInputDeviceName and no mode, the input counterpart of the
    /// output-device query.
    /// </summary>
    public static byte[] CreateGetInputDeviceNamePayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetInputDeviceName);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Input counterpart of the output-device setter. micDeviceName is written as a string, placed
    /// in a DeviceName table's Name field and sent under action SetInputDeviceName with no mode.
    /// </summary>
    public static byte[] CreateSetInputDeviceNamePayload(FlatBufferBuilder builder, string micDeviceName)
    {
        // As with the other string payloads, the string comes before StartDeviceName so that no
        // table is open while its bytes are written.
        var deviceName = builder.CreateString(micDeviceName);
        DeviceName.StartDeviceName(builder);
        DeviceName.AddName(builder, deviceName);
        var deviceNameOffset = DeviceName.EndDeviceName(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetInputDeviceName);
        Request.AddPayloadType(builder, RequestPayload.DeviceName);
        Request.AddPayload(builder, deviceNameOffset.Value);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Input counterpart of the set-and-wait output builder. inputDeviceName travels in a
    /// DeviceName payload under action SetAndWaitForInputDeviceAvailable, and the method returns
    /// without waiting.
    /// </summary>
    public static byte[] CreateSetInputDeviceNameAndWaitForDeviceAvailablePayload(FlatBufferBuilder builder, string inputDeviceName)
    {
        var deviceName = builder.CreateString(inputDeviceName);
        DeviceName.StartDeviceName(builder);
        DeviceName.AddName(builder, deviceName);
        var deviceNameOffset = DeviceName.EndDeviceName(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetAndWaitForInputDeviceAvailable);
        Request.AddPayloadType(builder, RequestPayload.DeviceName);
        Request.AddPayload(builder, deviceNameOffset.Value);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Query form with action GetSpatialState, tag NONE and no mode.
    /// </summary>
    public static byte[] CreateGetSpatialStatePayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetSpatialState);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetSpatialState request whose EnableState payload carries isEnable. No mode is
    /// written, unlike the start-engine and mic-only builders, which also use EnableState. Example:
    /// isEnable = true gives Enabled true, tag EnableState and action SetSpatialState.
    /// </summary>
    public static byte[] CreateSetSpatialStatePayload(FlatBufferBuilder builder, bool isEnable)
    {
        EnableState.StartEnableState(builder);
        EnableState.AddEnabled(builder, isEnable);
        var enableState = EnableState.EndEnableState(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetSpatialState);
        Request.AddPayloadType(builder, RequestPayload.EnableState);
        Request.AddPayload(builder, enableState.Value);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Query form with action GetChatSpatialState. Only the action separates it from the
    /// spatial-state query above.
    /// </summary>
    public static byte[] CreateGetChatSpatialStatePayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetChatSpatialState);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Same as the spatial-state setter, with action SetChatSpatialState. isEnable goes unchanged
    /// into EnableState.Enabled, and no mode is written.
    /// </summary>
    public static byte[] CreateSetChatSpatialStatePayload(FlatBufferBuilder builder, bool isEnable)
    {
        EnableState.StartEnableState(builder);
        EnableState.AddEnabled(builder, isEnable);
        var enableState = EnableState.EndEnableState(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetChatSpatialState);
        Request.AddPayloadType(builder, RequestPayload.EnableState);
        Request.AddPayload(builder, enableState.Value);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Query form with action GetSonamiPreset and no payload.
    /// </summary>
    public static byte[] CreateGetSonamiPresetPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetSonamiPreset);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetSonamiPreset request. preset is written as a string first and stored in a
    /// SonamiPreset table's Preset field, and that table becomes the payload under tag
    /// SonamiPreset. No mode is written, and the text is passed through unchanged.
    /// </summary>
    public static byte[] CreateSetSonamiPresetPayload(FlatBufferBuilder builder, string preset)
    {
        var presetOffset = builder.CreateString(preset);
        SonamiPreset.StartSonamiPreset(builder);
        SonamiPreset.AddPreset(builder, presetOffset);
        var sonamiPreset = SonamiPreset.EndSonamiPreset(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetSonamiPreset);
        Request.AddPayloadType(builder, RequestPayload.SonamiPreset);
        Request.AddPayload(builder, sonamiPreset.Value);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetOutputEQState, tag NONE and no mode.
    /// </summary>
    public static byte[] CreateGetOutputEQStatePayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetOutputEQState);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetOutputEQState request whose EnableState payload carries isEnable, with no mode.
    /// Example: isEnable = false yields Enabled false under tag EnableState.
    /// </summary>
    public static byte[] CreateSetOutputEQStatePayload(FlatBufferBuilder builder, bool isEnable)
    {
        EnableState.StartEnableState(builder);
        EnableState.AddEnabled(builder, isEnable);
        var enableState = EnableState.EndEnableState(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetOutputEQState);
        Request.AddPayloadType(builder, RequestPayload.EnableState);
        Request.AddPayload(builder, enableState.Value);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Unlike most queries, this one carries a payload: an EQGains table with only BandCount set
    /// and no Gains vector, sent under action GetOutputEQGains and tag EQGains. Example: bandCount
    /// = 10 writes BandCount 10 and leaves Gains absent, so a reader sees no gains vector at all.
    /// </summary>
    public static byte[] CreateGetOutputEQGainsPayload(FlatBufferBuilder builder, int bandCount)
    {
        EQGains.StartEQGains(builder);
        EQGains.AddBandCount(builder, bandCount);
        // The local named request holds the EQGains table offset, not a Request. request2 below is
        // the Request table that the Message wraps.
        var request = EQGains.EndEQGains(builder);
    
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetOutputEQGains);
        Request.AddPayloadType(builder, RequestPayload.EQGains);
        Request.AddPayload(builder, request.Value);
        var request2 = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request2.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetOutputEQGains request whose EQGains payload carries both bandCount and the gains
    /// vector. The two are written independently with no check between them. For example, bandCount
    /// = 10 with a 5-element array writes BandCount 10 and a 5-float vector, exactly as given.
    /// </summary>
    public static byte[] CreateSetOutputEQGainsPayload(FlatBufferBuilder builder, int bandCount, float[] gains)
    {
        // A float vector is stored as a 4-byte count followed by 4 bytes per element, so 10 gains
        // take 44 bytes. Like a string, it has to be finished before StartEQGains opens the table.
        var gainsVector = EQGains.CreateGainsVector(builder, gains);
        EQGains.StartEQGains(builder);
        EQGains.AddBandCount(builder, bandCount);
        // AddGains stores only the offset of the vector built above, so the vector's contents are
        // already fixed at this point.
        EQGains.AddGains(builder, gainsVector);
        var request = EQGains.EndEQGains(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetOutputEQGains);
        Request.AddPayloadType(builder, RequestPayload.EQGains);
        Request.AddPayload(builder, request.Value);
        var request2 = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request2.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Input counterpart of the output gains query: an EQGains payload with only BandCount, under
    /// action GetInputEQGains. The locals request and request2 play the same roles as there,
    /// holding the payload offset and the Request offset.
    /// </summary>
    public static byte[] CreateGetInputEQGainsPayload(FlatBufferBuilder builder, int bandCount)
    {
        EQGains.StartEQGains(builder);
        EQGains.AddBandCount(builder, bandCount);
        var request = EQGains.EndEQGains(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetInputEQGains);
        Request.AddPayloadType(builder, RequestPayload.EQGains);
        Request.AddPayload(builder, request.Value);
        var request2 = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request2.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Input counterpart of the output gains setter, under action SetInputEQGains. bandCount and
    /// the gains vector again go in side by side, each exactly as passed.
    /// </summary>
    public static byte[] CreateSetInputEQGainsPayload(FlatBufferBuilder builder, int bandCount, float[] gains)
    {
        // The gains vector is created before the EQGains table because its offset must exist
        // before AddGains can reference it.
        var gainsVector = EQGains.CreateGainsVector(builder, gains);
        EQGains.StartEQGains(builder);
        EQGains.AddBandCount(builder, bandCount);
        EQGains.AddGains(builder, gainsVector);
        var request = EQGains.EndEQGains(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetInputEQGains);
        Request.AddPayloadType(builder, RequestPayload.EQGains);
        Request.AddPayload(builder, request.Value);
        var request2 = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request2.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetMicMonitoringState and no payload.
    /// </summary>
    public static byte[] CreateGetMicMonitoringStatePayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetMicMonitoringState);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetMicMonitoringState request with an EnableState payload taken from isEnable, and
    /// no mode.
    /// </summary>
    public static byte[] CreateSetMicMonitoringStatePayload(FlatBufferBuilder builder, bool isEnable)
    {
        EnableState.StartEnableState(builder);
        EnableState.AddEnabled(builder, isEnable);
        var enableState = EnableState.EndEnableState(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetMicMonitoringState);
        Request.AddPayloadType(builder, RequestPayload.EnableState);
        Request.AddPayload(builder, enableState.Value);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetMicModuleBypassStates and no payload.
    /// </summary>
    public static byte[] CreateGetMicModuleBypassStatesPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetMicModuleBypassStates);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetMicModuleBypassStates request whose payload holds states as a bool vector, one
    /// entry per array element in the same order. FlatBuffers stores each bool as one byte after
    /// the 4-byte count, so 6 states take 10 bytes before padding. An empty array produces a vector
    /// of length zero.
    /// </summary>
    public static byte[] CreateSetMicModuleBypassStatesPayload(FlatBufferBuilder builder, bool[] states)
    {
        var statesVector = MicModuleBypassStates.CreateStatesVector(builder, states);
        MicModuleBypassStates.StartMicModuleBypassStates(builder);
        MicModuleBypassStates.AddStates(builder, statesVector);
        // request holds the payload table offset, and the Request itself ends up in request2.
        var request = MicModuleBypassStates.EndMicModuleBypassStates(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetMicModuleBypassStates);
        Request.AddPayloadType(builder, RequestPayload.MicModuleBypassStates);
        Request.AddPayload(builder, request.Value);
        var request2 = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request2.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetMicNoiseSuppressionStates and no payload.
    /// </summary>
    public static byte[] CreateGetMicNoiseSuppressionStatesPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetMicNoiseSuppressionStates);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetMicNoiseSuppressionStates request whose payload has two separate bool fields:
    /// suppressionOneEnabled goes to Suppression1Enabled and suppressionTwoEnabled to
    /// Suppression2Enabled. Example: (true, false) writes Suppression1Enabled true and
    /// Suppression2Enabled false. No mode is written.
    /// </summary>
    public static byte[] CreateSetMicNoiseSuppressionStatesPayload(FlatBufferBuilder builder, bool suppressionOneEnabled, bool suppressionTwoEnabled)
    {
        MicNoiseSuppressionStates.StartMicNoiseSuppressionStates(builder);
        MicNoiseSuppressionStates.AddSuppression1Enabled(builder, suppressionOneEnabled);
        MicNoiseSuppressionStates.AddSuppression2Enabled(builder, suppressionTwoEnabled);
        var request = MicNoiseSuppressionStates.EndMicNoiseSuppressionStates(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetMicNoiseSuppressionStates);
        Request.AddPayloadType(builder, RequestPayload.MicNoiseSuppressionStates);
        Request.AddPayload(builder, request.Value);
        var request2 = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request2.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetMicNoiseSuppression1Level and no payload.
    /// </summary>
    public static byte[] CreateGetMicNoiseSuppression1LevelPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetMicNoiseSuppression1Level);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetMicNoiseSuppression1Level request whose MicNoiseSuppressionLevel payload holds
    /// level as a float, written as given with no range check here.
    /// </summary>
    public static byte[] CreateSetMicNoiseSuppression1LevelPayload(FlatBufferBuilder builder, float level)
    {
        MicNoiseSuppressionLevel.StartMicNoiseSuppressionLevel(builder);
        MicNoiseSuppressionLevel.AddLevel(builder, level);
        var request = MicNoiseSuppressionLevel.EndMicNoiseSuppressionLevel(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetMicNoiseSuppression1Level);
        Request.AddPayloadType(builder, RequestPayload.MicNoiseSuppressionLevel);
        Request.AddPayload(builder, request.Value);
        var request2 = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request2.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetMicNoiseSuppression1LevelName, the name-based companion of the
    /// numeric level query.
    /// </summary>
    public static byte[] CreateGetMicNoiseSuppression1LevelNamePayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetMicNoiseSuppression1LevelName);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetMicNoiseSuppression1LevelName request. level is a string, so it is written first
    /// and then stored in a MicNoiseSuppressionLevelName table's Name field under tag
    /// MicNoiseSuppressionLevelName.
    /// </summary>
    public static byte[] CreateSetMicNoiseSuppression1LevelNamePayload(FlatBufferBuilder builder, string level)
    {
        var levelName = builder.CreateString(level);
        MicNoiseSuppressionLevelName.StartMicNoiseSuppressionLevelName(builder);
        MicNoiseSuppressionLevelName.AddName(builder, levelName);
        var request = MicNoiseSuppressionLevelName.EndMicNoiseSuppressionLevelName(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetMicNoiseSuppression1LevelName); 
        Request.AddPayloadType(builder, RequestPayload.MicNoiseSuppressionLevelName);
        Request.AddPayload(builder, request.Value);
        var request2 = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request2.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Query form with action GetMicNoiseSuppression2LevelName.
    /// </summary>
    public static byte[] CreateGetMicNoiseSuppression2LevelNamePayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetMicNoiseSuppression2LevelName);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Uses the same MicNoiseSuppressionLevelName payload as the first suppressor's name setter, so
    /// only the action SetMicNoiseSuppression2LevelName decides which suppressor the name is for.
    /// </summary>
    public static byte[] CreateSetMicNoiseSuppression2LevelNamePayload(FlatBufferBuilder builder, string level)
    {
        var levelName = builder.CreateString(level);
        MicNoiseSuppressionLevelName.StartMicNoiseSuppressionLevelName(builder);
        MicNoiseSuppressionLevelName.AddName(builder, levelName);
        var request = MicNoiseSuppressionLevelName.EndMicNoiseSuppressionLevelName(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetMicNoiseSuppression2LevelName);
        Request.AddPayloadType(builder, RequestPayload.MicNoiseSuppressionLevelName);
        Request.AddPayload(builder, request.Value);
        var request2 = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request2.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Query form with action GetMicMultiBandCompressor.
    /// </summary>
    public static byte[] CreateGetMicMultiBandCompressorPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetMicMultiBandCompressor);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetMicMultiBandCompressor request: thresh goes to the Threshold field and makeup to
    /// Makeup, both floats written as given. Example: thresh = -20 and makeup = 3 store -20 and 3
    /// unchanged. No mode is written.
    /// </summary>
    public static byte[] CreateSetMicMultiBandCompressorPayload(FlatBufferBuilder builder, float thresh, float makeup)
    {
        MicMultiBandCompressor.StartMicMultiBandCompressor(builder);
        MicMultiBandCompressor.AddThreshold(builder, thresh);
        MicMultiBandCompressor.AddMakeup(builder, makeup);
        var request = MicMultiBandCompressor.EndMicMultiBandCompressor(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetMicMultiBandCompressor);
        Request.AddPayloadType(builder, RequestPayload.MicMultiBandCompressor);
        Request.AddPayload(builder, request.Value);
        var request2 = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request2.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetMicInputGain.
    /// </summary>
    public static byte[] CreateGetMicInputGainPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetMicInputGain);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetMicInputGain request whose MicGain payload holds gain. The output-gain setter
    /// uses the same table type, so the action tells the two apart.
    /// </summary>
    public static byte[] CreateSetMicInputGainPayload(FlatBufferBuilder builder, float gain)
    {
        MicGain.StartMicGain(builder);
        MicGain.AddGain(builder, gain);
        var request = MicGain.EndMicGain(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetMicInputGain);
        Request.AddPayloadType(builder, RequestPayload.MicGain);
        Request.AddPayload(builder, request.Value);
        var request2 = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request2.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Query form with action GetMicOutputGain.
    /// </summary>
    public static byte[] CreateGetMicOutputGainPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetMicOutputGain);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Builds a SetMicOutputGain request with the MicGain payload it shares with the input-gain
    /// setter. gain is stored as given under tag MicGain.
    /// </summary>
    public static byte[] CreateSetMicOutputGainPayload(FlatBufferBuilder builder, float gain)
    {
        MicGain.StartMicGain(builder);
        MicGain.AddGain(builder, gain);
        var request = MicGain.EndMicGain(builder);
    
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetMicOutputGain);
        Request.AddPayloadType(builder, RequestPayload.MicGain);
        Request.AddPayload(builder, request.Value);
        var request2 = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request2.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetHeadphoneModel.
    /// </summary>
    public static byte[] CreateGetHeadphoneModelPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetHeadphoneModel);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Builds a SetHeadphoneModel request whose HeadphoneModel payload holds model as a plain int.
    /// No mapping or range check happens here, so 3 is stored as 3.
    /// </summary>
    public static byte[] CreateSetHeadphoneModelPayload(FlatBufferBuilder builder, int model)
    {
        HeadphoneModel.StartHeadphoneModel(builder);
        HeadphoneModel.AddModel(builder, model);
        var request = HeadphoneModel.EndHeadphoneModel(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetHeadphoneModel);
        Request.AddPayloadType(builder, RequestPayload.HeadphoneModel);
        Request.AddPayload(builder, request.Value);
        var request2 = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request2.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Query form with action GetChatSpatialPosition.
    /// </summary>
    public static byte[] CreateGetChatSpatialPositionPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetChatSpatialPosition);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetChatSpatialPosition request. position is a string placed in a
    /// ChatSpatialPosition table's Position field, and it is written before the table is opened, as
    /// FlatBuffers requires.
    /// </summary>
    public static byte[] CreateSetChatSpatialPositionPayload(FlatBufferBuilder builder, string position)
    {
        var positionOffset = builder.CreateString(position);
        ChatSpatialPosition.StartChatSpatialPosition(builder);
        ChatSpatialPosition.AddPosition(builder, positionOffset);
        var chatSpatialPosition = ChatSpatialPosition.EndChatSpatialPosition(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetChatSpatialPosition);
        Request.AddPayloadType(builder, RequestPayload.ChatSpatialPosition);
        Request.AddPayload(builder, chatSpatialPosition.Value);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Query form with action GetHeadtrackingAzimuth. The action spells it Headtracking, while the
    /// method name uses HeadTracking.
    /// </summary>
    public static byte[] CreateGetHeadTrackingAzimuthPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetHeadtrackingAzimuth);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetHeadtrackingAzimuth request whose payload holds angle in the Angle field. The
    /// float is not wrapped or clamped here, so 370 is sent as 370 and -10 as -10.
    /// </summary>
    public static byte[] CreateSetHeadTrackingAzimuthPayload(FlatBufferBuilder builder, float angle)
    {
        HeadtrackingAzimuth.StartHeadtrackingAzimuth(builder);
        HeadtrackingAzimuth.AddAngle(builder, angle);
        var request = HeadtrackingAzimuth.EndHeadtrackingAzimuth(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetHeadtrackingAzimuth);
        Request.AddPayloadType(builder, RequestPayload.HeadtrackingAzimuth);
        Request.AddPayload(builder, request.Value);
        var request2 = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request2.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Query form with action GetPerChannelFaders.
    /// </summary>
    public static byte[] CreateGetPerChannelFadersPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetPerChannelFaders);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Builds a SetPerChannelFaders request whose payload holds faders as a float vector in array
    /// order. Example: 8 faders give a 4-byte count plus 32 bytes of values. The array length is
    /// not checked against any channel count here.
    /// </summary>
    public static byte[] CreateSetPerChannelFadersPayload(FlatBufferBuilder builder, float[] faders)
    {
        var faderVector = PerChannelFaders.CreateFadersVector(builder, faders);
        PerChannelFaders.StartPerChannelFaders(builder);
        PerChannelFaders.AddFaders(builder, faderVector);
        var request = PerChannelFaders.EndPerChannelFaders(builder);
    
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetPerChannelFaders);
        Request.AddPayloadType(builder, RequestPayload.PerChannelFaders);
        Request.AddPayload(builder, request.Value);
        var request2 = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request2.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetLimiterState.
    /// </summary>
    public static byte[] CreateGetLimiterStatePayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetLimiterState);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetLimiterState request with an EnableState payload from enabled, and no mode.
    /// </summary>
    public static byte[] CreateSetLimiterStatePayload(FlatBufferBuilder builder, bool enabled)
    {
        EnableState.StartEnableState(builder);
        EnableState.AddEnabled(builder, enabled);
        var enableState = EnableState.EndEnableState(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetLimiterState);
        Request.AddPayloadType(builder, RequestPayload.EnableState);
        Request.AddPayload(builder, enableState.Value);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetLimiterParameters.
    /// </summary>
    public static byte[] CreateGetLimiterParametersPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetLimiterParameters);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetLimiterParameters request, with threshold and makeup going into the
    /// LimiterParameters table's Threshold and Makeup fields. The input-limiter setter uses the
    /// same table type, so the action SetLimiterParameters is what marks this one.
    /// </summary>
    public static byte[] CreateSetLimiterParametersPayload(FlatBufferBuilder builder, float threshold, float makeup)
    {
        LimiterParameters.StartLimiterParameters(builder);
        LimiterParameters.AddThreshold(builder, threshold);
        LimiterParameters.AddMakeup(builder, makeup);
        var request = LimiterParameters.EndLimiterParameters(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetLimiterParameters);
        Request.AddPayloadType(builder, RequestPayload.LimiterParameters);
        Request.AddPayload(builder, request.Value);
        var request2 = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request2.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Query form with action GetSpatialWidthControl.
    /// </summary>
    public static byte[] CreateGetSpatialWidthControlPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetSpatialWidthControl);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetSpatialWidthControl request with frontWidth in FrontWidth and rearWidth in
    /// RearWidth, both floats stored as given. Swapping the arguments would swap the fields, since
    /// both are floats and the compiler cannot tell them apart.
    /// </summary>
    public static byte[] CreateSetSpatialWidthControlPayload(FlatBufferBuilder builder, float frontWidth, float rearWidth)
    {
        SpatialWidthControl.StartSpatialWidthControl(builder);
        SpatialWidthControl.AddFrontWidth(builder, frontWidth);
        SpatialWidthControl.AddRearWidth(builder, rearWidth);
        var request = SpatialWidthControl.EndSpatialWidthControl(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetSpatialWidthControl);
        Request.AddPayloadType(builder, RequestPayload.SpatialWidthControl);
        Request.AddPayload(builder, request.Value);
        var request2 = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request2.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Query form with action GetPreGainVolume.
    /// </summary>
    public static byte[] CreateGetPreGainVolumePayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetPreGainVolume);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Builds a SetPreGainVolume request whose PreGainVolume payload holds volume, unscaled and
    /// unchecked.
    /// </summary>
    public static byte[] CreateSetPreGainVolumePayload(FlatBufferBuilder builder, float volume)
    {
        PreGainVolume.StartPreGainVolume(builder);
        PreGainVolume.AddVolume(builder, volume);
        var request = PreGainVolume.EndPreGainVolume(builder);
    
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetPreGainVolume);
        Request.AddPayloadType(builder, RequestPayload.PreGainVolume);
        Request.AddPayload(builder, request.Value);
        var request2 = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request2.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Query form with action GetBassBoostGain.
    /// </summary>
    public static byte[] CreateGetBassBoostGainPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetBassBoostGain);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Builds a SetBassBoostGain request whose BassBoostGain payload holds gain as passed.
    /// </summary>
    public static byte[] CreateSetBassBoostGainPayload(FlatBufferBuilder builder, float gain)
    {
        BassBoostGain.StartBassBoostGain(builder);
        BassBoostGain.AddGain(builder, gain);
        var request = BassBoostGain.EndBassBoostGain(builder);
    
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetBassBoostGain);
        Request.AddPayloadType(builder, RequestPayload.BassBoostGain);
        Request.AddPayload(builder, request.Value);
        var request2 = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request2.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetOutputParametricEQState.
    /// </summary>
    public static byte[] CreateGetOutputParametricEQStatePayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetOutputParametricEQState);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
        
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetOutputParametricEQState request with an EnableState payload from enabled. This
    /// on/off switch is separate from the settings request further down.
    /// </summary>
    public static byte[] CreateSetOutputParametricEQStatePayload(FlatBufferBuilder builder, bool enabled)
    {
        EnableState.StartEnableState(builder);
        EnableState.AddEnabled(builder, enabled);
        var enableState = EnableState.EndEnableState(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetOutputParametricEQState);
        Request.AddPayloadType(builder, RequestPayload.EnableState);
        Request.AddPayload(builder, enableState.Value);
        var request = Request.EndRequest(builder);
        
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetOutputParametricEQSettings.
    /// </summary>
    public static byte[] CreateGetOutputParametricEQSettingsPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetOutputParametricEQSettings);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
        
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetOutputParametricEQSettings request carrying four separate vectors: freqs,
    /// bandWidths and gains as floats, and types as ints. Nothing here ties their lengths together.
    /// For example, 5 freqs, 5 widths, 5 gains and 5 types produce four 5-element vectors, and
    /// unequal arrays are written unequal.
    /// </summary>
    public static byte[] CreateSetOutputParametricEQSettingsPayload(FlatBufferBuilder builder, float[] freqs, float[] bandWidths, float[] gains, int[] types)
    {
        // Each vector must be complete before the next one starts, and all of them before
        // StartParametricEQSettings, since FlatBuffers allows only one vector or table under
        // construction at a time.
        var freqOffset = ParametricEQSettings.CreateFreqsVector(builder, freqs);
        var bandWidthOffset = ParametricEQSettings.CreateBandWidthsVector(builder, bandWidths);
        var gainOffset = ParametricEQSettings.CreateGainsVector(builder, gains);
        var typeOffset = ParametricEQSettings.CreateTypesVector(builder, types);
        // The order of the Add calls does not change meaning, because a reader finds each field
        // through the table's vtable rather than by position.
        ParametricEQSettings.StartParametricEQSettings(builder);
        ParametricEQSettings.AddFreqs(builder, freqOffset);
        ParametricEQSettings.AddBandWidths(builder, bandWidthOffset);
        ParametricEQSettings.AddGains(builder, gainOffset);
        ParametricEQSettings.AddTypes(builder, typeOffset);
        var parametricEQSettings = ParametricEQSettings.EndParametricEQSettings(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetOutputParametricEQSettings);
        Request.AddPayloadType(builder, RequestPayload.ParametricEQSettings);
        Request.AddPayload(builder, parametricEQSettings.Value);
        var request = Request.EndRequest(builder);
        
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetInputParametricEQSettings.
    /// </summary>
    public static byte[] CreateGetInputParametricEQSettingsPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetInputParametricEQSettings);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
        
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Input counterpart of the output settings setter. It uses the same ParametricEQSettings table
    /// and four unchecked vectors, under action SetInputParametricEQSettings.
    /// </summary>
    public static byte[] CreateSetInputParametricEQSettingsPayload(FlatBufferBuilder builder, float[] freqs, float[] bandWidths, float[] gains, int[] types)
    {
        var freqOffset = ParametricEQSettings.CreateFreqsVector(builder, freqs);
        var bandWidthOffset = ParametricEQSettings.CreateBandWidthsVector(builder, bandWidths);
        var gainOffset = ParametricEQSettings.CreateGainsVector(builder, gains);
        var typeOffset = ParametricEQSettings.CreateTypesVector(builder, types);
        ParametricEQSettings.StartParametricEQSettings(builder);
        ParametricEQSettings.AddFreqs(builder, freqOffset);
        ParametricEQSettings.AddBandWidths(builder, bandWidthOffset);
        ParametricEQSettings.AddGains(builder, gainOffset);
        ParametricEQSettings.AddTypes(builder, typeOffset);
        var parametricEQSettings = ParametricEQSettings.EndParametricEQSettings(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetInputParametricEQSettings);
        Request.AddPayloadType(builder, RequestPayload.ParametricEQSettings);
        Request.AddPayload(builder, parametricEQSettings.Value);
        // Here request holds the Request offset, unlike the EQ gains builders, where request names
        // the payload.
        var request = Request.EndRequest(builder);
        
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetUpmixState.
    /// </summary>
    public static byte[] CreateGetUpmixStatePayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetUpmixState);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetUpmixState request whose EnableState payload carries isEnabled. No mode is
    /// written.
    /// </summary>
    public static byte[] CreateSetUpmixStatePayload(FlatBufferBuilder builder, bool isEnabled)
    {
        EnableState.StartEnableState(builder);
        EnableState.AddEnabled(builder, isEnabled);
        var enableState = EnableState.EndEnableState(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetUpmixState);
        Request.AddPayloadType(builder, RequestPayload.EnableState);
        Request.AddPayload(builder, enableState.Value);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetUpmixHeightState.
    /// </summary>
    public static byte[] CreateGetUpmixHeightStatePayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetUpmixHeightState);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Builds a SetUpmixHeightState request with the same EnableState shape as the upmix setter;
    /// only the action differs.
    /// </summary>
    public static byte[] CreateSetUpmixHeightStatePayload(FlatBufferBuilder builder, bool isEnabled)
    {
        EnableState.StartEnableState(builder);
        EnableState.AddEnabled(builder, isEnabled);
        var enableState = EnableState.EndEnableState(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetUpmixHeightState);
        Request.AddPayloadType(builder, RequestPayload.EnableState);
        Request.AddPayload(builder, enableState.Value);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action Get12ChState.
    /// </summary>
    public static byte[] CreateGet12ChStatePayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.Get12ChState);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    /// <summary>
    /// Builds a Set12ChState request with an EnableState payload from isEnabled, and no mode.
    /// </summary>
    public static byte[] CreateSet12ChStatePayload(FlatBufferBuilder builder, bool isEnabled)
    {
        EnableState.StartEnableState(builder);
        EnableState.AddEnabled(builder, isEnabled);
        var enableState = EnableState.EndEnableState(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.Set12ChState);
        Request.AddPayloadType(builder, RequestPayload.EnableState);
        Request.AddPayload(builder, enableState.Value);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetSurroundChSwap12State.
    /// </summary>
    public static byte[] CreateGetSurroundChSwap12StatePayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetSurroundChSwap12State);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetSurroundChSwap12State request whose EnableState payload carries isEnabled.
    /// </summary>
    public static byte[] CreateSetSurroundChSwap12StatePayload(FlatBufferBuilder builder, bool isEnabled)
    {
        EnableState.StartEnableState(builder);
        EnableState.AddEnabled(builder, isEnabled);
        var enableState = EnableState.EndEnableState(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetSurroundChSwap12State);
        Request.AddPayloadType(builder, RequestPayload.EnableState);
        Request.AddPayload(builder, enableState.Value);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetSurroundChSwap8State.
    /// </summary>
    public static byte[] CreateGetSurroundChSwap8StatePayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetSurroundChSwap8State);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetSurroundChSwap8State request. It has the same shape as the 12-channel swap
    /// setter apart from the action.
    /// </summary>
    public static byte[] CreateSetSurroundChSwap8StatePayload(FlatBufferBuilder builder, bool isEnabled)
    {
        EnableState.StartEnableState(builder);
        EnableState.AddEnabled(builder, isEnabled);
        var enableState = EnableState.EndEnableState(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetSurroundChSwap8State);
        Request.AddPayloadType(builder, RequestPayload.EnableState);
        Request.AddPayload(builder, enableState.Value);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetSoftwareOutputMuteState.
    /// </summary>
    public static byte[] CreateGetSoftwareOutputMuteStatePayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetSoftwareOutputMuteState);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetSoftwareOutputMuteState request with an EnableState payload: isEnabled = true
    /// stores Enabled true, and false stores false.
    /// </summary>
    public static byte[] CreateSetSoftwareOutputMuteStatePayload(FlatBufferBuilder builder, bool isEnabled)
    {
        EnableState.StartEnableState(builder);
        EnableState.AddEnabled(builder, isEnabled);
        var enableState = EnableState.EndEnableState(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetSoftwareOutputMuteState);
        Request.AddPayloadType(builder, RequestPayload.EnableState);
        Request.AddPayload(builder, enableState.Value);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetChatMicEchoCancellationState.
    /// </summary>
    public static byte[] CreateGetChatMicEchoCancellationStatePayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetChatMicEchoCancellationState);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetChatMicEchoCancellationState request with an EnableState payload from isEnabled,
    /// and no mode.
    /// </summary>
    public static byte[] CreateSetChatMicEchoCancellationStatePayload(FlatBufferBuilder builder, bool isEnabled)
    {
        EnableState.StartEnableState(builder);
        EnableState.AddEnabled(builder, isEnabled);
        var enableState = EnableState.EndEnableState(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetChatMicEchoCancellationState);
        Request.AddPayloadType(builder, RequestPayload.EnableState);
        Request.AddPayload(builder, enableState.Value);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetOutputExperience.
    /// </summary>
    public static byte[] CreateGetOutputExperiencePayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetOutputExperience);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetOutputExperience request whose OutputExperience payload holds experience as a
    /// plain int, with no mapping or range check here.
    /// </summary>
    public static byte[] CreateSetOutputExperiencePayload(FlatBufferBuilder builder, int experience)
    {
        OutputExperience.StartOutputExperience(builder);
        OutputExperience.AddExperience(builder, experience);
        var outputExperience = OutputExperience.EndOutputExperience(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetOutputExperience);
        Request.AddPayloadType(builder, RequestPayload.OutputExperience);
        Request.AddPayload(builder, outputExperience.Value);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetOutputDistance.
    /// </summary>
    public static byte[] CreateGetOutputDistancePayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetOutputDistance);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Builds a SetOutputDistance request whose OutputDistance payload holds distance as an
    /// unscaled float.
    /// </summary>
    public static byte[] CreateSetOutputDistancePayload(FlatBufferBuilder builder, float distance)
    {
        OutputDistance.StartOutputDistance(builder);
        OutputDistance.AddDistance(builder, distance);
        var outputDistance = OutputDistance.EndOutputDistance(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetOutputDistance);
        Request.AddPayloadType(builder, RequestPayload.OutputDistance);
        Request.AddPayload(builder, outputDistance.Value);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetPerChannelSoloStates.
    /// </summary>
    public static byte[] CreateGetPerChannelSoloStatesPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetPerChannelSoloStates);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetPerChannelSoloStates request whose payload is a bool vector built from solos in
    /// array order, one byte per entry after the count. Example: 8 solos give 12 bytes before
    /// padding.
    /// </summary>
    public static byte[] CreateSetPerChannelSoloStatesPayload(FlatBufferBuilder builder, bool[] solos)
    {
        var solosVector = PerChannelSoloStates.CreateStatesVector(builder, solos);
        PerChannelSoloStates.StartPerChannelSoloStates(builder);
        PerChannelSoloStates.AddStates(builder, solosVector);
        var request = PerChannelSoloStates.EndPerChannelSoloStates(builder);
    
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetPerChannelSoloStates);
        Request.AddPayloadType(builder, RequestPayload.PerChannelSoloStates);
        Request.AddPayload(builder, request.Value);
        var request2 = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request2.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetPerChannelMuteStates.
    /// </summary>
    public static byte[] CreateGetPerChannelMuteStatesPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetPerChannelMuteStates);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetPerChannelMuteStates request with the same bool-vector layout as the solo
    /// setter. Each element of mutes is written into the buffer in order.
    /// </summary>
    public static byte[] CreateSetPerChannelMuteStatesPayload(FlatBufferBuilder builder, bool[] mutes)
    {
        var mutesVector = PerChannelMuteStates.CreateStatesVector(builder, mutes);
        PerChannelMuteStates.StartPerChannelMuteStates(builder);
        PerChannelMuteStates.AddStates(builder, mutesVector);
        var request = PerChannelMuteStates.EndPerChannelMuteStates(builder);
    
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetPerChannelMuteStates);
        Request.AddPayloadType(builder, RequestPayload.PerChannelMuteStates);
        Request.AddPayload(builder, request.Value);
        var request2 = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request2.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetProcessingChannelCounts, with no payload and no mode.
    /// </summary>
    public static byte[] CreateGetProcessingChannelCountsPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetProcessingChannelCounts);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetInputRecordingStates and no mode.
    /// </summary>
    public static byte[] CreateGetInputRecordingStatesPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetInputRecordingStates);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Builds a StartInputRecord request with no payload and the fixed mode Async, unlike the
    /// input-recording states query, which writes no mode.
    /// </summary>
    public static byte[] CreateStartInputRecordPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.StartInputRecord);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        Request.AddMode(builder, RequestMode.Async);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Stop counterpart with action StopInputRecord. It also has no payload and a fixed Async mode.
    /// </summary>
    public static byte[] CreateStopInputRecordPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.StopInputRecord);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        Request.AddMode(builder, RequestMode.Async);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Builds a StartInputReplay request with no payload and mode Async.
    /// </summary>
    public static byte[] CreateStartInputReplayPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.StartInputReplay);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        Request.AddMode(builder, RequestMode.Async);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Stop counterpart with action StopInputReplay, in the same no-payload Async shape.
    /// </summary>
    public static byte[] CreateStopInputReplayPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.StopInputReplay);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        Request.AddMode(builder, RequestMode.Async);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Builds a StartInputReplayWithWavFile request: filePath is written as a string into a
    /// FilePath table's Path field, and the Request also gets mode Async. It is the only builder
    /// here that pairs a string payload with a mode. The path is passed as given, and nothing here
    /// checks that the file exists.
    /// </summary>
    public static byte[] CreateStartInputReplayWithWavFilePayload(FlatBufferBuilder builder, string filePath)
    {
        // The string is written first so that no table is open while its bytes go in.
        var path = builder.CreateString(filePath);
        FilePath.StartFilePath(builder);
        FilePath.AddPath(builder, path);
        var pathOffset = FilePath.EndFilePath(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.StartInputReplayWithWavFile);
        Request.AddPayloadType(builder, RequestPayload.FilePath);
        Request.AddPayload(builder, pathOffset.Value);
        Request.AddMode(builder, RequestMode.Async);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetInputDeEsserParameters.
    /// </summary>
    public static byte[] CreateGetInputDeEsserParametersPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetInputDeEsserParameters);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Builds a SetInputDeEsserParameters request, with threshold going to Threshold and freq to
    /// Freq in a DeEsserParameters table. Both are floats, so the argument order is the only guard
    /// against swapping them.
    /// </summary>
    public static byte[] CreateSetInputDeEsserParametersPayload(FlatBufferBuilder builder, float threshold, float freq)
    {
        DeEsserParameters.StartDeEsserParameters(builder);
        DeEsserParameters.AddThreshold(builder, threshold);
        DeEsserParameters.AddFreq(builder, freq);
        var request = DeEsserParameters.EndDeEsserParameters(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetInputDeEsserParameters);
        Request.AddPayloadType(builder, RequestPayload.DeEsserParameters);
        Request.AddPayload(builder, request.Value);
        var request2 = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request2.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Query form with action GetInputLimiterParameters.
    /// </summary>
    public static byte[] CreateGetInputLimiterParametersPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetInputLimiterParameters);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Uses the LimiterParameters table it shares with the output limiter setter, with threshold
    /// and makeup in the same fields. The action SetInputLimiterParameters is what distinguishes
    /// this request.
    /// </summary>
    public static byte[] CreateSetInputLimiterParametersPayload(FlatBufferBuilder builder, float threshold, float makeup)
    {
        LimiterParameters.StartLimiterParameters(builder);
        LimiterParameters.AddThreshold(builder, threshold);
        LimiterParameters.AddMakeup(builder, makeup);
        var request = LimiterParameters.EndLimiterParameters(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetInputLimiterParameters);
        Request.AddPayloadType(builder, RequestPayload.LimiterParameters);
        Request.AddPayload(builder, request.Value);
        var request2 = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request2.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Query form with action GetMicAutoSleepEnabled.
    /// </summary>
    public static byte[] CreateGetMicAutoSleepEnabledPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetMicAutoSleepEnabled);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetMicAutoSleepEnabled request whose EnableState payload carries isEnable, with no
    /// mode.
    /// </summary>
    public static byte[] CreateSetMicAutoSleepEnabledPayload(FlatBufferBuilder builder, bool isEnable)
    {
        EnableState.StartEnableState(builder);
        EnableState.AddEnabled(builder, isEnable);
        var enableState = EnableState.EndEnableState(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetMicAutoSleepEnabled);
        Request.AddPayloadType(builder, RequestPayload.EnableState);
        Request.AddPayload(builder, enableState.Value);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Builds a SetSurround12ChIdleTimeoutSettings request: case1Seconds goes to Case1Seconds and
    /// case2Seconds to Case2Seconds, both ints written unchecked. Example: (30, 60) stores 30 and
    /// 60. No mode is written.
    /// </summary>
    public static byte[] CreateSetSurround12ChIdleTimeoutSettingsPayload(FlatBufferBuilder builder, int case1Seconds, int case2Seconds)
    {
        Surround12ChIdleTimeoutSettings.StartSurround12ChIdleTimeoutSettings(builder);
        Surround12ChIdleTimeoutSettings.AddCase1Seconds(builder, case1Seconds);
        Surround12ChIdleTimeoutSettings.AddCase2Seconds(builder, case2Seconds);
        var surround12ChIdleTimeoutSettings = Surround12ChIdleTimeoutSettings.EndSurround12ChIdleTimeoutSettings(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetSurround12ChIdleTimeoutSettings);
        Request.AddPayloadType(builder, RequestPayload.Surround12ChIdleTimeoutSettings);
        Request.AddPayload(builder, surround12ChIdleTimeoutSettings.Value);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Query form with action GetSmoothMicSessionStateChangeEnabled.
    /// </summary>
    public static byte[] CreateGetSmoothMicSessionStateChangeEnabledPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetSmoothMicSessionStateChangeEnabled);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Builds a SetSmoothMicSessionStateChangeEnabled request whose SmoothMicSessionStateChange
    /// payload holds three fields: Enabled, FadeInStartTimeMs and ToggleMicSessionTimeMs. Example:
    /// (true, 200, 500) stores Enabled true, 200 and 500. The two ints are written as given, with
    /// no check of their sign or of how they compare to each other.
    /// </summary>
    public static byte[] CreateSetSmoothMicSessionStateChangeEnabledPayload(FlatBufferBuilder builder, bool enabled, int fadeInStartTimeMs, int toggleMicSessionTimeMs)
    {
        SmoothMicSessionStateChange.StartSmoothMicSessionStateChange(builder);
        SmoothMicSessionStateChange.AddEnabled(builder, enabled);
        SmoothMicSessionStateChange.AddFadeInStartTimeMs(builder, fadeInStartTimeMs);
        SmoothMicSessionStateChange.AddToggleMicSessionTimeMs(builder, toggleMicSessionTimeMs);
        var smoothMicSessionStateChange = SmoothMicSessionStateChange.EndSmoothMicSessionStateChange(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetSmoothMicSessionStateChangeEnabled);
        Request.AddPayloadType(builder, RequestPayload.SmoothMicSessionStateChange);
        Request.AddPayload(builder, smoothMicSessionStateChange.Value);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Sends action GetStreamingEnabled with no payload and no mode.
    /// </summary>
    public static byte[] CreateGetStreamingEndpointEnabledPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.GetStreamingEnabled);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
    
    /// <summary>
    /// Builds a request with action SetStreamingEnabled and an EnableState payload from enabled,
    /// with no mode.
    /// </summary>
    public static byte[] CreateSetStreamingEndpointEnabledPayload(FlatBufferBuilder builder, bool enabled)
    {
        EnableState.StartEnableState(builder);
        EnableState.AddEnabled(builder, enabled);
        var enableState = EnableState.EndEnableState(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetStreamingEnabled);
        Request.AddPayloadType(builder, RequestPayload.EnableState);
        Request.AddPayload(builder, enableState.Value);
        var request = Request.EndRequest(builder);
    
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a ListAllDeviceEndpoints request with no payload and a fixed Async mode.
    /// </summary>
    public static byte[] CreateListAllDeviceEndpointsPayload(FlatBufferBuilder builder)
    {
        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.ListAllDeviceEndpoints);
        Request.AddPayloadType(builder, RequestPayload.NONE);
        Request.AddMode(builder, RequestMode.Async);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }

    /// <summary>
    /// Builds a SetDeviceEndpointEnabledById request whose DeviceEndpointEnablement payload holds
    /// enabled and deviceId together, so one message names one endpoint by its id string. No mode
    /// is written.
    /// </summary>
    public static byte[] CreateSetDeviceEndpointEnabledByIdPayload(FlatBufferBuilder builder, bool enabled, string deviceId)
    {
        // The id string is created before the table opens, and its offset is then stored by
        // AddDeviceId.
        var deviceIdOffset = builder.CreateString(deviceId);
        DeviceEndpointEnablement.StartDeviceEndpointEnablement(builder);
        // Enabled is added before DeviceId here, but the Add order does not matter to readers,
        // which look fields up through the vtable.
        DeviceEndpointEnablement.AddEnabled(builder, enabled);
        DeviceEndpointEnablement.AddDeviceId(builder, deviceIdOffset);
        var payloadOffset = DeviceEndpointEnablement.EndDeviceEndpointEnablement(builder);

        Request.StartRequest(builder);
        Request.AddAction(builder, AudioEngine.Action.SetDeviceEndpointEnabledById);
        Request.AddPayloadType(builder, RequestPayload.DeviceEndpointEnablement);
        Request.AddPayload(builder, payloadOffset.Value);
        var request = Request.EndRequest(builder);

        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Request);
        Message.AddContent(builder, request.Value);
        var message = Message.EndMessage(builder);
        Message.FinishMessageBuffer(builder, message);
        return Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
    }
}
