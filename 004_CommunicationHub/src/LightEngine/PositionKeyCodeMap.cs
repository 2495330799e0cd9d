/*
 * Table mapping a Common.LedKeyCode, stored as an unsigned 16-bit value, to an inline Position
 * struct. Writers call StartPositionKeyCodeMap and AddKeyCode, then create a Position and add it
 * straight away, and end with EndPositionKeyCodeMap. StartEngine holds a vector of these tables.
 */
namespace LightEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct PositionKeyCodeMap : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static PositionKeyCodeMap GetRootAsPositionKeyCodeMap(ByteBuffer _bb) { return GetRootAsPositionKeyCodeMap(_bb, new PositionKeyCodeMap()); }
  public static PositionKeyCodeMap GetRootAsPositionKeyCodeMap(ByteBuffer _bb, PositionKeyCodeMap obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public PositionKeyCodeMap __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// A missing field reads as LedKeyCode.LeftCtrl. AddKeyCode leaves out any code whose numeric
  /// value is 0, the default passed to AddUshort.
  /// </summary>
  public Common.LedKeyCode KeyCode { get { int o = __p.__offset(4); return o != 0 ? (Common.LedKeyCode)__p.bb.GetUshort(o + __p.bb_pos) : Common.LedKeyCode.LeftCtrl; } }
  public LightEngine.Position? Position { get { int o = __p.__offset(6); return o != 0 ? (LightEngine.Position?)(new LightEngine.Position()).__assign(o + __p.bb_pos, __p.bb) : null; } }

  public static void StartPositionKeyCodeMap(FlatBufferBuilder builder) { builder.StartTable(2); }
  /// <summary>
  /// The enum is cast to ushort and written to slot 0, which the reader finds at vtable offset 4.
  /// </summary>
  public static void AddKeyCode(FlatBufferBuilder builder, Common.LedKeyCode keyCode) { builder.AddUshort(0, (ushort)keyCode, 0); }
  /// <summary>
  /// The Position must be written with CreatePosition directly before this call, while this table
  /// is still open.
  /// </summary>
  public static void AddPosition(FlatBufferBuilder builder, Offset<LightEngine.Position> positionOffset) { builder.AddStruct(1, positionOffset.Value, 0); }
  public static Offset<LightEngine.PositionKeyCodeMap> EndPositionKeyCodeMap(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<LightEngine.PositionKeyCodeMap>(o);
  }
}

static public class PositionKeyCodeMapVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*KeyCode*/, 2 /*Common.LedKeyCode*/, 2, false)
      && verifier.VerifyField(tablePos, 6 /*Position*/, 4 /*LightEngine.Position*/, 2, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
