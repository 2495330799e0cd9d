/*
 * Pairs a ulong Index with a nested LightEffect table. The LightEffect must be built and ended
 * first so that its offset can be stored in this table. UpdateEffectVerify checks Index and then
 * hands the nested table to LightEffectVerify.
 */
namespace LightEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct UpdateEffect : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static UpdateEffect GetRootAsUpdateEffect(ByteBuffer _bb) { return GetRootAsUpdateEffect(_bb, new UpdateEffect()); }
  public static UpdateEffect GetRootAsUpdateEffect(ByteBuffer _bb, UpdateEffect obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public UpdateEffect __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public ulong Index { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetUlong(o + __p.bb_pos) : (ulong)0; } }
  /// <summary>
  /// The field holds a relative offset, and __indirect follows it to the start of the nested table.
  /// If the field is absent, the result is null.
  /// </summary>
  public LightEngine.LightEffect? LightEffect { get { int o = __p.__offset(6); return o != 0 ? (LightEngine.LightEffect?)(new LightEngine.LightEffect()).__assign(__p.__indirect(o + __p.bb_pos), __p.bb) : null; } }

  public static Offset<LightEngine.UpdateEffect> CreateUpdateEffect(FlatBufferBuilder builder,
      ulong index = 0,
      Offset<LightEngine.LightEffect> light_effectOffset = default(Offset<LightEngine.LightEffect>)) {
    builder.StartTable(2);
    UpdateEffect.AddIndex(builder, index);
    // Passing the default offset 0 writes nothing, so the message carries no LightEffect and the
    // getter returns null.
    UpdateEffect.AddLightEffect(builder, light_effectOffset);
    return UpdateEffect.EndUpdateEffect(builder);
  }

  public static void StartUpdateEffect(FlatBufferBuilder builder) { builder.StartTable(2); }
  public static void AddIndex(FlatBufferBuilder builder, ulong index) { builder.AddUlong(0, index, 0); }
  public static void AddLightEffect(FlatBufferBuilder builder, Offset<LightEngine.LightEffect> lightEffectOffset) { builder.AddOffset(1, lightEffectOffset.Value, 0); }
  public static Offset<LightEngine.UpdateEffect> EndUpdateEffect(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<LightEngine.UpdateEffect>(o);
  }
}

static public class UpdateEffectVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    // Neither field is required, so a table with no fields at all passes.
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Index*/, 8 /*ulong*/, 8, false)
      && verifier.VerifyTable(tablePos, 6 /*LightEffect*/, LightEngine.LightEffectVerify.Verify, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
