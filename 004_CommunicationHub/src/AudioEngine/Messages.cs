/*
 * Defines the audio engine's FlatBuffers message tables: a Request carrying an Action, an optional
 * union payload and a mode, a Response carrying an Action and a union payload, and the
 * ProcessingChannelCounts and SmoothMicSessionStateChange payload tables. Each table struct is a
 * thin view over a ByteBuffer: GetRoot follows the root offset, and each property looks its field
 * up in the table's vtable, returning a fixed default when the field is absent. Writers call
 * Start, the Add methods and End on one FlatBufferBuilder, finishing any nested payload table
 * before starting the Request or Response that points to it. The Verify classes check a received
 * buffer's bounds and alignment before it is read, and the payload verifiers dispatch on the
 * union's type byte.
 */
namespace AudioEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

/// <summary>
/// Read-only view of a table with two int fields; in this file it is reachable only as a Response
/// payload, never as a Request payload.
/// </summary>
public struct ProcessingChannelCounts : IFlatbufferObject
{
  /// <summary>
  /// Holds the backing buffer and the table's absolute position in it; copying the struct copies
  /// only this handle, so copies read the same bytes.
  /// </summary>
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  /// <summary>
  /// Calls a library constant method that exists only in a matching FlatBuffers runtime, so
  /// building against a mismatched runtime fails at compile time rather than misreading data.
  /// </summary>
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static ProcessingChannelCounts GetRootAsProcessingChannelCounts(ByteBuffer _bb) { return GetRootAsProcessingChannelCounts(_bb, new ProcessingChannelCounts()); }
  /// <summary>
  /// The first 4 bytes at the buffer's Position hold the root table's offset relative to that
  /// position; e.g. Position 0 and a stored 12 put the table at byte 12.
  /// </summary>
  public static ProcessingChannelCounts GetRootAsProcessingChannelCounts(ByteBuffer _bb, ProcessingChannelCounts obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  /// <summary>
  /// Also the entry point used when this table is reached through a union, where the union accessor
  /// builds the struct and calls __init with the payload's absolute position.
  /// </summary>
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public ProcessingChannelCounts __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// Vtable offset 4 is field slot 0; __offset returns 0 when the field was not written, which
  /// includes a value equal to the default of 0, so both cases read as 0.
  /// </summary>
  public int InputChannelCount { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
  /// <summary>
  /// Vtable offset 6 is field slot 1, following the rule offset = 4 + 2 × slot.
  /// </summary>
  public int OutputChannelCount { get { int o = __p.__offset(6); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }

  /// <summary>
  /// One-call builder for the whole table; must not be called while another table is being built on
  /// the same builder.
  /// </summary>
  public static Offset<AudioEngine.ProcessingChannelCounts> CreateProcessingChannelCounts(FlatBufferBuilder builder,
      int input_channel_count = 0,
      int output_channel_count = 0) {
    // Reserves two vtable slots; the slot count must cover the highest slot index added below.
    builder.StartTable(2);
    // Add order only affects layout in the buffer, since each Add passes its slot index
    // explicitly; here slot 1 is written before slot 0.
    ProcessingChannelCounts.AddOutputChannelCount(builder, output_channel_count);
    ProcessingChannelCounts.AddInputChannelCount(builder, input_channel_count);
    return ProcessingChannelCounts.EndProcessingChannelCounts(builder);
  }

  public static void StartProcessingChannelCounts(FlatBufferBuilder builder) { builder.StartTable(2); }
  /// <summary>
  /// Passing 0 as the default means a count of 0 is skipped entirely (unless the builder forces
  /// defaults), which still reads back as 0.
  /// </summary>
  public static void AddInputChannelCount(FlatBufferBuilder builder, int inputChannelCount) { builder.AddInt(0, inputChannelCount, 0); }
  public static void AddOutputChannelCount(FlatBufferBuilder builder, int outputChannelCount) { builder.AddInt(1, outputChannelCount, 0); }
  /// <summary>
  /// Must follow a Start call and the Add calls for this table.
  /// </summary>
  public static Offset<AudioEngine.ProcessingChannelCounts> EndProcessingChannelCounts(FlatBufferBuilder builder) {
    // EndTable writes the vtable and returns the table's offset measured from the end of the
    // buffer, which stays valid as the builder grows toward the front.
    int o = builder.EndTable();
    return new Offset<AudioEngine.ProcessingChannelCounts>(o);
  }
}

static public class ProcessingChannelCountsVerify
{
  /// <summary>
  /// Checks the table header, then each optional int field for 4-byte size and alignment at its
  /// vtable offset, stopping at the first failure through short-circuit &amp;&amp;.
  /// </summary>
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*InputChannelCount*/, 4 /*int*/, 4, false)
      && verifier.VerifyField(tablePos, 6 /*OutputChannelCount*/, 4 /*int*/, 4, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

/// <summary>
/// Message sent to the audio engine: which Action to perform, an optional typed payload, and
/// whether the call is Async or another RequestMode.
/// </summary>
public struct Request : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static Request GetRootAsRequest(ByteBuffer _bb) { return GetRootAsRequest(_bb, new Request()); }
  public static Request GetRootAsRequest(ByteBuffer _bb, Request obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Request __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// Action is stored as a signed byte; an absent field reads as Action.None.
  /// </summary>
  public AudioEngine.Action Action { get { int o = __p.__offset(4); return o != 0 ? (AudioEngine.Action)__p.bb.GetSbyte(o + __p.bb_pos) : AudioEngine.Action.None; } }
  /// <summary>
  /// The union's type tag, stored as an unsigned byte in the slot just before the payload offset;
  /// NONE means no payload is attached.
  /// </summary>
  public AudioEngine.RequestPayload PayloadType { get { int o = __p.__offset(6); return o != 0 ? (AudioEngine.RequestPayload)__p.bb.Get(o + __p.bb_pos) : AudioEngine.RequestPayload.NONE; } }
  /// <summary>
  /// Returns null when the payload offset is absent; the type tag is not consulted, so TTable must
  /// match PayloadType or the bytes are read as the wrong table.
  /// </summary>
  public TTable? Payload<TTable>() where TTable : struct, IFlatbufferObject { int o = __p.__offset(8); return o != 0 ? (TTable?)__p.__union<TTable>(o + __p.bb_pos) : null; }
  /// <summary>
  /// Each PayloadAsX unwraps the nullable with .Value, which throws InvalidOperationException when
  /// no payload is present, so callers check PayloadType first.
  /// </summary>
  public AudioEngine.EnableState PayloadAsEnableState() { return Payload<AudioEngine.EnableState>().Value; }
  public AudioEngine.DeviceName PayloadAsDeviceName() { return Payload<AudioEngine.DeviceName>().Value; }
  public AudioEngine.SonamiPreset PayloadAsSonamiPreset() { return Payload<AudioEngine.SonamiPreset>().Value; }
  public AudioEngine.EQGains PayloadAsEQGains() { return Payload<AudioEngine.EQGains>().Value; }
  public AudioEngine.MicModuleBypassStates PayloadAsMicModuleBypassStates() { return Payload<AudioEngine.MicModuleBypassStates>().Value; }
  public AudioEngine.MicNoiseSuppressionStates PayloadAsMicNoiseSuppressionStates() { return Payload<AudioEngine.MicNoiseSuppressionStates>().Value; }
  public AudioEngine.MicNoiseSuppressionLevel PayloadAsMicNoiseSuppressionLevel() { return Payload<AudioEngine.MicNoiseSuppressionLevel>().Value; }
  public AudioEngine.MicNoiseSuppressionLevelName PayloadAsMicNoiseSuppressionLevelName() { return Payload<AudioEngine.MicNoiseSuppressionLevelName>().Value; }
  public AudioEngine.MicMultiBandCompressor PayloadAsMicMultiBandCompressor() { return Payload<AudioEngine.MicMultiBandCompressor>().Value; }
  public AudioEngine.MicGain PayloadAsMicGain() { return Payload<AudioEngine.MicGain>().Value; }
  public AudioEngine.ChatSpatialPosition PayloadAsChatSpatialPosition() { return Payload<AudioEngine.ChatSpatialPosition>().Value; }
  public AudioEngine.SpatialWidthControl PayloadAsSpatialWidthControl() { return Payload<AudioEngine.SpatialWidthControl>().Value; }
  public AudioEngine.LimiterParameters PayloadAsLimiterParameters() { return Payload<AudioEngine.LimiterParameters>().Value; }
  public AudioEngine.HeadphoneModel PayloadAsHeadphoneModel() { return Payload<AudioEngine.HeadphoneModel>().Value; }
  public AudioEngine.PreGainVolume PayloadAsPreGainVolume() { return Payload<AudioEngine.PreGainVolume>().Value; }
  public AudioEngine.BassBoostGain PayloadAsBassBoostGain() { return Payload<AudioEngine.BassBoostGain>().Value; }
  public AudioEngine.HeadtrackingAzimuth PayloadAsHeadtrackingAzimuth() { return Payload<AudioEngine.HeadtrackingAzimuth>().Value; }
  public AudioEngine.PerChannelFaders PayloadAsPerChannelFaders() { return Payload<AudioEngine.PerChannelFaders>().Value; }
  public AudioEngine.ParametricEQSettings PayloadAsParametricEQSettings() { return Payload<AudioEngine.ParametricEQSettings>().Value; }
  public AudioEngine.OutputExperience PayloadAsOutputExperience() { return Payload<AudioEngine.OutputExperience>().Value; }
  public AudioEngine.OutputDistance PayloadAsOutputDistance() { return Payload<AudioEngine.OutputDistance>().Value; }
  public AudioEngine.PerChannelSoloStates PayloadAsPerChannelSoloStates() { return Payload<AudioEngine.PerChannelSoloStates>().Value; }
  public AudioEngine.PerChannelMuteStates PayloadAsPerChannelMuteStates() { return Payload<AudioEngine.PerChannelMuteStates>().Value; }
  public AudioEngine.DeEsserParameters PayloadAsDeEsserParameters() { return Payload<AudioEngine.DeEsserParameters>().Value; }
  /// <summary>
  /// Same pattern: reads the payload slot as the named table without checking PayloadType.
  /// </summary>
  public AudioEngine.FilePath PayloadAsFilePath() { return Payload<AudioEngine.FilePath>().Value; }
  public AudioEngine.Surround12ChIdleTimeoutSettings PayloadAsSurround12ChIdleTimeoutSettings() { return Payload<AudioEngine.Surround12ChIdleTimeoutSettings>().Value; }
  public AudioEngine.SmoothMicSessionStateChange PayloadAsSmoothMicSessionStateChange() { return Payload<AudioEngine.SmoothMicSessionStateChange>().Value; }
  /// <summary>
  /// Last payload accessor on Request; the set of payloads readable here mirrors the cases in
  /// RequestPayloadVerify.
  /// </summary>
  public AudioEngine.DeviceEndpointEnablement PayloadAsDeviceEndpointEnablement() { return Payload<AudioEngine.DeviceEndpointEnablement>().Value; }
  /// <summary>
  /// Vtable offset 10 is slot 3; an absent mode byte reads as RequestMode.Async.
  /// </summary>
  public AudioEngine.RequestMode Mode { get { int o = __p.__offset(10); return o != 0 ? (AudioEngine.RequestMode)__p.bb.GetSbyte(o + __p.bb_pos) : AudioEngine.RequestMode.Async; } }

  /// <summary>
  /// The payload table must already be finished and its offset passed in; payloadOffset 0 equals
  /// the AddOffset default and so leaves the payload field out.
  /// </summary>
  public static Offset<AudioEngine.Request> CreateRequest(FlatBufferBuilder builder,
      AudioEngine.Action action = AudioEngine.Action.None,
      AudioEngine.RequestPayload payload_type = AudioEngine.RequestPayload.NONE,
      int payloadOffset = 0,
      AudioEngine.RequestMode mode = AudioEngine.RequestMode.Async) {
    // Four slots: action, payload type, payload, mode.
    builder.StartTable(4);
    // The 4-byte payload offset is added before the 1-byte fields, which keeps padding to a
    // minimum; slot indexes, not this order, determine the field layout seen by readers.
    Request.AddPayload(builder, payloadOffset);
    Request.AddMode(builder, mode);
    // PayloadType should describe the table behind payloadOffset; nothing here checks that they
    // agree.
    Request.AddPayloadType(builder, payload_type);
    Request.AddAction(builder, action);
    return Request.EndRequest(builder);
  }

  public static void StartRequest(FlatBufferBuilder builder) { builder.StartTable(4); }
  /// <summary>
  /// Casting to sbyte keeps the enum's underlying value; a value of 0 is omitted and reads back as
  /// Action.None on the reading side.
  /// </summary>
  public static void AddAction(FlatBufferBuilder builder, AudioEngine.Action action) { builder.AddSbyte(0, (sbyte)action, 0); }
  /// <summary>
  /// The type tag is unsigned, unlike Action and Mode, matching the Get rather than GetSbyte read
  /// in PayloadType.
  /// </summary>
  public static void AddPayloadType(FlatBufferBuilder builder, AudioEngine.RequestPayload payloadType) { builder.AddByte(1, (byte)payloadType, 0); }
  /// <summary>
  /// AddOffset converts the absolute offset into one relative to where it is written, so it needs
  /// an offset already produced by an End call on this builder.
  /// </summary>
  public static void AddPayload(FlatBufferBuilder builder, int payloadOffset) { builder.AddOffset(2, payloadOffset, 0); }
  /// <summary>
  /// A mode whose underlying value is 0 is not written; an absent mode field reads as Async.
  /// </summary>
  public static void AddMode(FlatBufferBuilder builder, AudioEngine.RequestMode mode) { builder.AddSbyte(3, (sbyte)mode, 0); }
  /// <summary>
  /// The returned offset can be passed to builder.Finish when the Request is the message root.
  /// </summary>
  public static Offset<AudioEngine.Request> EndRequest(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.Request>(o);
  }
}

static public class RequestVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    // Order matters: the table header must be valid before its fields are checked, and the union
    // check reads the type byte at vtable offset 6 to pick the verifier for the offset at 8.
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Action*/, 1 /*AudioEngine.Action*/, 1, false)
      && verifier.VerifyField(tablePos, 6 /*PayloadType*/, 1 /*AudioEngine.RequestPayload*/, 1, false)
      && verifier.VerifyUnion(tablePos, 6, 8 /*Payload*/, AudioEngine.RequestPayloadVerify.Verify, false)
      && verifier.VerifyField(tablePos, 10 /*Mode*/, 1 /*AudioEngine.RequestMode*/, 1, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

static public class RequestPayloadVerify
{
  /// <summary>
  /// Called by VerifyUnion with the type byte already read from the table; each known payload type
  /// runs that table's own verifier at tablePos.
  /// </summary>
  static public bool Verify(Google.FlatBuffers.Verifier verifier, byte typeId, uint tablePos)
  {
    bool result = true;
    // The raw byte is cast without range checking, so any value not named in a case reaches
    // default.
    switch ((AudioEngine.RequestPayload)typeId) {
      case AudioEngine.RequestPayload.EnableState: result = AudioEngine.EnableStateVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.DeviceName: result = AudioEngine.DeviceNameVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.SonamiPreset: result = AudioEngine.SonamiPresetVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.EQGains: result = AudioEngine.EQGainsVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.MicModuleBypassStates: result = AudioEngine.MicModuleBypassStatesVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.MicNoiseSuppressionStates: result = AudioEngine.MicNoiseSuppressionStatesVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.MicNoiseSuppressionLevel: result = AudioEngine.MicNoiseSuppressionLevelVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.MicNoiseSuppressionLevelName: result = AudioEngine.MicNoiseSuppressionLevelNameVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.MicMultiBandCompressor: result = AudioEngine.MicMultiBandCompressorVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.MicGain: result = AudioEngine.MicGainVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.ChatSpatialPosition: result = AudioEngine.ChatSpatialPositionVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.SpatialWidthControl: result = AudioEngine.SpatialWidthControlVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.LimiterParameters: result = AudioEngine.LimiterParametersVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.HeadphoneModel: result = AudioEngine.HeadphoneModelVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.PreGainVolume: result = AudioEngine.PreGainVolumeVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.BassBoostGain: result = AudioEngine.BassBoostGainVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.HeadtrackingAzimuth: result = AudioEngine.HeadtrackingAzimuthVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.PerChannelFaders: result = AudioEngine.PerChannelFadersVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.ParametricEQSettings: result = AudioEngine.ParametricEQSettingsVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.OutputExperience: result = AudioEngine.OutputExperienceVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.OutputDistance: result = AudioEngine.OutputDistanceVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.PerChannelSoloStates: result = AudioEngine.PerChannelSoloStatesVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.PerChannelMuteStates: result = AudioEngine.PerChannelMuteStatesVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.DeEsserParameters: result = AudioEngine.DeEsserParametersVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.FilePath: result = AudioEngine.FilePathVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.Surround12ChIdleTimeoutSettings: result = AudioEngine.Surround12ChIdleTimeoutSettingsVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.SmoothMicSessionStateChange: result = AudioEngine.SmoothMicSessionStateChangeVerify.Verify(verifier, tablePos); break;
      case AudioEngine.RequestPayload.DeviceEndpointEnablement: result = AudioEngine.DeviceEndpointEnablementVerify.Verify(verifier, tablePos); break;
      // NONE and any unlisted type id pass without inspecting the payload, so a reader must not
      // dereference a payload whose type it does not recognise.
      default: result = true; break;
    }
    // The union check as a whole fails when the selected payload verifier returns false.
    return result;
  }
}

/// <summary>
/// Message returned by the audio engine: the Action it answers and a union payload such as Okay,
/// Error, a state value, meters or a notification.
/// </summary>
public struct Response : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static Response GetRootAsResponse(ByteBuffer _bb) { return GetRootAsResponse(_bb, new Response()); }
  public static Response GetRootAsResponse(ByteBuffer _bb, Response obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Response __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// Same vtable layout as Request for Action and payload type, so slot numbers line up between the
  /// two message kinds.
  /// </summary>
  public AudioEngine.Action Action { get { int o = __p.__offset(4); return o != 0 ? (AudioEngine.Action)__p.bb.GetSbyte(o + __p.bb_pos) : AudioEngine.Action.None; } }
  /// <summary>
  /// Uses the ResponsePayload enum, whose members differ from RequestPayload, so the same numeric
  /// tag can mean different tables in the two message kinds.
  /// </summary>
  public AudioEngine.ResponsePayload PayloadType { get { int o = __p.__offset(6); return o != 0 ? (AudioEngine.ResponsePayload)__p.bb.Get(o + __p.bb_pos) : AudioEngine.ResponsePayload.NONE; } }
  /// <summary>
  /// Returns null when the payload offset is absent; the type tag is not consulted, so TTable must
  /// match PayloadType.
  /// </summary>
  public TTable? Payload<TTable>() where TTable : struct, IFlatbufferObject { int o = __p.__offset(8); return o != 0 ? (TTable?)__p.__union<TTable>(o + __p.bb_pos) : null; }
  /// <summary>
  /// Throws InvalidOperationException if no payload is present; check PayloadType first.
  /// </summary>
  public AudioEngine.Okay PayloadAsOkay() { return Payload<AudioEngine.Okay>().Value; }
  /// <summary>
  /// Like every PayloadAsX, this reinterprets the payload bytes as an Error table whatever the tag
  /// says.
  /// </summary>
  public AudioEngine.Error PayloadAsError() { return Payload<AudioEngine.Error>().Value; }
  public AudioEngine.VersionInfo PayloadAsVersionInfo() { return Payload<AudioEngine.VersionInfo>().Value; }
  public AudioEngine.EnableState PayloadAsEnableState() { return Payload<AudioEngine.EnableState>().Value; }
  public AudioEngine.DeviceName PayloadAsDeviceName() { return Payload<AudioEngine.DeviceName>().Value; }
  public AudioEngine.SonamiPreset PayloadAsSonamiPreset() { return Payload<AudioEngine.SonamiPreset>().Value; }
  public AudioEngine.EQGains PayloadAsEQGains() { return Payload<AudioEngine.EQGains>().Value; }
  /// <summary>
  /// Meters, VersionInfo, Okay and Error are response-only payloads in this file.
  /// </summary>
  public AudioEngine.Meters PayloadAsMeters() { return Payload<AudioEngine.Meters>().Value; }
  public AudioEngine.MicModuleBypassStates PayloadAsMicModuleBypassStates() { return Payload<AudioEngine.MicModuleBypassStates>().Value; }
  public AudioEngine.MicNoiseSuppressionStates PayloadAsMicNoiseSuppressionStates() { return Payload<AudioEngine.MicNoiseSuppressionStates>().Value; }
  public AudioEngine.MicNoiseSuppressionLevel PayloadAsMicNoiseSuppressionLevel() { return Payload<AudioEngine.MicNoiseSuppressionLevel>().Value; }
  public AudioEngine.MicNoiseSuppressionLevelName PayloadAsMicNoiseSuppressionLevelName() { return Payload<AudioEngine.MicNoiseSuppressionLevelName>().Value; }
  public AudioEngine.MicMultiBandCompressor PayloadAsMicMultiBandCompressor() { return Payload<AudioEngine.MicMultiBandCompressor>().Value; }
  public AudioEngine.MicGain PayloadAsMicGain() { return Payload<AudioEngine.MicGain>().Value; }
  public AudioEngine.ChatSpatialPosition PayloadAsChatSpatialPosition() { return Payload<AudioEngine.ChatSpatialPosition>().Value; }
  public AudioEngine.SpatialWidthControl PayloadAsSpatialWidthControl() { return Payload<AudioEngine.SpatialWidthControl>().Value; }
  public AudioEngine.LimiterParameters PayloadAsLimiterParameters() { return Payload<AudioEngine.LimiterParameters>().Value; }
  public AudioEngine.HeadphoneModel PayloadAsHeadphoneModel() { return Payload<AudioEngine.HeadphoneModel>().Value; }
  public AudioEngine.PreGainVolume PayloadAsPreGainVolume() { return Payload<AudioEngine.PreGainVolume>().Value; }
  public AudioEngine.BassBoostGain PayloadAsBassBoostGain() { return Payload<AudioEngine.BassBoostGain>().Value; }
  public AudioEngine.HeadtrackingAzimuth PayloadAsHeadtrackingAzimuth() { return Payload<AudioEngine.HeadtrackingAzimuth>().Value; }
  public AudioEngine.PerChannelFaders PayloadAsPerChannelFaders() { return Payload<AudioEngine.PerChannelFaders>().Value; }
  public AudioEngine.ParametricEQSettings PayloadAsParametricEQSettings() { return Payload<AudioEngine.ParametricEQSettings>().Value; }
  public AudioEngine.OutputExperience PayloadAsOutputExperience() { return Payload<AudioEngine.OutputExperience>().Value; }
  public AudioEngine.OutputDistance PayloadAsOutputDistance() { return Payload<AudioEngine.OutputDistance>().Value; }
  public AudioEngine.PerChannelSoloStates PayloadAsPerChannelSoloStates() { return Payload<AudioEngine.PerChannelSoloStates>().Value; }
  public AudioEngine.PerChannelMuteStates PayloadAsPerChannelMuteStates() { return Payload<AudioEngine.PerChannelMuteStates>().Value; }
  /// <summary>
  /// Reads the ProcessingChannelCounts table defined above when the tag is ProcessingChannelCounts.
  /// </summary>
  public AudioEngine.ProcessingChannelCounts PayloadAsProcessingChannelCounts() { return Payload<AudioEngine.ProcessingChannelCounts>().Value; }
  public AudioEngine.InputRecordingStates PayloadAsInputRecordingStates() { return Payload<AudioEngine.InputRecordingStates>().Value; }
  public AudioEngine.DeEsserParameters PayloadAsDeEsserParameters() { return Payload<AudioEngine.DeEsserParameters>().Value; }
  public AudioEngine.SmoothMicSessionStateChange PayloadAsSmoothMicSessionStateChange() { return Payload<AudioEngine.SmoothMicSessionStateChange>().Value; }
  /// <summary>
  /// DeviceEndpointList is a response-only counterpart to the request-side DeviceEndpointEnablement
  /// payload.
  /// </summary>
  public AudioEngine.DeviceEndpointList PayloadAsDeviceEndpointList() { return Payload<AudioEngine.DeviceEndpointList>().Value; }
  /// <summary>
  /// Last union member read here; ResponsePayloadVerify has a matching case for each PayloadAsX
  /// accessor.
  /// </summary>
  public AudioEngine.Notification PayloadAsNotification() { return Payload<AudioEngine.Notification>().Value; }

  /// <summary>
  /// Has no mode parameter; Response has three slots and no Mode field.
  /// </summary>
  public static Offset<AudioEngine.Response> CreateResponse(FlatBufferBuilder builder,
      AudioEngine.Action action = AudioEngine.Action.None,
      AudioEngine.ResponsePayload payload_type = AudioEngine.ResponsePayload.NONE,
      int payloadOffset = 0) {
    // Three slots: action, payload type, payload.
    builder.StartTable(3);
    // The payload offset is added first for the same alignment reason as in CreateRequest; a
    // payloadOffset of 0 omits the payload.
    Response.AddPayload(builder, payloadOffset);
    Response.AddPayloadType(builder, payload_type);
    Response.AddAction(builder, action);
    return Response.EndResponse(builder);
  }

  /// <summary>
  /// Start, Add and End calls must be made in that order, with no other table started in between.
  /// </summary>
  public static void StartResponse(FlatBufferBuilder builder) { builder.StartTable(3); }
  public static void AddAction(FlatBufferBuilder builder, AudioEngine.Action action) { builder.AddSbyte(0, (sbyte)action, 0); }
  /// <summary>
  /// Stored unsigned; reading it back uses Get, not GetSbyte.
  /// </summary>
  public static void AddPayloadType(FlatBufferBuilder builder, AudioEngine.ResponsePayload payloadType) { builder.AddByte(1, (byte)payloadType, 0); }
  public static void AddPayload(FlatBufferBuilder builder, int payloadOffset) { builder.AddOffset(2, payloadOffset, 0); }
  /// <summary>
  /// The returned offset can be passed to builder.Finish when the Response is the root.
  /// </summary>
  public static Offset<AudioEngine.Response> EndResponse(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.Response>(o);
  }
}

static public class ResponseVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    // Same sequence as RequestVerify minus the Mode check; the union verifier is selected by the
    // type byte at vtable offset 6.
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Action*/, 1 /*AudioEngine.Action*/, 1, false)
      && verifier.VerifyField(tablePos, 6 /*PayloadType*/, 1 /*AudioEngine.ResponsePayload*/, 1, false)
      && verifier.VerifyUnion(tablePos, 6, 8 /*Payload*/, AudioEngine.ResponsePayloadVerify.Verify, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

static public class ResponsePayloadVerify
{
  /// <summary>
  /// Dispatches on the ResponsePayload tag; ProcessingChannelCounts, Meters and the other
  /// response-only types get their own verifiers here.
  /// </summary>
  static public bool Verify(Google.FlatBuffers.Verifier verifier, byte typeId, uint tablePos)
  {
    bool result = true;
    // The byte is cast without range checking, so an unknown value falls through to default.
    switch ((AudioEngine.ResponsePayload)typeId) {
      case AudioEngine.ResponsePayload.Okay: result = AudioEngine.OkayVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.Error: result = AudioEngine.ErrorVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.VersionInfo: result = AudioEngine.VersionInfoVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.EnableState: result = AudioEngine.EnableStateVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.DeviceName: result = AudioEngine.DeviceNameVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.SonamiPreset: result = AudioEngine.SonamiPresetVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.EQGains: result = AudioEngine.EQGainsVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.Meters: result = AudioEngine.MetersVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.MicModuleBypassStates: result = AudioEngine.MicModuleBypassStatesVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.MicNoiseSuppressionStates: result = AudioEngine.MicNoiseSuppressionStatesVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.MicNoiseSuppressionLevel: result = AudioEngine.MicNoiseSuppressionLevelVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.MicNoiseSuppressionLevelName: result = AudioEngine.MicNoiseSuppressionLevelNameVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.MicMultiBandCompressor: result = AudioEngine.MicMultiBandCompressorVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.MicGain: result = AudioEngine.MicGainVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.ChatSpatialPosition: result = AudioEngine.ChatSpatialPositionVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.SpatialWidthControl: result = AudioEngine.SpatialWidthControlVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.LimiterParameters: result = AudioEngine.LimiterParametersVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.HeadphoneModel: result = AudioEngine.HeadphoneModelVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.PreGainVolume: result = AudioEngine.PreGainVolumeVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.BassBoostGain: result = AudioEngine.BassBoostGainVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.HeadtrackingAzimuth: result = AudioEngine.HeadtrackingAzimuthVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.PerChannelFaders: result = AudioEngine.PerChannelFadersVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.ParametricEQSettings: result = AudioEngine.ParametricEQSettingsVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.OutputExperience: result = AudioEngine.OutputExperienceVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.OutputDistance: result = AudioEngine.OutputDistanceVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.PerChannelSoloStates: result = AudioEngine.PerChannelSoloStatesVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.PerChannelMuteStates: result = AudioEngine.PerChannelMuteStatesVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.ProcessingChannelCounts: result = AudioEngine.ProcessingChannelCountsVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.InputRecordingStates: result = AudioEngine.InputRecordingStatesVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.DeEsserParameters: result = AudioEngine.DeEsserParametersVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.SmoothMicSessionStateChange: result = AudioEngine.SmoothMicSessionStateChangeVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.DeviceEndpointList: result = AudioEngine.DeviceEndpointListVerify.Verify(verifier, tablePos); break;
      case AudioEngine.ResponsePayload.Notification: result = AudioEngine.NotificationVerify.Verify(verifier, tablePos); break;
      // NONE and unrecognised tags pass without inspecting the payload table.
      default: result = true; break;
    }
    return result;
  }
}

/// <summary>
/// Payload that appears in both Request and Response unions, carrying an on/off flag and two
/// millisecond timings.
/// </summary>
public struct SmoothMicSessionStateChange : IFlatbufferObject
{
  /// <summary>
  /// Table handle shared by every copy of this struct.
  /// </summary>
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static SmoothMicSessionStateChange GetRootAsSmoothMicSessionStateChange(ByteBuffer _bb) { return GetRootAsSmoothMicSessionStateChange(_bb, new SmoothMicSessionStateChange()); }
  /// <summary>
  /// Same root lookup as the other GetRoot methods: the int at Position plus Position gives the
  /// table start.
  /// </summary>
  public static SmoothMicSessionStateChange GetRootAsSmoothMicSessionStateChange(ByteBuffer _bb, SmoothMicSessionStateChange obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public SmoothMicSessionStateChange __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// A bool is stored as one byte; any nonzero byte reads as true, and an absent field reads as
  /// false.
  /// </summary>
  public bool Enabled { get { int o = __p.__offset(4); return o != 0 ? 0!=__p.bb.Get(o + __p.bb_pos) : (bool)false; } }
  /// <summary>
  /// Millisecond value at vtable offset 6; absent or 0 both read as 0.
  /// </summary>
  public int FadeInStartTimeMs { get { int o = __p.__offset(6); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
  /// <summary>
  /// Millisecond value at vtable offset 8, slot 2.
  /// </summary>
  public int ToggleMicSessionTimeMs { get { int o = __p.__offset(8); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }

  /// <summary>
  /// Three optional fields with defaults false, 0 and 0; each default is omitted from the buffer.
  /// </summary>
  public static Offset<AudioEngine.SmoothMicSessionStateChange> CreateSmoothMicSessionStateChange(FlatBufferBuilder builder,
      bool enabled = false,
      int fade_in_start_time_ms = 0,
      int toggle_mic_session_time_ms = 0) {
    // Three slots, matching the highest slot index 2 used below.
    builder.StartTable(3);
    // The two 4-byte ints are added before the 1-byte bool to limit padding.
    SmoothMicSessionStateChange.AddToggleMicSessionTimeMs(builder, toggle_mic_session_time_ms);
    SmoothMicSessionStateChange.AddFadeInStartTimeMs(builder, fade_in_start_time_ms);
    SmoothMicSessionStateChange.AddEnabled(builder, enabled);
    return SmoothMicSessionStateChange.EndSmoothMicSessionStateChange(builder);
  }

  public static void StartSmoothMicSessionStateChange(FlatBufferBuilder builder) { builder.StartTable(3); }
  /// <summary>
  /// AddBool skips the write when enabled is false, the default, so a disabled state takes no space
  /// in the table.
  /// </summary>
  public static void AddEnabled(FlatBufferBuilder builder, bool enabled) { builder.AddBool(0, enabled, false); }
  public static void AddFadeInStartTimeMs(FlatBufferBuilder builder, int fadeInStartTimeMs) { builder.AddInt(1, fadeInStartTimeMs, 0); }
  public static void AddToggleMicSessionTimeMs(FlatBufferBuilder builder, int toggleMicSessionTimeMs) { builder.AddInt(2, toggleMicSessionTimeMs, 0); }
  /// <summary>
  /// Must follow StartSmoothMicSessionStateChange or the StartTable call inside the Create method.
  /// </summary>
  public static Offset<AudioEngine.SmoothMicSessionStateChange> EndSmoothMicSessionStateChange(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.SmoothMicSessionStateChange>(o);
  }
}

static public class SmoothMicSessionStateChangeVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    // Checks the 1-byte bool and the two 4-byte ints at their vtable offsets, with each field
    // optional, before the table end.
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Enabled*/, 1 /*bool*/, 1, false)
      && verifier.VerifyField(tablePos, 6 /*FadeInStartTimeMs*/, 4 /*int*/, 4, false)
      && verifier.VerifyField(tablePos, 8 /*ToggleMicSessionTimeMs*/, 4 /*int*/, 4, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
