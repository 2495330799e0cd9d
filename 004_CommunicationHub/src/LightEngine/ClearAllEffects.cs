/*
 * Defines ClearAllEffects, a FlatBuffers table with no fields, so it holds no data beyond its own
 * table. Writers call StartClearAllEffects and then EndClearAllEffects. ClearAllEffectsVerify only
 * checks that the table and its vtable lie within the buffer.
 */
namespace LightEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct ClearAllEffects : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static ClearAllEffects GetRootAsClearAllEffects(ByteBuffer _bb) { return GetRootAsClearAllEffects(_bb, new ClearAllEffects()); }
  public static ClearAllEffects GetRootAsClearAllEffects(ByteBuffer _bb, ClearAllEffects obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public ClearAllEffects __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }


  /// <summary>
  /// With zero slots, EndTable still writes a vtable and returns the table's offset, which an
  /// enclosing table can reference.
  /// </summary>
  public static void StartClearAllEffects(FlatBufferBuilder builder) { builder.StartTable(0); }
  public static Offset<LightEngine.ClearAllEffects> EndClearAllEffects(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<LightEngine.ClearAllEffects>(o);
  }
}

static public class ClearAllEffectsVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
