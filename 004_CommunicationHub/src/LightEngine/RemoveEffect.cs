/*
 * Table carrying only a 64-bit Index. CreateRemoveEffect builds it in one call, and
 * RemoveEffectVerify checks it as an optional 8-byte, 8-aligned field.
 */
namespace LightEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct RemoveEffect : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static RemoveEffect GetRootAsRemoveEffect(ByteBuffer _bb) { return GetRootAsRemoveEffect(_bb, new RemoveEffect()); }
  public static RemoveEffect GetRootAsRemoveEffect(ByteBuffer _bb, RemoveEffect obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public RemoveEffect __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// An absent field reads as 0. AddIndex omits 0 as the default, so an explicit 0 and no index
  /// give the same result.
  /// </summary>
  public ulong Index { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetUlong(o + __p.bb_pos) : (ulong)0; } }

  public static Offset<LightEngine.RemoveEffect> CreateRemoveEffect(FlatBufferBuilder builder,
      ulong index = 0) {
    // Opens a single slot, writes the index, and returns the finished table's offset for an
    // enclosing table to reference.
    builder.StartTable(1);
    RemoveEffect.AddIndex(builder, index);
    return RemoveEffect.EndRemoveEffect(builder);
  }

  public static void StartRemoveEffect(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddIndex(FlatBufferBuilder builder, ulong index) { builder.AddUlong(0, index, 0); }
  public static Offset<LightEngine.RemoveEffect> EndRemoveEffect(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<LightEngine.RemoveEffect>(o);
  }
}

static public class RemoveEffectVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    // VerifyTableStart checks the vtable bounds before the field check reads through it.
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Index*/, 8 /*ulong*/, 8, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
