/*
 * Table holding one vector of LightEffect tables. Readers take LightEffectsLength and index
 * LightEffects(j) from 0 up to that length minus 1. Writers finish every LightEffect and build the
 * vector of their offsets. They then either add it between Start and End or pass it to
 * CreateReplaceAllEffects. ReplaceAllEffectsVerify checks the vector and each table in it with
 * LightEffectVerify.
 */
namespace LightEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct ReplaceAllEffects : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static ReplaceAllEffects GetRootAsReplaceAllEffects(ByteBuffer _bb) { return GetRootAsReplaceAllEffects(_bb, new ReplaceAllEffects()); }
  public static ReplaceAllEffects GetRootAsReplaceAllEffects(ByteBuffer _bb, ReplaceAllEffects obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public ReplaceAllEffects __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// Each element is a 4-byte relative offset, so element j sits at the vector start plus j*4 and
  /// __indirect follows it; e.g. j=2 reads bytes 8 to 11. j is not range-checked here, so callers
  /// keep it below LightEffectsLength. Returns null for every j when the vector is absent.
  /// </summary>
  public LightEngine.LightEffect? LightEffects(int j) { int o = __p.__offset(4); return o != 0 ? (LightEngine.LightEffect?)(new LightEngine.LightEffect()).__assign(__p.__indirect(__p.__vector(o) + j * 4), __p.bb) : null; }
  /// <summary>
  /// Returns 0 when the vector field is absent, so a loop over it runs no times.
  /// </summary>
  public int LightEffectsLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }

  public static Offset<LightEngine.ReplaceAllEffects> CreateReplaceAllEffects(FlatBufferBuilder builder,
      VectorOffset light_effectsOffset = default(VectorOffset)) {
    builder.StartTable(1);
    ReplaceAllEffects.AddLightEffects(builder, light_effectsOffset);
    return ReplaceAllEffects.EndReplaceAllEffects(builder);
  }

  public static void StartReplaceAllEffects(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddLightEffects(FlatBufferBuilder builder, VectorOffset lightEffectsOffset) { builder.AddOffset(0, lightEffectsOffset.Value, 0); }
  /// <summary>
  /// The builder grows from the end of the buffer toward the start. Offsets are therefore added
  /// last to first, which leaves element 0 first in memory.
  /// </summary>
  public static VectorOffset CreateLightEffectsVector(FlatBufferBuilder builder, Offset<LightEngine.LightEffect>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static VectorOffset CreateLightEffectsVectorBlock(FlatBufferBuilder builder, Offset<LightEngine.LightEffect>[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateLightEffectsVectorBlock(FlatBufferBuilder builder, ArraySegment<Offset<LightEngine.LightEffect>> data) { builder.StartVector(4, data.Count, 4); builder.Add(data); return builder.EndVector(); }
  /// <summary>
  /// This overload counts sizeInBytes as single-byte elements rather than 4-byte offsets.
  /// </summary>
  public static VectorOffset CreateLightEffectsVectorBlock(FlatBufferBuilder builder, IntPtr dataPtr, int sizeInBytes) { builder.StartVector(1, sizeInBytes, 1); builder.Add<Offset<LightEngine.LightEffect>>(dataPtr, sizeInBytes); return builder.EndVector(); }
  /// <summary>
  /// After this call, add each element offset in reverse order and close with EndVector; no other
  /// object may be started in between.
  /// </summary>
  public static void StartLightEffectsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static Offset<LightEngine.ReplaceAllEffects> EndReplaceAllEffects(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<LightEngine.ReplaceAllEffects>(o);
  }
}

static public class ReplaceAllEffectsVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyVectorOfTables(tablePos, 4 /*LightEffects*/, LightEngine.LightEffectVerify.Verify, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
