/*
 * Reads, writes and checks a FlatBuffers table that pairs a 64-bit Index with a nested LightEffect
 * table. Readers wrap a position in a ByteBuffer. Writers call either Create or Start, the Add
 * methods and End on one FlatBufferBuilder. InsertEffectVerify checks received bytes before
 * anything reads them.
 */
namespace LightEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct InsertEffect : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static InsertEffect GetRootAsInsertEffect(ByteBuffer _bb) { return GetRootAsInsertEffect(_bb, new InsertEffect()); }
  /// <summary>
  /// The first four bytes at the buffer's Position hold the root table's offset relative to that
  /// position, so adding Position gives the absolute start; e.g. Position 8 with a stored 12 puts
  /// the table at 20.
  /// </summary>
  public static InsertEffect GetRootAsInsertEffect(ByteBuffer _bb, InsertEffect obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public InsertEffect __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// Vtable offset 4 is field slot 0, and __offset returns 0 when the field is absent. AddIndex
  /// leaves out the default 0, so a stored index of 0 and a missing index read back alike.
  /// </summary>
  public ulong Index { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetUlong(o + __p.bb_pos) : (ulong)0; } }
  /// <summary>
  /// A nested table is stored by reference: __indirect follows the 4-byte relative offset at the
  /// field to the LightEffect table. Returns null when slot 1 is absent.
  /// </summary>
  public LightEngine.LightEffect? LightEffect { get { int o = __p.__offset(6); return o != 0 ? (LightEngine.LightEffect?)(new LightEngine.LightEffect()).__assign(__p.__indirect(o + __p.bb_pos), __p.bb) : null; } }

  public static Offset<LightEngine.InsertEffect> CreateInsertEffect(FlatBufferBuilder builder,
      ulong index = 0,
      Offset<LightEngine.LightEffect> light_effectOffset = default(Offset<LightEngine.LightEffect>)) {
    // The LightEffect offset must come from a table already finished on this builder, because no
    // other table may be built while this one is open. The 8-byte field goes in before the 4-byte
    // offset.
    builder.StartTable(2);
    InsertEffect.AddIndex(builder, index);
    InsertEffect.AddLightEffect(builder, light_effectOffset);
    return InsertEffect.EndInsertEffect(builder);
  }

  public static void StartInsertEffect(FlatBufferBuilder builder) { builder.StartTable(2); }
  public static void AddIndex(FlatBufferBuilder builder, ulong index) { builder.AddUlong(0, index, 0); }
  public static void AddLightEffect(FlatBufferBuilder builder, Offset<LightEngine.LightEffect> lightEffectOffset) { builder.AddOffset(1, lightEffectOffset.Value, 0); }
  public static Offset<LightEngine.InsertEffect> EndInsertEffect(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<LightEngine.InsertEffect>(o);
  }
}

static public class InsertEffectVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    // The chain stops at the first failing check, and the final false on each check makes that
    // field optional.
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Index*/, 8 /*ulong*/, 8, false)
      && verifier.VerifyTable(tablePos, 6 /*LightEffect*/, LightEngine.LightEffectVerify.Verify, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
