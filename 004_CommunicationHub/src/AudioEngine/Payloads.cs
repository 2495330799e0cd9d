namespace AudioEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct Okay : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static Okay GetRootAsOkay(ByteBuffer _bb) { return GetRootAsOkay(_bb, new Okay()); }
  public static Okay GetRootAsOkay(ByteBuffer _bb, Okay obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Okay __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public string Message { get { int o = __p.__offset(4); return o != 0 ? __p.__string(o + __p.bb_pos) : null; } }
#if ENABLE_SPAN_T
  public Span<byte> GetMessageBytes() { return __p.__vector_as_span<byte>(4, 1); }
#else
  public ArraySegment<byte>? GetMessageBytes() { return __p.__vector_as_arraysegment(4); }
#endif
  public byte[] GetMessageArray() { return __p.__vector_as_array<byte>(4); }

  public static Offset<AudioEngine.Okay> CreateOkay(FlatBufferBuilder builder,
      StringOffset messageOffset = default(StringOffset)) {
    builder.StartTable(1);
    Okay.AddMessage(builder, messageOffset);
    return Okay.EndOkay(builder);
  }

  public static void StartOkay(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddMessage(FlatBufferBuilder builder, StringOffset messageOffset) { builder.AddOffset(0, messageOffset.Value, 0); }
  public static Offset<AudioEngine.Okay> EndOkay(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.Okay>(o);
  }
}

static public class OkayVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyString(tablePos, 4 /*Message*/, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct Error : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static Error GetRootAsError(ByteBuffer _bb) { return GetRootAsError(_bb, new Error()); }
  public static Error GetRootAsError(ByteBuffer _bb, Error obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Error __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public string Message { get { int o = __p.__offset(4); return o != 0 ? __p.__string(o + __p.bb_pos) : null; } }
#if ENABLE_SPAN_T
  public Span<byte> GetMessageBytes() { return __p.__vector_as_span<byte>(4, 1); }
#else
  public ArraySegment<byte>? GetMessageBytes() { return __p.__vector_as_arraysegment(4); }
#endif
  public byte[] GetMessageArray() { return __p.__vector_as_array<byte>(4); }

  public static Offset<AudioEngine.Error> CreateError(FlatBufferBuilder builder,
      StringOffset messageOffset = default(StringOffset)) {
    builder.StartTable(1);
    Error.AddMessage(builder, messageOffset);
    return Error.EndError(builder);
  }

  public static void StartError(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddMessage(FlatBufferBuilder builder, StringOffset messageOffset) { builder.AddOffset(0, messageOffset.Value, 0); }
  public static Offset<AudioEngine.Error> EndError(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.Error>(o);
  }
}

static public class ErrorVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyString(tablePos, 4 /*Message*/, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct VersionInfo : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static VersionInfo GetRootAsVersionInfo(ByteBuffer _bb) { return GetRootAsVersionInfo(_bb, new VersionInfo()); }
  public static VersionInfo GetRootAsVersionInfo(ByteBuffer _bb, VersionInfo obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public VersionInfo __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public string Version { get { int o = __p.__offset(4); return o != 0 ? __p.__string(o + __p.bb_pos) : null; } }
#if ENABLE_SPAN_T
  public Span<byte> GetVersionBytes() { return __p.__vector_as_span<byte>(4, 1); }
#else
  public ArraySegment<byte>? GetVersionBytes() { return __p.__vector_as_arraysegment(4); }
#endif
  public byte[] GetVersionArray() { return __p.__vector_as_array<byte>(4); }

  public static Offset<AudioEngine.VersionInfo> CreateVersionInfo(FlatBufferBuilder builder,
      StringOffset versionOffset = default(StringOffset)) {
    builder.StartTable(1);
    VersionInfo.AddVersion(builder, versionOffset);
    return VersionInfo.EndVersionInfo(builder);
  }

  public static void StartVersionInfo(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddVersion(FlatBufferBuilder builder, StringOffset versionOffset) { builder.AddOffset(0, versionOffset.Value, 0); }
  public static Offset<AudioEngine.VersionInfo> EndVersionInfo(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.VersionInfo>(o);
  }
}

static public class VersionInfoVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyString(tablePos, 4 /*Version*/, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct EnableState : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static EnableState GetRootAsEnableState(ByteBuffer _bb) { return GetRootAsEnableState(_bb, new EnableState()); }
  public static EnableState GetRootAsEnableState(ByteBuffer _bb, EnableState obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public EnableState __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public bool Enabled { get { int o = __p.__offset(4); return o != 0 ? 0!=__p.bb.Get(o + __p.bb_pos) : (bool)false; } }

  public static Offset<AudioEngine.EnableState> CreateEnableState(FlatBufferBuilder builder,
      bool enabled = false) {
    builder.StartTable(1);
    EnableState.AddEnabled(builder, enabled);
    return EnableState.EndEnableState(builder);
  }

  public static void StartEnableState(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddEnabled(FlatBufferBuilder builder, bool enabled) { builder.AddBool(0, enabled, false); }
  public static Offset<AudioEngine.EnableState> EndEnableState(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.EnableState>(o);
  }
}

static public class EnableStateVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Enabled*/, 1 /*bool*/, 1, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct DeviceName : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static DeviceName GetRootAsDeviceName(ByteBuffer _bb) { return GetRootAsDeviceName(_bb, new DeviceName()); }
  public static DeviceName GetRootAsDeviceName(ByteBuffer _bb, DeviceName obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public DeviceName __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public string Name { get { int o = __p.__offset(4); return o != 0 ? __p.__string(o + __p.bb_pos) : null; } }
#if ENABLE_SPAN_T
  public Span<byte> GetNameBytes() { return __p.__vector_as_span<byte>(4, 1); }
#else
  public ArraySegment<byte>? GetNameBytes() { return __p.__vector_as_arraysegment(4); }
#endif
  public byte[] GetNameArray() { return __p.__vector_as_array<byte>(4); }

  public static Offset<AudioEngine.DeviceName> CreateDeviceName(FlatBufferBuilder builder,
      StringOffset nameOffset = default(StringOffset)) {
    builder.StartTable(1);
    DeviceName.AddName(builder, nameOffset);
    return DeviceName.EndDeviceName(builder);
  }

  public static void StartDeviceName(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddName(FlatBufferBuilder builder, StringOffset nameOffset) { builder.AddOffset(0, nameOffset.Value, 0); }
  public static Offset<AudioEngine.DeviceName> EndDeviceName(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.DeviceName>(o);
  }
}

static public class DeviceNameVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyString(tablePos, 4 /*Name*/, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct SonamiPreset : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static SonamiPreset GetRootAsSonamiPreset(ByteBuffer _bb) { return GetRootAsSonamiPreset(_bb, new SonamiPreset()); }
  public static SonamiPreset GetRootAsSonamiPreset(ByteBuffer _bb, SonamiPreset obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public SonamiPreset __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public string Preset { get { int o = __p.__offset(4); return o != 0 ? __p.__string(o + __p.bb_pos) : null; } }
#if ENABLE_SPAN_T
  public Span<byte> GetPresetBytes() { return __p.__vector_as_span<byte>(4, 1); }
#else
  public ArraySegment<byte>? GetPresetBytes() { return __p.__vector_as_arraysegment(4); }
#endif
  public byte[] GetPresetArray() { return __p.__vector_as_array<byte>(4); }

  public static Offset<AudioEngine.SonamiPreset> CreateSonamiPreset(FlatBufferBuilder builder,
      StringOffset presetOffset = default(StringOffset)) {
    builder.StartTable(1);
    SonamiPreset.AddPreset(builder, presetOffset);
    return SonamiPreset.EndSonamiPreset(builder);
  }

  public static void StartSonamiPreset(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddPreset(FlatBufferBuilder builder, StringOffset presetOffset) { builder.AddOffset(0, presetOffset.Value, 0); }
  public static Offset<AudioEngine.SonamiPreset> EndSonamiPreset(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.SonamiPreset>(o);
  }
}

static public class SonamiPresetVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyString(tablePos, 4 /*Preset*/, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct EQGains : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static EQGains GetRootAsEQGains(ByteBuffer _bb) { return GetRootAsEQGains(_bb, new EQGains()); }
  public static EQGains GetRootAsEQGains(ByteBuffer _bb, EQGains obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public EQGains __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public int BandCount { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
  public float Gains(int j) { int o = __p.__offset(6); return o != 0 ? __p.bb.GetFloat(__p.__vector(o) + j * 4) : (float)0; }
  public int GainsLength { get { int o = __p.__offset(6); return o != 0 ? __p.__vector_len(o) : 0; } }
#if ENABLE_SPAN_T
  public Span<float> GetGainsBytes() { return __p.__vector_as_span<float>(6, 4); }
#else
  public ArraySegment<byte>? GetGainsBytes() { return __p.__vector_as_arraysegment(6); }
#endif
  public float[] GetGainsArray() { return __p.__vector_as_array<float>(6); }

  public static Offset<AudioEngine.EQGains> CreateEQGains(FlatBufferBuilder builder,
      int band_count = 0,
      VectorOffset gainsOffset = default(VectorOffset)) {
    builder.StartTable(2);
    EQGains.AddGains(builder, gainsOffset);
    EQGains.AddBandCount(builder, band_count);
    return EQGains.EndEQGains(builder);
  }

  public static void StartEQGains(FlatBufferBuilder builder) { builder.StartTable(2); }
  public static void AddBandCount(FlatBufferBuilder builder, int bandCount) { builder.AddInt(0, bandCount, 0); }
  public static void AddGains(FlatBufferBuilder builder, VectorOffset gainsOffset) { builder.AddOffset(1, gainsOffset.Value, 0); }
  public static VectorOffset CreateGainsVector(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddFloat(data[i]); return builder.EndVector(); }
  public static VectorOffset CreateGainsVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateGainsVectorBlock(FlatBufferBuilder builder, ArraySegment<float> data) { builder.StartVector(4, data.Count, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateGainsVectorBlock(FlatBufferBuilder builder, IntPtr dataPtr, int sizeInBytes) { builder.StartVector(1, sizeInBytes, 1); builder.Add<float>(dataPtr, sizeInBytes); return builder.EndVector(); }
  public static void StartGainsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static Offset<AudioEngine.EQGains> EndEQGains(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.EQGains>(o);
  }
}

static public class EQGainsVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*BandCount*/, 4 /*int*/, 4, false)
      && verifier.VerifyVectorOfData(tablePos, 6 /*Gains*/, 4 /*float*/, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct Meters : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static Meters GetRootAsMeters(ByteBuffer _bb) { return GetRootAsMeters(_bb, new Meters()); }
  public static Meters GetRootAsMeters(ByteBuffer _bb, Meters obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Meters __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public float PerChannelMeters(int j) { int o = __p.__offset(4); return o != 0 ? __p.bb.GetFloat(__p.__vector(o) + j * 4) : (float)0; }
  public int PerChannelMetersLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }
#if ENABLE_SPAN_T
  public Span<float> GetPerChannelMetersBytes() { return __p.__vector_as_span<float>(4, 4); }
#else
  public ArraySegment<byte>? GetPerChannelMetersBytes() { return __p.__vector_as_arraysegment(4); }
#endif
  public float[] GetPerChannelMetersArray() { return __p.__vector_as_array<float>(4); }
  public float InputMeters(int j) { int o = __p.__offset(6); return o != 0 ? __p.bb.GetFloat(__p.__vector(o) + j * 4) : (float)0; }
  public int InputMetersLength { get { int o = __p.__offset(6); return o != 0 ? __p.__vector_len(o) : 0; } }
#if ENABLE_SPAN_T
  public Span<float> GetInputMetersBytes() { return __p.__vector_as_span<float>(6, 4); }
#else
  public ArraySegment<byte>? GetInputMetersBytes() { return __p.__vector_as_arraysegment(6); }
#endif
  public float[] GetInputMetersArray() { return __p.__vector_as_array<float>(6); }
  public float LimiterReductionMeter { get { int o = __p.__offset(8); return o != 0 ? __p.bb.GetFloat(o + __p.bb_pos) : (float)0.0f; } }
  public float InputDeesserAttenuationMeter { get { int o = __p.__offset(10); return o != 0 ? __p.bb.GetFloat(o + __p.bb_pos) : (float)0.0f; } }
  public float MicOutputLimiterReductionMeter { get { int o = __p.__offset(12); return o != 0 ? __p.bb.GetFloat(o + __p.bb_pos) : (float)0.0f; } }
  public float MicMultiBandCompressorReductionMeter(int j) { int o = __p.__offset(14); return o != 0 ? __p.bb.GetFloat(__p.__vector(o) + j * 4) : (float)0; }
  public int MicMultiBandCompressorReductionMeterLength { get { int o = __p.__offset(14); return o != 0 ? __p.__vector_len(o) : 0; } }
#if ENABLE_SPAN_T
  public Span<float> GetMicMultiBandCompressorReductionMeterBytes() { return __p.__vector_as_span<float>(14, 4); }
#else
  public ArraySegment<byte>? GetMicMultiBandCompressorReductionMeterBytes() { return __p.__vector_as_arraysegment(14); }
#endif
  public float[] GetMicMultiBandCompressorReductionMeterArray() { return __p.__vector_as_array<float>(14); }

  public static Offset<AudioEngine.Meters> CreateMeters(FlatBufferBuilder builder,
      VectorOffset per_channel_metersOffset = default(VectorOffset),
      VectorOffset input_metersOffset = default(VectorOffset),
      float limiter_reduction_meter = 0.0f,
      float input_deesser_attenuation_meter = 0.0f,
      float mic_output_limiter_reduction_meter = 0.0f,
      VectorOffset mic_multi_band_compressor_reduction_meterOffset = default(VectorOffset)) {
    builder.StartTable(6);
    Meters.AddMicMultiBandCompressorReductionMeter(builder, mic_multi_band_compressor_reduction_meterOffset);
    Meters.AddMicOutputLimiterReductionMeter(builder, mic_output_limiter_reduction_meter);
    Meters.AddInputDeesserAttenuationMeter(builder, input_deesser_attenuation_meter);
    Meters.AddLimiterReductionMeter(builder, limiter_reduction_meter);
    Meters.AddInputMeters(builder, input_metersOffset);
    Meters.AddPerChannelMeters(builder, per_channel_metersOffset);
    return Meters.EndMeters(builder);
  }

  public static void StartMeters(FlatBufferBuilder builder) { builder.StartTable(6); }
  public static void AddPerChannelMeters(FlatBufferBuilder builder, VectorOffset perChannelMetersOffset) { builder.AddOffset(0, perChannelMetersOffset.Value, 0); }
  public static VectorOffset CreatePerChannelMetersVector(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddFloat(data[i]); return builder.EndVector(); }
  public static VectorOffset CreatePerChannelMetersVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreatePerChannelMetersVectorBlock(FlatBufferBuilder builder, ArraySegment<float> data) { builder.StartVector(4, data.Count, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreatePerChannelMetersVectorBlock(FlatBufferBuilder builder, IntPtr dataPtr, int sizeInBytes) { builder.StartVector(1, sizeInBytes, 1); builder.Add<float>(dataPtr, sizeInBytes); return builder.EndVector(); }
  public static void StartPerChannelMetersVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static void AddInputMeters(FlatBufferBuilder builder, VectorOffset inputMetersOffset) { builder.AddOffset(1, inputMetersOffset.Value, 0); }
  public static VectorOffset CreateInputMetersVector(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddFloat(data[i]); return builder.EndVector(); }
  public static VectorOffset CreateInputMetersVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateInputMetersVectorBlock(FlatBufferBuilder builder, ArraySegment<float> data) { builder.StartVector(4, data.Count, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateInputMetersVectorBlock(FlatBufferBuilder builder, IntPtr dataPtr, int sizeInBytes) { builder.StartVector(1, sizeInBytes, 1); builder.Add<float>(dataPtr, sizeInBytes); return builder.EndVector(); }
  public static void StartInputMetersVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static void AddLimiterReductionMeter(FlatBufferBuilder builder, float limiterReductionMeter) { builder.AddFloat(2, limiterReductionMeter, 0.0f); }
  public static void AddInputDeesserAttenuationMeter(FlatBufferBuilder builder, float inputDeesserAttenuationMeter) { builder.AddFloat(3, inputDeesserAttenuationMeter, 0.0f); }
  public static void AddMicOutputLimiterReductionMeter(FlatBufferBuilder builder, float micOutputLimiterReductionMeter) { builder.AddFloat(4, micOutputLimiterReductionMeter, 0.0f); }
  public static void AddMicMultiBandCompressorReductionMeter(FlatBufferBuilder builder, VectorOffset micMultiBandCompressorReductionMeterOffset) { builder.AddOffset(5, micMultiBandCompressorReductionMeterOffset.Value, 0); }
  public static VectorOffset CreateMicMultiBandCompressorReductionMeterVector(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddFloat(data[i]); return builder.EndVector(); }
  public static VectorOffset CreateMicMultiBandCompressorReductionMeterVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateMicMultiBandCompressorReductionMeterVectorBlock(FlatBufferBuilder builder, ArraySegment<float> data) { builder.StartVector(4, data.Count, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateMicMultiBandCompressorReductionMeterVectorBlock(FlatBufferBuilder builder, IntPtr dataPtr, int sizeInBytes) { builder.StartVector(1, sizeInBytes, 1); builder.Add<float>(dataPtr, sizeInBytes); return builder.EndVector(); }
  public static void StartMicMultiBandCompressorReductionMeterVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static Offset<AudioEngine.Meters> EndMeters(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.Meters>(o);
  }
}

static public class MetersVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyVectorOfData(tablePos, 4 /*PerChannelMeters*/, 4 /*float*/, false)
      && verifier.VerifyVectorOfData(tablePos, 6 /*InputMeters*/, 4 /*float*/, false)
      && verifier.VerifyField(tablePos, 8 /*LimiterReductionMeter*/, 4 /*float*/, 4, false)
      && verifier.VerifyField(tablePos, 10 /*InputDeesserAttenuationMeter*/, 4 /*float*/, 4, false)
      && verifier.VerifyField(tablePos, 12 /*MicOutputLimiterReductionMeter*/, 4 /*float*/, 4, false)
      && verifier.VerifyVectorOfData(tablePos, 14 /*MicMultiBandCompressorReductionMeter*/, 4 /*float*/, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct MicModuleBypassStates : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static MicModuleBypassStates GetRootAsMicModuleBypassStates(ByteBuffer _bb) { return GetRootAsMicModuleBypassStates(_bb, new MicModuleBypassStates()); }
  public static MicModuleBypassStates GetRootAsMicModuleBypassStates(ByteBuffer _bb, MicModuleBypassStates obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public MicModuleBypassStates __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public bool States(int j) { int o = __p.__offset(4); return o != 0 ? 0!=__p.bb.Get(__p.__vector(o) + j * 1) : false; }
  public int StatesLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }
#if ENABLE_SPAN_T
  public Span<bool> GetStatesBytes() { return __p.__vector_as_span<bool>(4, 1); }
#else
  public ArraySegment<byte>? GetStatesBytes() { return __p.__vector_as_arraysegment(4); }
#endif
  public bool[] GetStatesArray() { return __p.__vector_as_array<bool>(4); }

  public static Offset<AudioEngine.MicModuleBypassStates> CreateMicModuleBypassStates(FlatBufferBuilder builder,
      VectorOffset statesOffset = default(VectorOffset)) {
    builder.StartTable(1);
    MicModuleBypassStates.AddStates(builder, statesOffset);
    return MicModuleBypassStates.EndMicModuleBypassStates(builder);
  }

  public static void StartMicModuleBypassStates(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddStates(FlatBufferBuilder builder, VectorOffset statesOffset) { builder.AddOffset(0, statesOffset.Value, 0); }
  public static VectorOffset CreateStatesVector(FlatBufferBuilder builder, bool[] data) { builder.StartVector(1, data.Length, 1); for (int i = data.Length - 1; i >= 0; i--) builder.AddBool(data[i]); return builder.EndVector(); }
  public static VectorOffset CreateStatesVectorBlock(FlatBufferBuilder builder, bool[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateStatesVectorBlock(FlatBufferBuilder builder, ArraySegment<bool> data) { builder.StartVector(1, data.Count, 1); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateStatesVectorBlock(FlatBufferBuilder builder, IntPtr dataPtr, int sizeInBytes) { builder.StartVector(1, sizeInBytes, 1); builder.Add<bool>(dataPtr, sizeInBytes); return builder.EndVector(); }
  public static void StartStatesVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(1, numElems, 1); }
  public static Offset<AudioEngine.MicModuleBypassStates> EndMicModuleBypassStates(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.MicModuleBypassStates>(o);
  }
}

static public class MicModuleBypassStatesVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyVectorOfData(tablePos, 4 /*States*/, 1 /*bool*/, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct MicNoiseSuppressionStates : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static MicNoiseSuppressionStates GetRootAsMicNoiseSuppressionStates(ByteBuffer _bb) { return GetRootAsMicNoiseSuppressionStates(_bb, new MicNoiseSuppressionStates()); }
  public static MicNoiseSuppressionStates GetRootAsMicNoiseSuppressionStates(ByteBuffer _bb, MicNoiseSuppressionStates obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public MicNoiseSuppressionStates __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public bool Suppression1Enabled { get { int o = __p.__offset(4); return o != 0 ? 0!=__p.bb.Get(o + __p.bb_pos) : (bool)false; } }
  public bool Suppression2Enabled { get { int o = __p.__offset(6); return o != 0 ? 0!=__p.bb.Get(o + __p.bb_pos) : (bool)false; } }

  public static Offset<AudioEngine.MicNoiseSuppressionStates> CreateMicNoiseSuppressionStates(FlatBufferBuilder builder,
      bool suppression1_enabled = false,
      bool suppression2_enabled = false) {
    builder.StartTable(2);
    MicNoiseSuppressionStates.AddSuppression2Enabled(builder, suppression2_enabled);
    MicNoiseSuppressionStates.AddSuppression1Enabled(builder, suppression1_enabled);
    return MicNoiseSuppressionStates.EndMicNoiseSuppressionStates(builder);
  }

  public static void StartMicNoiseSuppressionStates(FlatBufferBuilder builder) { builder.StartTable(2); }
  public static void AddSuppression1Enabled(FlatBufferBuilder builder, bool suppression1Enabled) { builder.AddBool(0, suppression1Enabled, false); }
  public static void AddSuppression2Enabled(FlatBufferBuilder builder, bool suppression2Enabled) { builder.AddBool(1, suppression2Enabled, false); }
  public static Offset<AudioEngine.MicNoiseSuppressionStates> EndMicNoiseSuppressionStates(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.MicNoiseSuppressionStates>(o);
  }
}

static public class MicNoiseSuppressionStatesVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Suppression1Enabled*/, 1 /*bool*/, 1, false)
      && verifier.VerifyField(tablePos, 6 /*Suppression2Enabled*/, 1 /*bool*/, 1, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct MicNoiseSuppressionLevel : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static MicNoiseSuppressionLevel GetRootAsMicNoiseSuppressionLevel(ByteBuffer _bb) { return GetRootAsMicNoiseSuppressionLevel(_bb, new MicNoiseSuppressionLevel()); }
  public static MicNoiseSuppressionLevel GetRootAsMicNoiseSuppressionLevel(ByteBuffer _bb, MicNoiseSuppressionLevel obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public MicNoiseSuppressionLevel __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public float Level { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetFloat(o + __p.bb_pos) : (float)0.0f; } }

  public static Offset<AudioEngine.MicNoiseSuppressionLevel> CreateMicNoiseSuppressionLevel(FlatBufferBuilder builder,
      float level = 0.0f) {
    builder.StartTable(1);
    MicNoiseSuppressionLevel.AddLevel(builder, level);
    return MicNoiseSuppressionLevel.EndMicNoiseSuppressionLevel(builder);
  }

  public static void StartMicNoiseSuppressionLevel(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddLevel(FlatBufferBuilder builder, float level) { builder.AddFloat(0, level, 0.0f); }
  public static Offset<AudioEngine.MicNoiseSuppressionLevel> EndMicNoiseSuppressionLevel(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.MicNoiseSuppressionLevel>(o);
  }
}

static public class MicNoiseSuppressionLevelVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Level*/, 4 /*float*/, 4, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct MicNoiseSuppressionLevelName : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static MicNoiseSuppressionLevelName GetRootAsMicNoiseSuppressionLevelName(ByteBuffer _bb) { return GetRootAsMicNoiseSuppressionLevelName(_bb, new MicNoiseSuppressionLevelName()); }
  public static MicNoiseSuppressionLevelName GetRootAsMicNoiseSuppressionLevelName(ByteBuffer _bb, MicNoiseSuppressionLevelName obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public MicNoiseSuppressionLevelName __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public string Name { get { int o = __p.__offset(4); return o != 0 ? __p.__string(o + __p.bb_pos) : null; } }
#if ENABLE_SPAN_T
  public Span<byte> GetNameBytes() { return __p.__vector_as_span<byte>(4, 1); }
#else
  public ArraySegment<byte>? GetNameBytes() { return __p.__vector_as_arraysegment(4); }
#endif
  public byte[] GetNameArray() { return __p.__vector_as_array<byte>(4); }

  public static Offset<AudioEngine.MicNoiseSuppressionLevelName> CreateMicNoiseSuppressionLevelName(FlatBufferBuilder builder,
      StringOffset nameOffset = default(StringOffset)) {
    builder.StartTable(1);
    MicNoiseSuppressionLevelName.AddName(builder, nameOffset);
    return MicNoiseSuppressionLevelName.EndMicNoiseSuppressionLevelName(builder);
  }

  public static void StartMicNoiseSuppressionLevelName(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddName(FlatBufferBuilder builder, StringOffset nameOffset) { builder.AddOffset(0, nameOffset.Value, 0); }
  public static Offset<AudioEngine.MicNoiseSuppressionLevelName> EndMicNoiseSuppressionLevelName(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.MicNoiseSuppressionLevelName>(o);
  }
}

static public class MicNoiseSuppressionLevelNameVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyString(tablePos, 4 /*Name*/, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct MicMultiBandCompressor : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static MicMultiBandCompressor GetRootAsMicMultiBandCompressor(ByteBuffer _bb) { return GetRootAsMicMultiBandCompressor(_bb, new MicMultiBandCompressor()); }
  public static MicMultiBandCompressor GetRootAsMicMultiBandCompressor(ByteBuffer _bb, MicMultiBandCompressor obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public MicMultiBandCompressor __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public float Threshold { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetFloat(o + __p.bb_pos) : (float)0.0f; } }
  public float Makeup { get { int o = __p.__offset(6); return o != 0 ? __p.bb.GetFloat(o + __p.bb_pos) : (float)0.0f; } }

  public static Offset<AudioEngine.MicMultiBandCompressor> CreateMicMultiBandCompressor(FlatBufferBuilder builder,
      float threshold = 0.0f,
      float makeup = 0.0f) {
    builder.StartTable(2);
    MicMultiBandCompressor.AddMakeup(builder, makeup);
    MicMultiBandCompressor.AddThreshold(builder, threshold);
    return MicMultiBandCompressor.EndMicMultiBandCompressor(builder);
  }

  public static void StartMicMultiBandCompressor(FlatBufferBuilder builder) { builder.StartTable(2); }
  public static void AddThreshold(FlatBufferBuilder builder, float threshold) { builder.AddFloat(0, threshold, 0.0f); }
  public static void AddMakeup(FlatBufferBuilder builder, float makeup) { builder.AddFloat(1, makeup, 0.0f); }
  public static Offset<AudioEngine.MicMultiBandCompressor> EndMicMultiBandCompressor(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.MicMultiBandCompressor>(o);
  }
}

static public class MicMultiBandCompressorVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Threshold*/, 4 /*float*/, 4, false)
      && verifier.VerifyField(tablePos, 6 /*Makeup*/, 4 /*float*/, 4, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct MicGain : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static MicGain GetRootAsMicGain(ByteBuffer _bb) { return GetRootAsMicGain(_bb, new MicGain()); }
  public static MicGain GetRootAsMicGain(ByteBuffer _bb, MicGain obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public MicGain __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public float Gain { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetFloat(o + __p.bb_pos) : (float)0.0f; } }

  public static Offset<AudioEngine.MicGain> CreateMicGain(FlatBufferBuilder builder,
      float gain = 0.0f) {
    builder.StartTable(1);
    MicGain.AddGain(builder, gain);
    return MicGain.EndMicGain(builder);
  }

  public static void StartMicGain(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddGain(FlatBufferBuilder builder, float gain) { builder.AddFloat(0, gain, 0.0f); }
  public static Offset<AudioEngine.MicGain> EndMicGain(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.MicGain>(o);
  }
}

static public class MicGainVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Gain*/, 4 /*float*/, 4, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct ChatSpatialPosition : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static ChatSpatialPosition GetRootAsChatSpatialPosition(ByteBuffer _bb) { return GetRootAsChatSpatialPosition(_bb, new ChatSpatialPosition()); }
  public static ChatSpatialPosition GetRootAsChatSpatialPosition(ByteBuffer _bb, ChatSpatialPosition obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public ChatSpatialPosition __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public string Position { get { int o = __p.__offset(4); return o != 0 ? __p.__string(o + __p.bb_pos) : null; } }
#if ENABLE_SPAN_T
  public Span<byte> GetPositionBytes() { return __p.__vector_as_span<byte>(4, 1); }
#else
  public ArraySegment<byte>? GetPositionBytes() { return __p.__vector_as_arraysegment(4); }
#endif
  public byte[] GetPositionArray() { return __p.__vector_as_array<byte>(4); }

  public static Offset<AudioEngine.ChatSpatialPosition> CreateChatSpatialPosition(FlatBufferBuilder builder,
      StringOffset positionOffset = default(StringOffset)) {
    builder.StartTable(1);
    ChatSpatialPosition.AddPosition(builder, positionOffset);
    return ChatSpatialPosition.EndChatSpatialPosition(builder);
  }

  public static void StartChatSpatialPosition(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddPosition(FlatBufferBuilder builder, StringOffset positionOffset) { builder.AddOffset(0, positionOffset.Value, 0); }
  public static Offset<AudioEngine.ChatSpatialPosition> EndChatSpatialPosition(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.ChatSpatialPosition>(o);
  }
}

static public class ChatSpatialPositionVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyString(tablePos, 4 /*Position*/, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct SpatialWidthControl : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static SpatialWidthControl GetRootAsSpatialWidthControl(ByteBuffer _bb) { return GetRootAsSpatialWidthControl(_bb, new SpatialWidthControl()); }
  public static SpatialWidthControl GetRootAsSpatialWidthControl(ByteBuffer _bb, SpatialWidthControl obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public SpatialWidthControl __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public float FrontWidth { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetFloat(o + __p.bb_pos) : (float)0.0f; } }
  public float RearWidth { get { int o = __p.__offset(6); return o != 0 ? __p.bb.GetFloat(o + __p.bb_pos) : (float)0.0f; } }

  public static Offset<AudioEngine.SpatialWidthControl> CreateSpatialWidthControl(FlatBufferBuilder builder,
      float front_width = 0.0f,
      float rear_width = 0.0f) {
    builder.StartTable(2);
    SpatialWidthControl.AddRearWidth(builder, rear_width);
    SpatialWidthControl.AddFrontWidth(builder, front_width);
    return SpatialWidthControl.EndSpatialWidthControl(builder);
  }

  public static void StartSpatialWidthControl(FlatBufferBuilder builder) { builder.StartTable(2); }
  public static void AddFrontWidth(FlatBufferBuilder builder, float frontWidth) { builder.AddFloat(0, frontWidth, 0.0f); }
  public static void AddRearWidth(FlatBufferBuilder builder, float rearWidth) { builder.AddFloat(1, rearWidth, 0.0f); }
  public static Offset<AudioEngine.SpatialWidthControl> EndSpatialWidthControl(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.SpatialWidthControl>(o);
  }
}

static public class SpatialWidthControlVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*FrontWidth*/, 4 /*float*/, 4, false)
      && verifier.VerifyField(tablePos, 6 /*RearWidth*/, 4 /*float*/, 4, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct LimiterParameters : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static LimiterParameters GetRootAsLimiterParameters(ByteBuffer _bb) { return GetRootAsLimiterParameters(_bb, new LimiterParameters()); }
  public static LimiterParameters GetRootAsLimiterParameters(ByteBuffer _bb, LimiterParameters obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public LimiterParameters __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public float Threshold { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetFloat(o + __p.bb_pos) : (float)0.0f; } }
  public float Makeup { get { int o = __p.__offset(6); return o != 0 ? __p.bb.GetFloat(o + __p.bb_pos) : (float)0.0f; } }

  public static Offset<AudioEngine.LimiterParameters> CreateLimiterParameters(FlatBufferBuilder builder,
      float threshold = 0.0f,
      float makeup = 0.0f) {
    builder.StartTable(2);
    LimiterParameters.AddMakeup(builder, makeup);
    LimiterParameters.AddThreshold(builder, threshold);
    return LimiterParameters.EndLimiterParameters(builder);
  }

  public static void StartLimiterParameters(FlatBufferBuilder builder) { builder.StartTable(2); }
  public static void AddThreshold(FlatBufferBuilder builder, float threshold) { builder.AddFloat(0, threshold, 0.0f); }
  public static void AddMakeup(FlatBufferBuilder builder, float makeup) { builder.AddFloat(1, makeup, 0.0f); }
  public static Offset<AudioEngine.LimiterParameters> EndLimiterParameters(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.LimiterParameters>(o);
  }
}

static public class LimiterParametersVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Threshold*/, 4 /*float*/, 4, false)
      && verifier.VerifyField(tablePos, 6 /*Makeup*/, 4 /*float*/, 4, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct HeadphoneModel : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static HeadphoneModel GetRootAsHeadphoneModel(ByteBuffer _bb) { return GetRootAsHeadphoneModel(_bb, new HeadphoneModel()); }
  public static HeadphoneModel GetRootAsHeadphoneModel(ByteBuffer _bb, HeadphoneModel obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public HeadphoneModel __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public int Model { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }

  public static Offset<AudioEngine.HeadphoneModel> CreateHeadphoneModel(FlatBufferBuilder builder,
      int model = 0) {
    builder.StartTable(1);
    HeadphoneModel.AddModel(builder, model);
    return HeadphoneModel.EndHeadphoneModel(builder);
  }

  public static void StartHeadphoneModel(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddModel(FlatBufferBuilder builder, int model) { builder.AddInt(0, model, 0); }
  public static Offset<AudioEngine.HeadphoneModel> EndHeadphoneModel(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.HeadphoneModel>(o);
  }
}

static public class HeadphoneModelVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Model*/, 4 /*int*/, 4, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct PreGainVolume : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static PreGainVolume GetRootAsPreGainVolume(ByteBuffer _bb) { return GetRootAsPreGainVolume(_bb, new PreGainVolume()); }
  public static PreGainVolume GetRootAsPreGainVolume(ByteBuffer _bb, PreGainVolume obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public PreGainVolume __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public float Volume { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetFloat(o + __p.bb_pos) : (float)0.0f; } }

  public static Offset<AudioEngine.PreGainVolume> CreatePreGainVolume(FlatBufferBuilder builder,
      float volume = 0.0f) {
    builder.StartTable(1);
    PreGainVolume.AddVolume(builder, volume);
    return PreGainVolume.EndPreGainVolume(builder);
  }

  public static void StartPreGainVolume(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddVolume(FlatBufferBuilder builder, float volume) { builder.AddFloat(0, volume, 0.0f); }
  public static Offset<AudioEngine.PreGainVolume> EndPreGainVolume(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.PreGainVolume>(o);
  }
}

static public class PreGainVolumeVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Volume*/, 4 /*float*/, 4, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct BassBoostGain : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static BassBoostGain GetRootAsBassBoostGain(ByteBuffer _bb) { return GetRootAsBassBoostGain(_bb, new BassBoostGain()); }
  public static BassBoostGain GetRootAsBassBoostGain(ByteBuffer _bb, BassBoostGain obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public BassBoostGain __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public float Gain { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetFloat(o + __p.bb_pos) : (float)0.0f; } }

  public static Offset<AudioEngine.BassBoostGain> CreateBassBoostGain(FlatBufferBuilder builder,
      float gain = 0.0f) {
    builder.StartTable(1);
    BassBoostGain.AddGain(builder, gain);
    return BassBoostGain.EndBassBoostGain(builder);
  }

  public static void StartBassBoostGain(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddGain(FlatBufferBuilder builder, float gain) { builder.AddFloat(0, gain, 0.0f); }
  public static Offset<AudioEngine.BassBoostGain> EndBassBoostGain(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.BassBoostGain>(o);
  }
}

static public class BassBoostGainVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Gain*/, 4 /*float*/, 4, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct HeadtrackingAzimuth : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static HeadtrackingAzimuth GetRootAsHeadtrackingAzimuth(ByteBuffer _bb) { return GetRootAsHeadtrackingAzimuth(_bb, new HeadtrackingAzimuth()); }
  public static HeadtrackingAzimuth GetRootAsHeadtrackingAzimuth(ByteBuffer _bb, HeadtrackingAzimuth obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public HeadtrackingAzimuth __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public float Angle { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetFloat(o + __p.bb_pos) : (float)0.0f; } }

  public static Offset<AudioEngine.HeadtrackingAzimuth> CreateHeadtrackingAzimuth(FlatBufferBuilder builder,
      float angle = 0.0f) {
    builder.StartTable(1);
    HeadtrackingAzimuth.AddAngle(builder, angle);
    return HeadtrackingAzimuth.EndHeadtrackingAzimuth(builder);
  }

  public static void StartHeadtrackingAzimuth(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddAngle(FlatBufferBuilder builder, float angle) { builder.AddFloat(0, angle, 0.0f); }
  public static Offset<AudioEngine.HeadtrackingAzimuth> EndHeadtrackingAzimuth(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.HeadtrackingAzimuth>(o);
  }
}

static public class HeadtrackingAzimuthVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Angle*/, 4 /*float*/, 4, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct PerChannelFaders : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static PerChannelFaders GetRootAsPerChannelFaders(ByteBuffer _bb) { return GetRootAsPerChannelFaders(_bb, new PerChannelFaders()); }
  public static PerChannelFaders GetRootAsPerChannelFaders(ByteBuffer _bb, PerChannelFaders obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public PerChannelFaders __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public float Faders(int j) { int o = __p.__offset(4); return o != 0 ? __p.bb.GetFloat(__p.__vector(o) + j * 4) : (float)0; }
  public int FadersLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }
#if ENABLE_SPAN_T
  public Span<float> GetFadersBytes() { return __p.__vector_as_span<float>(4, 4); }
#else
  public ArraySegment<byte>? GetFadersBytes() { return __p.__vector_as_arraysegment(4); }
#endif
  public float[] GetFadersArray() { return __p.__vector_as_array<float>(4); }

  public static Offset<AudioEngine.PerChannelFaders> CreatePerChannelFaders(FlatBufferBuilder builder,
      VectorOffset fadersOffset = default(VectorOffset)) {
    builder.StartTable(1);
    PerChannelFaders.AddFaders(builder, fadersOffset);
    return PerChannelFaders.EndPerChannelFaders(builder);
  }

  public static void StartPerChannelFaders(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddFaders(FlatBufferBuilder builder, VectorOffset fadersOffset) { builder.AddOffset(0, fadersOffset.Value, 0); }
  public static VectorOffset CreateFadersVector(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddFloat(data[i]); return builder.EndVector(); }
  public static VectorOffset CreateFadersVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateFadersVectorBlock(FlatBufferBuilder builder, ArraySegment<float> data) { builder.StartVector(4, data.Count, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateFadersVectorBlock(FlatBufferBuilder builder, IntPtr dataPtr, int sizeInBytes) { builder.StartVector(1, sizeInBytes, 1); builder.Add<float>(dataPtr, sizeInBytes); return builder.EndVector(); }
  public static void StartFadersVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static Offset<AudioEngine.PerChannelFaders> EndPerChannelFaders(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.PerChannelFaders>(o);
  }
}

static public class PerChannelFadersVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyVectorOfData(tablePos, 4 /*Faders*/, 4 /*float*/, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct ParametricEQSettings : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static ParametricEQSettings GetRootAsParametricEQSettings(ByteBuffer _bb) { return GetRootAsParametricEQSettings(_bb, new ParametricEQSettings()); }
  public static ParametricEQSettings GetRootAsParametricEQSettings(ByteBuffer _bb, ParametricEQSettings obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public ParametricEQSettings __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public float Freqs(int j) { int o = __p.__offset(4); return o != 0 ? __p.bb.GetFloat(__p.__vector(o) + j * 4) : (float)0; }
  public int FreqsLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }
#if ENABLE_SPAN_T
  public Span<float> GetFreqsBytes() { return __p.__vector_as_span<float>(4, 4); }
#else
  public ArraySegment<byte>? GetFreqsBytes() { return __p.__vector_as_arraysegment(4); }
#endif
  public float[] GetFreqsArray() { return __p.__vector_as_array<float>(4); }
  public float BandWidths(int j) { int o = __p.__offset(6); return o != 0 ? __p.bb.GetFloat(__p.__vector(o) + j * 4) : (float)0; }
  public int BandWidthsLength { get { int o = __p.__offset(6); return o != 0 ? __p.__vector_len(o) : 0; } }
#if ENABLE_SPAN_T
  public Span<float> GetBandWidthsBytes() { return __p.__vector_as_span<float>(6, 4); }
#else
  public ArraySegment<byte>? GetBandWidthsBytes() { return __p.__vector_as_arraysegment(6); }
#endif
  public float[] GetBandWidthsArray() { return __p.__vector_as_array<float>(6); }
  public float Gains(int j) { int o = __p.__offset(8); return o != 0 ? __p.bb.GetFloat(__p.__vector(o) + j * 4) : (float)0; }
  public int GainsLength { get { int o = __p.__offset(8); return o != 0 ? __p.__vector_len(o) : 0; } }
#if ENABLE_SPAN_T
  public Span<float> GetGainsBytes() { return __p.__vector_as_span<float>(8, 4); }
#else
  public ArraySegment<byte>? GetGainsBytes() { return __p.__vector_as_arraysegment(8); }
#endif
  public float[] GetGainsArray() { return __p.__vector_as_array<float>(8); }
  public int Types(int j) { int o = __p.__offset(10); return o != 0 ? __p.bb.GetInt(__p.__vector(o) + j * 4) : (int)0; }
  public int TypesLength { get { int o = __p.__offset(10); return o != 0 ? __p.__vector_len(o) : 0; } }
#if ENABLE_SPAN_T
  public Span<int> GetTypesBytes() { return __p.__vector_as_span<int>(10, 4); }
#else
  public ArraySegment<byte>? GetTypesBytes() { return __p.__vector_as_arraysegment(10); }
#endif
  public int[] GetTypesArray() { return __p.__vector_as_array<int>(10); }

  public static Offset<AudioEngine.ParametricEQSettings> CreateParametricEQSettings(FlatBufferBuilder builder,
      VectorOffset freqsOffset = default(VectorOffset),
      VectorOffset band_widthsOffset = default(VectorOffset),
      VectorOffset gainsOffset = default(VectorOffset),
      VectorOffset typesOffset = default(VectorOffset)) {
    builder.StartTable(4);
    ParametricEQSettings.AddTypes(builder, typesOffset);
    ParametricEQSettings.AddGains(builder, gainsOffset);
    ParametricEQSettings.AddBandWidths(builder, band_widthsOffset);
    ParametricEQSettings.AddFreqs(builder, freqsOffset);
    return ParametricEQSettings.EndParametricEQSettings(builder);
  }

  public static void StartParametricEQSettings(FlatBufferBuilder builder) { builder.StartTable(4); }
  public static void AddFreqs(FlatBufferBuilder builder, VectorOffset freqsOffset) { builder.AddOffset(0, freqsOffset.Value, 0); }
  public static VectorOffset CreateFreqsVector(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddFloat(data[i]); return builder.EndVector(); }
  public static VectorOffset CreateFreqsVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateFreqsVectorBlock(FlatBufferBuilder builder, ArraySegment<float> data) { builder.StartVector(4, data.Count, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateFreqsVectorBlock(FlatBufferBuilder builder, IntPtr dataPtr, int sizeInBytes) { builder.StartVector(1, sizeInBytes, 1); builder.Add<float>(dataPtr, sizeInBytes); return builder.EndVector(); }
  public static void StartFreqsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static void AddBandWidths(FlatBufferBuilder builder, VectorOffset bandWidthsOffset) { builder.AddOffset(1, bandWidthsOffset.Value, 0); }
  public static VectorOffset CreateBandWidthsVector(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddFloat(data[i]); return builder.EndVector(); }
  public static VectorOffset CreateBandWidthsVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateBandWidthsVectorBlock(FlatBufferBuilder builder, ArraySegment<float> data) { builder.StartVector(4, data.Count, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateBandWidthsVectorBlock(FlatBufferBuilder builder, IntPtr dataPtr, int sizeInBytes) { builder.StartVector(1, sizeInBytes, 1); builder.Add<float>(dataPtr, sizeInBytes); return builder.EndVector(); }
  public static void StartBandWidthsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static void AddGains(FlatBufferBuilder builder, VectorOffset gainsOffset) { builder.AddOffset(2, gainsOffset.Value, 0); }
  public static VectorOffset CreateGainsVector(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddFloat(data[i]); return builder.EndVector(); }
  public static VectorOffset CreateGainsVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateGainsVectorBlock(FlatBufferBuilder builder, ArraySegment<float> data) { builder.StartVector(4, data.Count, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateGainsVectorBlock(FlatBufferBuilder builder, IntPtr dataPtr, int sizeInBytes) { builder.StartVector(1, sizeInBytes, 1); builder.Add<float>(dataPtr, sizeInBytes); return builder.EndVector(); }
  public static void StartGainsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static void AddTypes(FlatBufferBuilder builder, VectorOffset typesOffset) { builder.AddOffset(3, typesOffset.Value, 0); }
  public static VectorOffset CreateTypesVector(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddInt(data[i]); return builder.EndVector(); }
  public static VectorOffset CreateTypesVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateTypesVectorBlock(FlatBufferBuilder builder, ArraySegment<int> data) { builder.StartVector(4, data.Count, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateTypesVectorBlock(FlatBufferBuilder builder, IntPtr dataPtr, int sizeInBytes) { builder.StartVector(1, sizeInBytes, 1); builder.Add<int>(dataPtr, sizeInBytes); return builder.EndVector(); }
  public static void StartTypesVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static Offset<AudioEngine.ParametricEQSettings> EndParametricEQSettings(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.ParametricEQSettings>(o);
  }
}

static public class ParametricEQSettingsVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyVectorOfData(tablePos, 4 /*Freqs*/, 4 /*float*/, false)
      && verifier.VerifyVectorOfData(tablePos, 6 /*BandWidths*/, 4 /*float*/, false)
      && verifier.VerifyVectorOfData(tablePos, 8 /*Gains*/, 4 /*float*/, false)
      && verifier.VerifyVectorOfData(tablePos, 10 /*Types*/, 4 /*int*/, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct OutputExperience : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static OutputExperience GetRootAsOutputExperience(ByteBuffer _bb) { return GetRootAsOutputExperience(_bb, new OutputExperience()); }
  public static OutputExperience GetRootAsOutputExperience(ByteBuffer _bb, OutputExperience obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public OutputExperience __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public int Experience { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }

  public static Offset<AudioEngine.OutputExperience> CreateOutputExperience(FlatBufferBuilder builder,
      int experience = 0) {
    builder.StartTable(1);
    OutputExperience.AddExperience(builder, experience);
    return OutputExperience.EndOutputExperience(builder);
  }

  public static void StartOutputExperience(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddExperience(FlatBufferBuilder builder, int experience) { builder.AddInt(0, experience, 0); }
  public static Offset<AudioEngine.OutputExperience> EndOutputExperience(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.OutputExperience>(o);
  }
}

static public class OutputExperienceVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Experience*/, 4 /*int*/, 4, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct OutputDistance : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static OutputDistance GetRootAsOutputDistance(ByteBuffer _bb) { return GetRootAsOutputDistance(_bb, new OutputDistance()); }
  public static OutputDistance GetRootAsOutputDistance(ByteBuffer _bb, OutputDistance obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public OutputDistance __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public float Distance { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetFloat(o + __p.bb_pos) : (float)0.0f; } }

  public static Offset<AudioEngine.OutputDistance> CreateOutputDistance(FlatBufferBuilder builder,
      float distance = 0.0f) {
    builder.StartTable(1);
    OutputDistance.AddDistance(builder, distance);
    return OutputDistance.EndOutputDistance(builder);
  }

  public static void StartOutputDistance(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddDistance(FlatBufferBuilder builder, float distance) { builder.AddFloat(0, distance, 0.0f); }
  public static Offset<AudioEngine.OutputDistance> EndOutputDistance(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.OutputDistance>(o);
  }
}

static public class OutputDistanceVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Distance*/, 4 /*float*/, 4, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct PerChannelSoloStates : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static PerChannelSoloStates GetRootAsPerChannelSoloStates(ByteBuffer _bb) { return GetRootAsPerChannelSoloStates(_bb, new PerChannelSoloStates()); }
  public static PerChannelSoloStates GetRootAsPerChannelSoloStates(ByteBuffer _bb, PerChannelSoloStates obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public PerChannelSoloStates __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public bool States(int j) { int o = __p.__offset(4); return o != 0 ? 0!=__p.bb.Get(__p.__vector(o) + j * 1) : false; }
  public int StatesLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }
#if ENABLE_SPAN_T
  public Span<bool> GetStatesBytes() { return __p.__vector_as_span<bool>(4, 1); }
#else
  public ArraySegment<byte>? GetStatesBytes() { return __p.__vector_as_arraysegment(4); }
#endif
  public bool[] GetStatesArray() { return __p.__vector_as_array<bool>(4); }

  public static Offset<AudioEngine.PerChannelSoloStates> CreatePerChannelSoloStates(FlatBufferBuilder builder,
      VectorOffset statesOffset = default(VectorOffset)) {
    builder.StartTable(1);
    PerChannelSoloStates.AddStates(builder, statesOffset);
    return PerChannelSoloStates.EndPerChannelSoloStates(builder);
  }

  public static void StartPerChannelSoloStates(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddStates(FlatBufferBuilder builder, VectorOffset statesOffset) { builder.AddOffset(0, statesOffset.Value, 0); }
  public static VectorOffset CreateStatesVector(FlatBufferBuilder builder, bool[] data) { builder.StartVector(1, data.Length, 1); for (int i = data.Length - 1; i >= 0; i--) builder.AddBool(data[i]); return builder.EndVector(); }
  public static VectorOffset CreateStatesVectorBlock(FlatBufferBuilder builder, bool[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateStatesVectorBlock(FlatBufferBuilder builder, ArraySegment<bool> data) { builder.StartVector(1, data.Count, 1); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateStatesVectorBlock(FlatBufferBuilder builder, IntPtr dataPtr, int sizeInBytes) { builder.StartVector(1, sizeInBytes, 1); builder.Add<bool>(dataPtr, sizeInBytes); return builder.EndVector(); }
  public static void StartStatesVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(1, numElems, 1); }
  public static Offset<AudioEngine.PerChannelSoloStates> EndPerChannelSoloStates(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.PerChannelSoloStates>(o);
  }
}

static public class PerChannelSoloStatesVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyVectorOfData(tablePos, 4 /*States*/, 1 /*bool*/, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct PerChannelMuteStates : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static PerChannelMuteStates GetRootAsPerChannelMuteStates(ByteBuffer _bb) { return GetRootAsPerChannelMuteStates(_bb, new PerChannelMuteStates()); }
  public static PerChannelMuteStates GetRootAsPerChannelMuteStates(ByteBuffer _bb, PerChannelMuteStates obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public PerChannelMuteStates __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public bool States(int j) { int o = __p.__offset(4); return o != 0 ? 0!=__p.bb.Get(__p.__vector(o) + j * 1) : false; }
  public int StatesLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }
#if ENABLE_SPAN_T
  public Span<bool> GetStatesBytes() { return __p.__vector_as_span<bool>(4, 1); }
#else
  public ArraySegment<byte>? GetStatesBytes() { return __p.__vector_as_arraysegment(4); }
#endif
  public bool[] GetStatesArray() { return __p.__vector_as_array<bool>(4); }

  public static Offset<AudioEngine.PerChannelMuteStates> CreatePerChannelMuteStates(FlatBufferBuilder builder,
      VectorOffset statesOffset = default(VectorOffset)) {
    builder.StartTable(1);
    PerChannelMuteStates.AddStates(builder, statesOffset);
    return PerChannelMuteStates.EndPerChannelMuteStates(builder);
  }

  public static void StartPerChannelMuteStates(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddStates(FlatBufferBuilder builder, VectorOffset statesOffset) { builder.AddOffset(0, statesOffset.Value, 0); }
  public static VectorOffset CreateStatesVector(FlatBufferBuilder builder, bool[] data) { builder.StartVector(1, data.Length, 1); for (int i = data.Length - 1; i >= 0; i--) builder.AddBool(data[i]); return builder.EndVector(); }
  public static VectorOffset CreateStatesVectorBlock(FlatBufferBuilder builder, bool[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateStatesVectorBlock(FlatBufferBuilder builder, ArraySegment<bool> data) { builder.StartVector(1, data.Count, 1); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateStatesVectorBlock(FlatBufferBuilder builder, IntPtr dataPtr, int sizeInBytes) { builder.StartVector(1, sizeInBytes, 1); builder.Add<bool>(dataPtr, sizeInBytes); return builder.EndVector(); }
  public static void StartStatesVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(1, numElems, 1); }
  public static Offset<AudioEngine.PerChannelMuteStates> EndPerChannelMuteStates(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.PerChannelMuteStates>(o);
  }
}

static public class PerChannelMuteStatesVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyVectorOfData(tablePos, 4 /*States*/, 1 /*bool*/, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct InputRecordingStates : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static InputRecordingStates GetRootAsInputRecordingStates(ByteBuffer _bb) { return GetRootAsInputRecordingStates(_bb, new InputRecordingStates()); }
  public static InputRecordingStates GetRootAsInputRecordingStates(ByteBuffer _bb, InputRecordingStates obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public InputRecordingStates __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public bool IsRecording { get { int o = __p.__offset(4); return o != 0 ? 0!=__p.bb.Get(o + __p.bb_pos) : (bool)false; } }
  public bool IsPlaying { get { int o = __p.__offset(6); return o != 0 ? 0!=__p.bb.Get(o + __p.bb_pos) : (bool)false; } }

  public static Offset<AudioEngine.InputRecordingStates> CreateInputRecordingStates(FlatBufferBuilder builder,
      bool is_recording = false,
      bool is_playing = false) {
    builder.StartTable(2);
    InputRecordingStates.AddIsPlaying(builder, is_playing);
    InputRecordingStates.AddIsRecording(builder, is_recording);
    return InputRecordingStates.EndInputRecordingStates(builder);
  }

  public static void StartInputRecordingStates(FlatBufferBuilder builder) { builder.StartTable(2); }
  public static void AddIsRecording(FlatBufferBuilder builder, bool isRecording) { builder.AddBool(0, isRecording, false); }
  public static void AddIsPlaying(FlatBufferBuilder builder, bool isPlaying) { builder.AddBool(1, isPlaying, false); }
  public static Offset<AudioEngine.InputRecordingStates> EndInputRecordingStates(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.InputRecordingStates>(o);
  }
}

static public class InputRecordingStatesVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*IsRecording*/, 1 /*bool*/, 1, false)
      && verifier.VerifyField(tablePos, 6 /*IsPlaying*/, 1 /*bool*/, 1, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct DeEsserParameters : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static DeEsserParameters GetRootAsDeEsserParameters(ByteBuffer _bb) { return GetRootAsDeEsserParameters(_bb, new DeEsserParameters()); }
  public static DeEsserParameters GetRootAsDeEsserParameters(ByteBuffer _bb, DeEsserParameters obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public DeEsserParameters __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public float Threshold { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetFloat(o + __p.bb_pos) : (float)0.0f; } }
  public float Freq { get { int o = __p.__offset(6); return o != 0 ? __p.bb.GetFloat(o + __p.bb_pos) : (float)0.0f; } }

  public static Offset<AudioEngine.DeEsserParameters> CreateDeEsserParameters(FlatBufferBuilder builder,
      float threshold = 0.0f,
      float freq = 0.0f) {
    builder.StartTable(2);
    DeEsserParameters.AddFreq(builder, freq);
    DeEsserParameters.AddThreshold(builder, threshold);
    return DeEsserParameters.EndDeEsserParameters(builder);
  }

  public static void StartDeEsserParameters(FlatBufferBuilder builder) { builder.StartTable(2); }
  public static void AddThreshold(FlatBufferBuilder builder, float threshold) { builder.AddFloat(0, threshold, 0.0f); }
  public static void AddFreq(FlatBufferBuilder builder, float freq) { builder.AddFloat(1, freq, 0.0f); }
  public static Offset<AudioEngine.DeEsserParameters> EndDeEsserParameters(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.DeEsserParameters>(o);
  }
}

static public class DeEsserParametersVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Threshold*/, 4 /*float*/, 4, false)
      && verifier.VerifyField(tablePos, 6 /*Freq*/, 4 /*float*/, 4, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct FilePath : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static FilePath GetRootAsFilePath(ByteBuffer _bb) { return GetRootAsFilePath(_bb, new FilePath()); }
  public static FilePath GetRootAsFilePath(ByteBuffer _bb, FilePath obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public FilePath __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public string Path { get { int o = __p.__offset(4); return o != 0 ? __p.__string(o + __p.bb_pos) : null; } }
#if ENABLE_SPAN_T
  public Span<byte> GetPathBytes() { return __p.__vector_as_span<byte>(4, 1); }
#else
  public ArraySegment<byte>? GetPathBytes() { return __p.__vector_as_arraysegment(4); }
#endif
  public byte[] GetPathArray() { return __p.__vector_as_array<byte>(4); }

  public static Offset<AudioEngine.FilePath> CreateFilePath(FlatBufferBuilder builder,
      StringOffset pathOffset = default(StringOffset)) {
    builder.StartTable(1);
    FilePath.AddPath(builder, pathOffset);
    return FilePath.EndFilePath(builder);
  }

  public static void StartFilePath(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddPath(FlatBufferBuilder builder, StringOffset pathOffset) { builder.AddOffset(0, pathOffset.Value, 0); }
  public static Offset<AudioEngine.FilePath> EndFilePath(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.FilePath>(o);
  }
}

static public class FilePathVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyString(tablePos, 4 /*Path*/, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct Surround12ChIdleTimeoutSettings : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static Surround12ChIdleTimeoutSettings GetRootAsSurround12ChIdleTimeoutSettings(ByteBuffer _bb) { return GetRootAsSurround12ChIdleTimeoutSettings(_bb, new Surround12ChIdleTimeoutSettings()); }
  public static Surround12ChIdleTimeoutSettings GetRootAsSurround12ChIdleTimeoutSettings(ByteBuffer _bb, Surround12ChIdleTimeoutSettings obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Surround12ChIdleTimeoutSettings __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public int Case1Seconds { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
  public int Case2Seconds { get { int o = __p.__offset(6); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }

  public static Offset<AudioEngine.Surround12ChIdleTimeoutSettings> CreateSurround12ChIdleTimeoutSettings(FlatBufferBuilder builder,
      int case1_seconds = 0,
      int case2_seconds = 0) {
    builder.StartTable(2);
    Surround12ChIdleTimeoutSettings.AddCase2Seconds(builder, case2_seconds);
    Surround12ChIdleTimeoutSettings.AddCase1Seconds(builder, case1_seconds);
    return Surround12ChIdleTimeoutSettings.EndSurround12ChIdleTimeoutSettings(builder);
  }

  public static void StartSurround12ChIdleTimeoutSettings(FlatBufferBuilder builder) { builder.StartTable(2); }
  public static void AddCase1Seconds(FlatBufferBuilder builder, int case1Seconds) { builder.AddInt(0, case1Seconds, 0); }
  public static void AddCase2Seconds(FlatBufferBuilder builder, int case2Seconds) { builder.AddInt(1, case2Seconds, 0); }
  public static Offset<AudioEngine.Surround12ChIdleTimeoutSettings> EndSurround12ChIdleTimeoutSettings(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.Surround12ChIdleTimeoutSettings>(o);
  }
}

static public class Surround12ChIdleTimeoutSettingsVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Case1Seconds*/, 4 /*int*/, 4, false)
      && verifier.VerifyField(tablePos, 6 /*Case2Seconds*/, 4 /*int*/, 4, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct DeviceEndpointEnablement : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static DeviceEndpointEnablement GetRootAsDeviceEndpointEnablement(ByteBuffer _bb) { return GetRootAsDeviceEndpointEnablement(_bb, new DeviceEndpointEnablement()); }
  public static DeviceEndpointEnablement GetRootAsDeviceEndpointEnablement(ByteBuffer _bb, DeviceEndpointEnablement obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public DeviceEndpointEnablement __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public string DeviceId { get { int o = __p.__offset(4); return o != 0 ? __p.__string(o + __p.bb_pos) : null; } }
#if ENABLE_SPAN_T
  public Span<byte> GetDeviceIdBytes() { return __p.__vector_as_span<byte>(4, 1); }
#else
  public ArraySegment<byte>? GetDeviceIdBytes() { return __p.__vector_as_arraysegment(4); }
#endif
  public byte[] GetDeviceIdArray() { return __p.__vector_as_array<byte>(4); }
  public bool Enabled { get { int o = __p.__offset(6); return o != 0 ? 0!=__p.bb.Get(o + __p.bb_pos) : (bool)false; } }

  public static Offset<AudioEngine.DeviceEndpointEnablement> CreateDeviceEndpointEnablement(FlatBufferBuilder builder,
      StringOffset device_idOffset = default(StringOffset),
      bool enabled = false) {
    builder.StartTable(2);
    DeviceEndpointEnablement.AddDeviceId(builder, device_idOffset);
    DeviceEndpointEnablement.AddEnabled(builder, enabled);
    return DeviceEndpointEnablement.EndDeviceEndpointEnablement(builder);
  }

  public static void StartDeviceEndpointEnablement(FlatBufferBuilder builder) { builder.StartTable(2); }
  public static void AddDeviceId(FlatBufferBuilder builder, StringOffset deviceIdOffset) { builder.AddOffset(0, deviceIdOffset.Value, 0); }
  public static void AddEnabled(FlatBufferBuilder builder, bool enabled) { builder.AddBool(1, enabled, false); }
  public static Offset<AudioEngine.DeviceEndpointEnablement> EndDeviceEndpointEnablement(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.DeviceEndpointEnablement>(o);
  }
}

static public class DeviceEndpointEnablementVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyString(tablePos, 4 /*DeviceId*/, false)
      && verifier.VerifyField(tablePos, 6 /*Enabled*/, 1 /*bool*/, 1, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct DeviceEndpointInfo : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static DeviceEndpointInfo GetRootAsDeviceEndpointInfo(ByteBuffer _bb) { return GetRootAsDeviceEndpointInfo(_bb, new DeviceEndpointInfo()); }
  public static DeviceEndpointInfo GetRootAsDeviceEndpointInfo(ByteBuffer _bb, DeviceEndpointInfo obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public DeviceEndpointInfo __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public string DeviceId { get { int o = __p.__offset(4); return o != 0 ? __p.__string(o + __p.bb_pos) : null; } }
#if ENABLE_SPAN_T
  public Span<byte> GetDeviceIdBytes() { return __p.__vector_as_span<byte>(4, 1); }
#else
  public ArraySegment<byte>? GetDeviceIdBytes() { return __p.__vector_as_arraysegment(4); }
#endif
  public byte[] GetDeviceIdArray() { return __p.__vector_as_array<byte>(4); }
  public string Name { get { int o = __p.__offset(6); return o != 0 ? __p.__string(o + __p.bb_pos) : null; } }
#if ENABLE_SPAN_T
  public Span<byte> GetNameBytes() { return __p.__vector_as_span<byte>(6, 1); }
#else
  public ArraySegment<byte>? GetNameBytes() { return __p.__vector_as_arraysegment(6); }
#endif
  public byte[] GetNameArray() { return __p.__vector_as_array<byte>(6); }
  public bool Enabled { get { int o = __p.__offset(8); return o != 0 ? 0!=__p.bb.Get(o + __p.bb_pos) : (bool)false; } }

  public static Offset<AudioEngine.DeviceEndpointInfo> CreateDeviceEndpointInfo(FlatBufferBuilder builder,
      StringOffset device_idOffset = default(StringOffset),
      StringOffset nameOffset = default(StringOffset),
      bool enabled = false) {
    builder.StartTable(3);
    DeviceEndpointInfo.AddName(builder, nameOffset);
    DeviceEndpointInfo.AddDeviceId(builder, device_idOffset);
    DeviceEndpointInfo.AddEnabled(builder, enabled);
    return DeviceEndpointInfo.EndDeviceEndpointInfo(builder);
  }

  public static void StartDeviceEndpointInfo(FlatBufferBuilder builder) { builder.StartTable(3); }
  public static void AddDeviceId(FlatBufferBuilder builder, StringOffset deviceIdOffset) { builder.AddOffset(0, deviceIdOffset.Value, 0); }
  public static void AddName(FlatBufferBuilder builder, StringOffset nameOffset) { builder.AddOffset(1, nameOffset.Value, 0); }
  public static void AddEnabled(FlatBufferBuilder builder, bool enabled) { builder.AddBool(2, enabled, false); }
  public static Offset<AudioEngine.DeviceEndpointInfo> EndDeviceEndpointInfo(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.DeviceEndpointInfo>(o);
  }
}

static public class DeviceEndpointInfoVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyString(tablePos, 4 /*DeviceId*/, false)
      && verifier.VerifyString(tablePos, 6 /*Name*/, false)
      && verifier.VerifyField(tablePos, 8 /*Enabled*/, 1 /*bool*/, 1, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct DeviceEndpointList : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static DeviceEndpointList GetRootAsDeviceEndpointList(ByteBuffer _bb) { return GetRootAsDeviceEndpointList(_bb, new DeviceEndpointList()); }
  public static DeviceEndpointList GetRootAsDeviceEndpointList(ByteBuffer _bb, DeviceEndpointList obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public DeviceEndpointList __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public AudioEngine.DeviceEndpointInfo? Endpoints(int j) { int o = __p.__offset(4); return o != 0 ? (AudioEngine.DeviceEndpointInfo?)(new AudioEngine.DeviceEndpointInfo()).__assign(__p.__indirect(__p.__vector(o) + j * 4), __p.bb) : null; }
  public int EndpointsLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }

  public static Offset<AudioEngine.DeviceEndpointList> CreateDeviceEndpointList(FlatBufferBuilder builder,
      VectorOffset endpointsOffset = default(VectorOffset)) {
    builder.StartTable(1);
    DeviceEndpointList.AddEndpoints(builder, endpointsOffset);
    return DeviceEndpointList.EndDeviceEndpointList(builder);
  }

  public static void StartDeviceEndpointList(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddEndpoints(FlatBufferBuilder builder, VectorOffset endpointsOffset) { builder.AddOffset(0, endpointsOffset.Value, 0); }
  public static VectorOffset CreateEndpointsVector(FlatBufferBuilder builder, Offset<AudioEngine.DeviceEndpointInfo>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static VectorOffset CreateEndpointsVectorBlock(FlatBufferBuilder builder, Offset<AudioEngine.DeviceEndpointInfo>[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateEndpointsVectorBlock(FlatBufferBuilder builder, ArraySegment<Offset<AudioEngine.DeviceEndpointInfo>> data) { builder.StartVector(4, data.Count, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateEndpointsVectorBlock(FlatBufferBuilder builder, IntPtr dataPtr, int sizeInBytes) { builder.StartVector(1, sizeInBytes, 1); builder.Add<Offset<AudioEngine.DeviceEndpointInfo>>(dataPtr, sizeInBytes); return builder.EndVector(); }
  public static void StartEndpointsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static Offset<AudioEngine.DeviceEndpointList> EndDeviceEndpointList(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.DeviceEndpointList>(o);
  }
}

static public class DeviceEndpointListVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyVectorOfTables(tablePos, 4 /*Endpoints*/, AudioEngine.DeviceEndpointInfoVerify.Verify, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct Surround12ChIdleStateChanged : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static Surround12ChIdleStateChanged GetRootAsSurround12ChIdleStateChanged(ByteBuffer _bb) { return GetRootAsSurround12ChIdleStateChanged(_bb, new Surround12ChIdleStateChanged()); }
  public static Surround12ChIdleStateChanged GetRootAsSurround12ChIdleStateChanged(ByteBuffer _bb, Surround12ChIdleStateChanged obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Surround12ChIdleStateChanged __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public AudioEngine.Surround12ChIdleState OldState { get { int o = __p.__offset(4); return o != 0 ? (AudioEngine.Surround12ChIdleState)__p.bb.GetSbyte(o + __p.bb_pos) : AudioEngine.Surround12ChIdleState.None; } }
  public AudioEngine.Surround12ChIdleState NewState { get { int o = __p.__offset(6); return o != 0 ? (AudioEngine.Surround12ChIdleState)__p.bb.GetSbyte(o + __p.bb_pos) : AudioEngine.Surround12ChIdleState.None; } }

  public static Offset<AudioEngine.Surround12ChIdleStateChanged> CreateSurround12ChIdleStateChanged(FlatBufferBuilder builder,
      AudioEngine.Surround12ChIdleState old_state = AudioEngine.Surround12ChIdleState.None,
      AudioEngine.Surround12ChIdleState new_state = AudioEngine.Surround12ChIdleState.None) {
    builder.StartTable(2);
    Surround12ChIdleStateChanged.AddNewState(builder, new_state);
    Surround12ChIdleStateChanged.AddOldState(builder, old_state);
    return Surround12ChIdleStateChanged.EndSurround12ChIdleStateChanged(builder);
  }

  public static void StartSurround12ChIdleStateChanged(FlatBufferBuilder builder) { builder.StartTable(2); }
  public static void AddOldState(FlatBufferBuilder builder, AudioEngine.Surround12ChIdleState oldState) { builder.AddSbyte(0, (sbyte)oldState, 0); }
  public static void AddNewState(FlatBufferBuilder builder, AudioEngine.Surround12ChIdleState newState) { builder.AddSbyte(1, (sbyte)newState, 0); }
  public static Offset<AudioEngine.Surround12ChIdleStateChanged> EndSurround12ChIdleStateChanged(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.Surround12ChIdleStateChanged>(o);
  }
}

static public class Surround12ChIdleStateChangedVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*OldState*/, 1 /*AudioEngine.Surround12ChIdleState*/, 1, false)
      && verifier.VerifyField(tablePos, 6 /*NewState*/, 1 /*AudioEngine.Surround12ChIdleState*/, 1, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct Notification : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static Notification GetRootAsNotification(ByteBuffer _bb) { return GetRootAsNotification(_bb, new Notification()); }
  public static Notification GetRootAsNotification(ByteBuffer _bb, Notification obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Notification __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public AudioEngine.NotificationType NotificationType { get { int o = __p.__offset(4); return o != 0 ? (AudioEngine.NotificationType)__p.bb.GetSbyte(o + __p.bb_pos) : AudioEngine.NotificationType.None; } }
  public AudioEngine.NotificationPayload PayloadType { get { int o = __p.__offset(6); return o != 0 ? (AudioEngine.NotificationPayload)__p.bb.Get(o + __p.bb_pos) : AudioEngine.NotificationPayload.NONE; } }
  public TTable? Payload<TTable>() where TTable : struct, IFlatbufferObject { int o = __p.__offset(8); return o != 0 ? (TTable?)__p.__union<TTable>(o + __p.bb_pos) : null; }
  public AudioEngine.Surround12ChIdleStateChanged PayloadAsSurround12ChIdleStateChanged() { return Payload<AudioEngine.Surround12ChIdleStateChanged>().Value; }

  public static Offset<AudioEngine.Notification> CreateNotification(FlatBufferBuilder builder,
      AudioEngine.NotificationType notification_type = AudioEngine.NotificationType.None,
      AudioEngine.NotificationPayload payload_type = AudioEngine.NotificationPayload.NONE,
      int payloadOffset = 0) {
    builder.StartTable(3);
    Notification.AddPayload(builder, payloadOffset);
    Notification.AddPayloadType(builder, payload_type);
    Notification.AddNotificationType(builder, notification_type);
    return Notification.EndNotification(builder);
  }

  public static void StartNotification(FlatBufferBuilder builder) { builder.StartTable(3); }
  public static void AddNotificationType(FlatBufferBuilder builder, AudioEngine.NotificationType notificationType) { builder.AddSbyte(0, (sbyte)notificationType, 0); }
  public static void AddPayloadType(FlatBufferBuilder builder, AudioEngine.NotificationPayload payloadType) { builder.AddByte(1, (byte)payloadType, 0); }
  public static void AddPayload(FlatBufferBuilder builder, int payloadOffset) { builder.AddOffset(2, payloadOffset, 0); }
  public static Offset<AudioEngine.Notification> EndNotification(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.Notification>(o);
  }
}

static public class NotificationVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*NotificationType*/, 1 /*AudioEngine.NotificationType*/, 1, false)
      && verifier.VerifyField(tablePos, 6 /*PayloadType*/, 1 /*AudioEngine.NotificationPayload*/, 1, false)
      && verifier.VerifyUnion(tablePos, 6, 8 /*Payload*/, AudioEngine.NotificationPayloadVerify.Verify, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

public struct Message : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static Message GetRootAsMessage(ByteBuffer _bb) { return GetRootAsMessage(_bb, new Message()); }
  public static Message GetRootAsMessage(ByteBuffer _bb, Message obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Message __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public AudioEngine.MessageType ContentType { get { int o = __p.__offset(4); return o != 0 ? (AudioEngine.MessageType)__p.bb.Get(o + __p.bb_pos) : AudioEngine.MessageType.NONE; } }
  public TTable? Content<TTable>() where TTable : struct, IFlatbufferObject { int o = __p.__offset(6); return o != 0 ? (TTable?)__p.__union<TTable>(o + __p.bb_pos) : null; }
  public AudioEngine.Request ContentAsRequest() { return Content<AudioEngine.Request>().Value; }
  public AudioEngine.Response ContentAsResponse() { return Content<AudioEngine.Response>().Value; }

  public static Offset<AudioEngine.Message> CreateMessage(FlatBufferBuilder builder,
      AudioEngine.MessageType content_type = AudioEngine.MessageType.NONE,
      int contentOffset = 0) {
    builder.StartTable(2);
    Message.AddContent(builder, contentOffset);
    Message.AddContentType(builder, content_type);
    return Message.EndMessage(builder);
  }

  public static void StartMessage(FlatBufferBuilder builder) { builder.StartTable(2); }
  public static void AddContentType(FlatBufferBuilder builder, AudioEngine.MessageType contentType) { builder.AddByte(0, (byte)contentType, 0); }
  public static void AddContent(FlatBufferBuilder builder, int contentOffset) { builder.AddOffset(1, contentOffset, 0); }
  public static Offset<AudioEngine.Message> EndMessage(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioEngine.Message>(o);
  }
  public static void FinishMessageBuffer(FlatBufferBuilder builder, Offset<AudioEngine.Message> offset) { builder.Finish(offset.Value); }
  public static void FinishSizePrefixedMessageBuffer(FlatBufferBuilder builder, Offset<AudioEngine.Message> offset) { builder.FinishSizePrefixed(offset.Value); }
}

static public class MessageVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*ContentType*/, 1 /*AudioEngine.MessageType*/, 1, false)
      && verifier.VerifyUnion(tablePos, 4, 6 /*Content*/, AudioEngine.MessageTypeVerify.Verify, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

static public class NotificationPayloadVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, byte typeId, uint tablePos)
  {
    bool result = true;
    switch((AudioEngine.NotificationPayload)typeId)
    {
      case AudioEngine.NotificationPayload.Surround12ChIdleStateChanged:
        result = AudioEngine.Surround12ChIdleStateChangedVerify.Verify(verifier, tablePos);
        break;
      default: result = true;
        break;
    }
    return result;
  }
}

static public class MessageTypeVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, byte typeId, uint tablePos)
  {
    bool result = true;
    switch((AudioEngine.MessageType)typeId)
    {
      case AudioEngine.MessageType.Request:
        result = AudioEngine.RequestVerify.Verify(verifier, tablePos);
        break;
      case AudioEngine.MessageType.Response:
        result = AudioEngine.ResponseVerify.Verify(verifier, tablePos);
        break;
      default: result = true;
        break;
    }
    return result;
  }
}

}
