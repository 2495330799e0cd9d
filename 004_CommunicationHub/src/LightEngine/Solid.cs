/*
 * Table holding a vector of inline Position structs and one inline Color struct. Writers build the
 * positions vector before StartSolid, because no vector can be built inside an open table. The
 * Color struct, by contrast, must be written right before AddColor while the table is open.
 * SolidVerify checks the vector as 4-byte elements and the color as a 3-byte field.
 */
namespace LightEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct Solid : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static Solid GetRootAsSolid(ByteBuffer _bb) { return GetRootAsSolid(_bb, new Solid()); }
  public static Solid GetRootAsSolid(ByteBuffer _bb, Solid obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Solid __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// Structs in a vector sit inline, so element j starts at the vector start plus j*4 with no
  /// indirection; e.g. j=3 starts 12 bytes in. j is not range-checked, so keep it below
  /// PositionsLength.
  /// </summary>
  public LightEngine.Position? Positions(int j) { int o = __p.__offset(4); return o != 0 ? (LightEngine.Position?)(new LightEngine.Position()).__assign(__p.__vector(o) + j * 4, __p.bb) : null; }
  public int PositionsLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }
  public Common.Color? Color { get { int o = __p.__offset(6); return o != 0 ? (Common.Color?)(new Common.Color()).__assign(o + __p.bb_pos, __p.bb) : null; } }

  public static void StartSolid(FlatBufferBuilder builder) { builder.StartTable(2); }
  public static void AddPositions(FlatBufferBuilder builder, VectorOffset positionsOffset) { builder.AddOffset(0, positionsOffset.Value, 0); }
  /// <summary>
  /// Elements are 4 bytes with 2-byte alignment. After this call, write each Position with
  /// CreatePosition from last to first, then call EndVector.
  /// </summary>
  public static void StartPositionsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 2); }
  public static void AddColor(FlatBufferBuilder builder, Offset<Common.Color> colorOffset) { builder.AddStruct(1, colorOffset.Value, 0); }
  public static Offset<LightEngine.Solid> EndSolid(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<LightEngine.Solid>(o);
  }
}

static public class SolidVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyVectorOfData(tablePos, 4 /*Positions*/, 4 /*LightEngine.Position*/, false)
      && verifier.VerifyField(tablePos, 6 /*Color*/, 3 /*Common.Color*/, 1, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
