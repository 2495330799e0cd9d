/*
 * Maps GradientStop, a FlatBuffers table pairing an offset value with a color. The Offset getter
 * returns the stored double, or 0.0 when absent, and Color returns null when absent. Writers call
 * StartGradientStop, AddOffset and AddColor, then EndGradientStop. GradientStopVerify checks both
 * fields.
 */
namespace LightEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct GradientStop : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static GradientStop GetRootAsGradientStop(ByteBuffer _bb) { return GetRootAsGradientStop(_bb, new GradientStop()); }
  public static GradientStop GetRootAsGradientStop(ByteBuffer _bb, GradientStop obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public GradientStop __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// Vtable offset 4 is slot 0. A stop written with 0.0 is not stored, yet it still reads back as
  /// 0.0.
  /// </summary>
  public double Offset { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetDouble(o + __p.bb_pos) : (double)0.0; } }
  public Common.Color? Color { get { int o = __p.__offset(6); return o != 0 ? (Common.Color?)(new Common.Color()).__assign(o + __p.bb_pos, __p.bb) : null; } }

  public static void StartGradientStop(FlatBufferBuilder builder) { builder.StartTable(2); }
  public static void AddOffset(FlatBufferBuilder builder, double offset) { builder.AddDouble(0, offset, 0.0); }
  /// <summary>
  /// The Color struct is stored inline, so it must be written to the builder right before this
  /// call.
  /// </summary>
  public static void AddColor(FlatBufferBuilder builder, Offset<Common.Color> colorOffset) { builder.AddStruct(1, colorOffset.Value, 0); }
  public static Offset<LightEngine.GradientStop> EndGradientStop(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<LightEngine.GradientStop>(o);
  }
}

static public class GradientStopVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Offset*/, 8 /*double*/, 8, false)
      && verifier.VerifyField(tablePos, 6 /*Color*/, 3 /*Common.Color*/, 1, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
