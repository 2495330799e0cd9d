/*
 * Reads, writes and checks one Alternating record in a FlatBuffers byte buffer. The record holds a
 * list of grid positions, a per-round time, two colors, a gradient flag and a minimum unit count.
 * The Alternating struct is a view over a ByteBuffer and copies nothing: each getter looks its
 * field up in the table's vtable and returns a default when the field was not written. Writers
 * build the Positions vector first, then call StartAlternating, any of the Add methods, and
 * EndAlternating. AlternatingVerify checks a received buffer's layout before these getters read
 * it.
 */
namespace LightEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct Alternating : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  /// <summary>
  /// This call only compiles when the referenced FlatBuffers library defines this constant method,
  /// so a mismatched runtime shows up at build time.
  /// </summary>
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static Alternating GetRootAsAlternating(ByteBuffer _bb) { return GetRootAsAlternating(_bb, new Alternating()); }
  /// <summary>
  /// The first 4 bytes at the buffer's position hold the root table's offset relative to that
  /// position. For example, position 0 and a stored value of 12 put the table at byte 12.
  /// </summary>
  public static Alternating GetRootAsAlternating(ByteBuffer _bb, Alternating obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Alternating __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// Vtable offset 4 is field slot 0, and a lookup result of 0 means no positions were written.
  /// Elements are 4-byte structs read in place, so callers keep 0 &lt;= j &lt; PositionsLength.
  /// </summary>
  public LightEngine.Position? Positions(int j) { int o = __p.__offset(4); return o != 0 ? (LightEngine.Position?)(new LightEngine.Position()).__assign(__p.__vector(o) + j * 4, __p.bb) : null; }
  public int PositionsLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }
  public double PerRoundTime { get { int o = __p.__offset(6); return o != 0 ? __p.bb.GetDouble(o + __p.bb_pos) : (double)0.0; } }
  public Common.Color? Color1 { get { int o = __p.__offset(8); return o != 0 ? (Common.Color?)(new Common.Color()).__assign(o + __p.bb_pos, __p.bb) : null; } }
  public Common.Color? Color2 { get { int o = __p.__offset(10); return o != 0 ? (Common.Color?)(new Common.Color()).__assign(o + __p.bb_pos, __p.bb) : null; } }
  public bool IsGradient { get { int o = __p.__offset(12); return o != 0 ? 0!=__p.bb.Get(o + __p.bb_pos) : (bool)false; } }
  public ushort MinUnits { get { int o = __p.__offset(14); return o != 0 ? __p.bb.GetUshort(o + __p.bb_pos) : (ushort)0; } }

  /// <summary>
  /// The 6 slots match the slot indices 0 to 5 used by the Add methods, and every Add call must
  /// come between this call and EndAlternating.
  /// </summary>
  public static void StartAlternating(FlatBufferBuilder builder) { builder.StartTable(6); }
  public static void AddPositions(FlatBufferBuilder builder, VectorOffset positionsOffset) { builder.AddOffset(0, positionsOffset.Value, 0); }
  /// <summary>
  /// Elements are 4 bytes with 2-byte alignment. This must run before StartAlternating, because the
  /// builder refuses to start a vector while a table is open.
  /// </summary>
  public static void StartPositionsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 2); }
  /// <summary>
  /// A value equal to the 0.0 default is not stored, and reading an absent field returns 0.0, so
  /// the round trip still holds.
  /// </summary>
  public static void AddPerRoundTime(FlatBufferBuilder builder, double perRoundTime) { builder.AddDouble(1, perRoundTime, 0.0); }
  /// <summary>
  /// Color is a struct stored inline in the table, so it has to be written to the builder
  /// immediately before this call.
  /// </summary>
  public static void AddColor1(FlatBufferBuilder builder, Offset<Common.Color> color1Offset) { builder.AddStruct(2, color1Offset.Value, 0); }
  public static void AddColor2(FlatBufferBuilder builder, Offset<Common.Color> color2Offset) { builder.AddStruct(3, color2Offset.Value, 0); }
  public static void AddIsGradient(FlatBufferBuilder builder, bool isGradient) { builder.AddBool(4, isGradient, false); }
  public static void AddMinUnits(FlatBufferBuilder builder, ushort minUnits) { builder.AddUshort(5, minUnits, 0); }
  public static Offset<LightEngine.Alternating> EndAlternating(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<LightEngine.Alternating>(o);
  }
}

static public class AlternatingVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    // Each check short-circuits, so the first bad field makes the whole result false. The false
    // flags mark every field optional, and each Color is checked as 3 bytes with 1-byte alignment.
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyVectorOfData(tablePos, 4 /*Positions*/, 4 /*LightEngine.Position*/, false)
      && verifier.VerifyField(tablePos, 6 /*PerRoundTime*/, 8 /*double*/, 8, false)
      && verifier.VerifyField(tablePos, 8 /*Color1*/, 3 /*Common.Color*/, 1, false)
      && verifier.VerifyField(tablePos, 10 /*Color2*/, 3 /*Common.Color*/, 1, false)
      && verifier.VerifyField(tablePos, 12 /*IsGradient*/, 1 /*bool*/, 1, false)
      && verifier.VerifyField(tablePos, 14 /*MinUnits*/, 2 /*ushort*/, 2, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
