/*
 * Holds a Twilight table with a Position struct vector, a double PerRoundTime, and ushort Width
 * and Height. The positions vector is built and ended first. Its offset then goes into the table
 * through CreateTwilight or through the StartTwilight, Add and EndTwilight sequence.
 * TwilightVerify checks the slots and sizes that the getters read.
 */
namespace LightEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct Twilight : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static Twilight GetRootAsTwilight(ByteBuffer _bb) { return GetRootAsTwilight(_bb, new Twilight()); }
  public static Twilight GetRootAsTwilight(ByteBuffer _bb, Twilight obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Twilight __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// Element j sits j*4 bytes into the vector, and j is not checked, so callers keep it below
  /// PositionsLength.
  /// </summary>
  public LightEngine.Position? Positions(int j) { int o = __p.__offset(4); return o != 0 ? (LightEngine.Position?)(new LightEngine.Position()).__assign(__p.__vector(o) + j * 4, __p.bb) : null; }
  public int PositionsLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }
  public double PerRoundTime { get { int o = __p.__offset(6); return o != 0 ? __p.bb.GetDouble(o + __p.bb_pos) : (double)0.0; } }
  /// <summary>
  /// Slot 8 is field index 2. When the vtable has no entry for it, as happens when 0 was passed to
  /// AddWidth, the getter returns 0 without reading table data.
  /// </summary>
  public ushort Width { get { int o = __p.__offset(8); return o != 0 ? __p.bb.GetUshort(o + __p.bb_pos) : (ushort)0; } }
  public ushort Height { get { int o = __p.__offset(10); return o != 0 ? __p.bb.GetUshort(o + __p.bb_pos) : (ushort)0; } }

  public static Offset<LightEngine.Twilight> CreateTwilight(FlatBufferBuilder builder,
      VectorOffset positionsOffset = default(VectorOffset),
      double per_round_time = 0.0,
      ushort width = 0,
      ushort height = 0) {
    // StartTable is told 4 fields so the vtable has room for every slot. The double goes first,
    // then the 4-byte offset, then the two ushorts, which avoids padding between them.
    builder.StartTable(4);
    Twilight.AddPerRoundTime(builder, per_round_time);
    Twilight.AddPositions(builder, positionsOffset);
    Twilight.AddHeight(builder, height);
    Twilight.AddWidth(builder, width);
    return Twilight.EndTwilight(builder);
  }

  public static void StartTwilight(FlatBufferBuilder builder) { builder.StartTable(4); }
  public static void AddPositions(FlatBufferBuilder builder, VectorOffset positionsOffset) { builder.AddOffset(0, positionsOffset.Value, 0); }
  public static void StartPositionsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 2); }
  public static void AddPerRoundTime(FlatBufferBuilder builder, double perRoundTime) { builder.AddDouble(1, perRoundTime, 0.0); }
  public static void AddWidth(FlatBufferBuilder builder, ushort width) { builder.AddUshort(2, width, 0); }
  public static void AddHeight(FlatBufferBuilder builder, ushort height) { builder.AddUshort(3, height, 0); }
  public static Offset<LightEngine.Twilight> EndTwilight(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<LightEngine.Twilight>(o);
  }
}

static public class TwilightVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    // required is false for every field, so an absent field passes, while a present one must fit
    // in the buffer with its stated size and alignment. The chain stops at the first failed check.
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyVectorOfData(tablePos, 4 /*Positions*/, 4 /*LightEngine.Position*/, false)
      && verifier.VerifyField(tablePos, 6 /*PerRoundTime*/, 8 /*double*/, 8, false)
      && verifier.VerifyField(tablePos, 8 /*Width*/, 2 /*ushort*/, 2, false)
      && verifier.VerifyField(tablePos, 10 /*Height*/, 2 /*ushort*/, 2, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
