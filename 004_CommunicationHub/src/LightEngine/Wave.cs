/*
 * Reads and writes a Wave table: a Position struct vector, ushort PerRoundTime, Width and Height,
 * a vector of GradientStop tables and a double Angle. The gradient holds offsets to separate
 * tables rather than inline structs. Each GradientStop is therefore built and ended, the offsets
 * are collected, and they are turned into a vector with CreateGradientColorsVector or the Start
 * call before the Wave table starts. WaveVerify walks the same slots and runs GradientStopVerify
 * on every gradient table.
 */
namespace LightEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct Wave : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static Wave GetRootAsWave(ByteBuffer _bb) { return GetRootAsWave(_bb, new Wave()); }
  public static Wave GetRootAsWave(ByteBuffer _bb, Wave obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Wave __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public LightEngine.Position? Positions(int j) { int o = __p.__offset(4); return o != 0 ? (LightEngine.Position?)(new LightEngine.Position()).__assign(__p.__vector(o) + j * 4, __p.bb) : null; }
  public int PositionsLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }
  /// <summary>
  /// PerRoundTime is a ushort in this table, so it is read with GetUshort and verified as 2 bytes,
  /// whereas Sun, Swipe and Twilight store it as a double.
  /// </summary>
  public ushort PerRoundTime { get { int o = __p.__offset(6); return o != 0 ? __p.bb.GetUshort(o + __p.bb_pos) : (ushort)0; } }
  public ushort Width { get { int o = __p.__offset(8); return o != 0 ? __p.bb.GetUshort(o + __p.bb_pos) : (ushort)0; } }
  public ushort Height { get { int o = __p.__offset(10); return o != 0 ? __p.bb.GetUshort(o + __p.bb_pos) : (ushort)0; } }
  /// <summary>
  /// Each 4-byte vector slot holds an offset relative to itself, and __indirect adds that offset to
  /// the slot's position to reach GradientStop j. For example, j = 1 reads the slot at the vector
  /// start + 4.
  /// </summary>
  public LightEngine.GradientStop? GradientColors(int j) { int o = __p.__offset(12); return o != 0 ? (LightEngine.GradientStop?)(new LightEngine.GradientStop()).__assign(__p.__indirect(__p.__vector(o) + j * 4), __p.bb) : null; }
  public int GradientColorsLength { get { int o = __p.__offset(12); return o != 0 ? __p.__vector_len(o) : 0; } }
  public double Angle { get { int o = __p.__offset(14); return o != 0 ? __p.bb.GetDouble(o + __p.bb_pos) : (double)0.0; } }

  public static Offset<LightEngine.Wave> CreateWave(FlatBufferBuilder builder,
      VectorOffset positionsOffset = default(VectorOffset),
      ushort per_round_time = 0,
      ushort width = 0,
      ushort height = 0,
      VectorOffset gradient_colorsOffset = default(VectorOffset),
      double angle = 0.0) {
    // Fields are added by size: the double, then the two 4-byte offsets, then the three ushorts.
    builder.StartTable(6);
    Wave.AddAngle(builder, angle);
    Wave.AddGradientColors(builder, gradient_colorsOffset);
    Wave.AddPositions(builder, positionsOffset);
    Wave.AddHeight(builder, height);
    Wave.AddWidth(builder, width);
    Wave.AddPerRoundTime(builder, per_round_time);
    return Wave.EndWave(builder);
  }

  public static void StartWave(FlatBufferBuilder builder) { builder.StartTable(6); }
  public static void AddPositions(FlatBufferBuilder builder, VectorOffset positionsOffset) { builder.AddOffset(0, positionsOffset.Value, 0); }
  public static void StartPositionsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 2); }
  public static void AddPerRoundTime(FlatBufferBuilder builder, ushort perRoundTime) { builder.AddUshort(1, perRoundTime, 0); }
  public static void AddWidth(FlatBufferBuilder builder, ushort width) { builder.AddUshort(2, width, 0); }
  public static void AddHeight(FlatBufferBuilder builder, ushort height) { builder.AddUshort(3, height, 0); }
  public static void AddGradientColors(FlatBufferBuilder builder, VectorOffset gradientColorsOffset) { builder.AddOffset(4, gradientColorsOffset.Value, 0); }
  /// <summary>
  /// The builder writes back to front, so offsets are added from the last array item down, and
  /// data[0] ends up at index 0 of the finished vector. Each offset must refer to a GradientStop
  /// already ended in this builder.
  /// </summary>
  public static VectorOffset CreateGradientColorsVector(FlatBufferBuilder builder, Offset<LightEngine.GradientStop>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static VectorOffset CreateGradientColorsVectorBlock(FlatBufferBuilder builder, Offset<LightEngine.GradientStop>[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateGradientColorsVectorBlock(FlatBufferBuilder builder, ArraySegment<Offset<LightEngine.GradientStop>> data) { builder.StartVector(4, data.Count, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateGradientColorsVectorBlock(FlatBufferBuilder builder, IntPtr dataPtr, int sizeInBytes) { builder.StartVector(1, sizeInBytes, 1); builder.Add<Offset<LightEngine.GradientStop>>(dataPtr, sizeInBytes); return builder.EndVector(); }
  /// <summary>
  /// Alignment 4 fits the 4-byte offsets. After this call, numElems offsets are added last first,
  /// and EndVector closes the vector.
  /// </summary>
  public static void StartGradientColorsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static void AddAngle(FlatBufferBuilder builder, double angle) { builder.AddDouble(5, angle, 0.0); }
  public static Offset<LightEngine.Wave> EndWave(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<LightEngine.Wave>(o);
  }
}

static public class WaveVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyVectorOfData(tablePos, 4 /*Positions*/, 4 /*LightEngine.Position*/, false)
      && verifier.VerifyField(tablePos, 6 /*PerRoundTime*/, 2 /*ushort*/, 2, false)
      && verifier.VerifyField(tablePos, 8 /*Width*/, 2 /*ushort*/, 2, false)
      && verifier.VerifyField(tablePos, 10 /*Height*/, 2 /*ushort*/, 2, false)
      && verifier.VerifyVectorOfTables(tablePos, 12 /*GradientColors*/, LightEngine.GradientStopVerify.Verify, false)
      && verifier.VerifyField(tablePos, 14 /*Angle*/, 8 /*double*/, 8, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
