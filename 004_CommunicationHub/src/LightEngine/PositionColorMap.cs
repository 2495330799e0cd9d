/*
 * Table linking one inline Position struct to one inline Common.Color struct. With no Create
 * method, a writer calls StartPositionColorMap. For each field it then creates the struct and adds
 * it at once, and it finishes with EndPositionColorMap. PositionColorMapVerify checks the 4-byte
 * and 3-byte fields.
 */
namespace LightEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct PositionColorMap : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static PositionColorMap GetRootAsPositionColorMap(ByteBuffer _bb) { return GetRootAsPositionColorMap(_bb, new PositionColorMap()); }
  public static PositionColorMap GetRootAsPositionColorMap(ByteBuffer _bb, PositionColorMap obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public PositionColorMap __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// The struct is inline: the field's own position is the struct start, so no __indirect is
  /// followed. Returns null when slot 0 is absent.
  /// </summary>
  public LightEngine.Position? Position { get { int o = __p.__offset(4); return o != 0 ? (LightEngine.Position?)(new LightEngine.Position()).__assign(o + __p.bb_pos, __p.bb) : null; } }
  public Common.Color? Color { get { int o = __p.__offset(6); return o != 0 ? (Common.Color?)(new Common.Color()).__assign(o + __p.bb_pos, __p.bb) : null; } }

  public static void StartPositionColorMap(FlatBufferBuilder builder) { builder.StartTable(2); }
  /// <summary>
  /// The struct must have been written immediately before this call, inside the open table, because
  /// structs are stored inline rather than referenced by offset.
  /// </summary>
  public static void AddPosition(FlatBufferBuilder builder, Offset<LightEngine.Position> positionOffset) { builder.AddStruct(0, positionOffset.Value, 0); }
  public static void AddColor(FlatBufferBuilder builder, Offset<Common.Color> colorOffset) { builder.AddStruct(1, colorOffset.Value, 0); }
  public static Offset<LightEngine.PositionColorMap> EndPositionColorMap(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<LightEngine.PositionColorMap>(o);
  }
}

static public class PositionColorMapVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Position*/, 4 /*LightEngine.Position*/, 2, false)
      && verifier.VerifyField(tablePos, 6 /*Color*/, 3 /*Common.Color*/, 1, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
