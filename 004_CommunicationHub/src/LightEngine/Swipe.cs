/*
 * Maps a Swipe table made of Position and Color struct vectors plus the PerRoundTime, Width,
 * Height and Angle scalars. The builder can hold only one open object, so both vectors must be
 * built and ended before the table starts. CreateSwipe then adds every field in one call, or
 * StartSwipe, the Add methods and EndSwipe do it step by step. SwipeVerify checks each field's
 * size and alignment at the vtable slot its getter reads.
 */
namespace LightEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct Swipe : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static Swipe GetRootAsSwipe(ByteBuffer _bb) { return GetRootAsSwipe(_bb, new Swipe()); }
  public static Swipe GetRootAsSwipe(ByteBuffer _bb, Swipe obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Swipe __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public LightEngine.Position? Positions(int j) { int o = __p.__offset(4); return o != 0 ? (LightEngine.Position?)(new LightEngine.Position()).__assign(__p.__vector(o) + j * 4, __p.bb) : null; }
  public int PositionsLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }
  /// <summary>
  /// Colors are 3-byte structs, so element j sits j*3 bytes past the vector start (j = 4 sits at
  /// byte 12). An absent vector gives null here and 0 from ColorsLength.
  /// </summary>
  public Common.Color? Colors(int j) { int o = __p.__offset(6); return o != 0 ? (Common.Color?)(new Common.Color()).__assign(__p.__vector(o) + j * 3, __p.bb) : null; }
  public int ColorsLength { get { int o = __p.__offset(6); return o != 0 ? __p.__vector_len(o) : 0; } }
  public double PerRoundTime { get { int o = __p.__offset(8); return o != 0 ? __p.bb.GetDouble(o + __p.bb_pos) : (double)0.0; } }
  public ushort Width { get { int o = __p.__offset(10); return o != 0 ? __p.bb.GetUshort(o + __p.bb_pos) : (ushort)0; } }
  public ushort Height { get { int o = __p.__offset(12); return o != 0 ? __p.bb.GetUshort(o + __p.bb_pos) : (ushort)0; } }
  public double Angle { get { int o = __p.__offset(14); return o != 0 ? __p.bb.GetDouble(o + __p.bb_pos) : (double)0.0; } }

  public static Offset<LightEngine.Swipe> CreateSwipe(FlatBufferBuilder builder,
      VectorOffset positionsOffset = default(VectorOffset),
      VectorOffset colorsOffset = default(VectorOffset),
      double per_round_time = 0.0,
      ushort width = 0,
      ushort height = 0,
      double angle = 0.0) {
    // Fields are added largest first: the doubles, then the two 4-byte vector offsets, then the
    // ushorts, which keeps alignment padding small. Arguments left at their defaults are not
    // written at all, and the getters return the same defaults for missing slots.
    builder.StartTable(6);
    Swipe.AddAngle(builder, angle);
    Swipe.AddPerRoundTime(builder, per_round_time);
    Swipe.AddColors(builder, colorsOffset);
    Swipe.AddPositions(builder, positionsOffset);
    Swipe.AddHeight(builder, height);
    Swipe.AddWidth(builder, width);
    return Swipe.EndSwipe(builder);
  }

  public static void StartSwipe(FlatBufferBuilder builder) { builder.StartTable(6); }
  public static void AddPositions(FlatBufferBuilder builder, VectorOffset positionsOffset) { builder.AddOffset(0, positionsOffset.Value, 0); }
  public static void StartPositionsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 2); }
  public static void AddColors(FlatBufferBuilder builder, VectorOffset colorsOffset) { builder.AddOffset(1, colorsOffset.Value, 0); }
  /// <summary>
  /// Color elements take 3 bytes with 1-byte alignment, against 4 bytes with 2-byte alignment for
  /// positions. Callers push numElems structs, last element first, and then call EndVector.
  /// </summary>
  public static void StartColorsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(3, numElems, 1); }
  public static void AddPerRoundTime(FlatBufferBuilder builder, double perRoundTime) { builder.AddDouble(2, perRoundTime, 0.0); }
  /// <summary>
  /// The first argument is the field index, not the vtable offset: index 3 maps to slot 4 + 2*3 =
  /// 10, which is the slot Width reads.
  /// </summary>
  public static void AddWidth(FlatBufferBuilder builder, ushort width) { builder.AddUshort(3, width, 0); }
  public static void AddHeight(FlatBufferBuilder builder, ushort height) { builder.AddUshort(4, height, 0); }
  public static void AddAngle(FlatBufferBuilder builder, double angle) { builder.AddDouble(5, angle, 0.0); }
  public static Offset<LightEngine.Swipe> EndSwipe(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<LightEngine.Swipe>(o);
  }
}

static public class SwipeVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyVectorOfData(tablePos, 4 /*Positions*/, 4 /*LightEngine.Position*/, false)
      && verifier.VerifyVectorOfData(tablePos, 6 /*Colors*/, 3 /*Common.Color*/, false)
      && verifier.VerifyField(tablePos, 8 /*PerRoundTime*/, 8 /*double*/, 8, false)
      && verifier.VerifyField(tablePos, 10 /*Width*/, 2 /*ushort*/, 2, false)
      && verifier.VerifyField(tablePos, 12 /*Height*/, 2 /*ushort*/, 2, false)
      && verifier.VerifyField(tablePos, 14 /*Angle*/, 8 /*double*/, 8, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
