/*
 * Holds one light effect as a FlatBuffers table: an opacity, a strategy-type byte, and a union
 * value whose table kind that byte selects. Readers check StrategyType first, then use Strategy<T>
 * or the matching StrategyAs accessor. Writers build the chosen strategy table first, then pass
 * its offset and type to CreateLightEffect. LightEffectVerify checks the union through
 * StrategyVerify, keyed on the type byte.
 */
namespace LightEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct LightEffect : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static LightEffect GetRootAsLightEffect(ByteBuffer _bb) { return GetRootAsLightEffect(_bb, new LightEffect()); }
  public static LightEffect GetRootAsLightEffect(ByteBuffer _bb, LightEffect obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public LightEffect __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public double Opacity { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetDouble(o + __p.bb_pos) : (double)0.0; } }
  /// <summary>
  /// The type byte sits in slot 1 (vtable offset 6) and reads as Strategy.NONE when absent. It says
  /// which table type the slot-2 offset points to.
  /// </summary>
  public LightEngine.Strategy StrategyType { get { int o = __p.__offset(6); return o != 0 ? (LightEngine.Strategy)__p.bb.Get(o + __p.bb_pos) : LightEngine.Strategy.NONE; } }
  /// <summary>
  /// Returns null when slot 2 is absent. Otherwise __union reads the referenced table as TTable
  /// without consulting StrategyType, so the caller picks TTable to match that byte.
  /// </summary>
  public TTable? Strategy<TTable>() where TTable : struct, IFlatbufferObject { int o = __p.__offset(8); return o != 0 ? (TTable?)__p.__union<TTable>(o + __p.bb_pos) : null; }
  /// <summary>
  /// Like each StrategyAs accessor below, .Value throws InvalidOperationException when no strategy
  /// is stored. Call it only after StrategyType has named this kind.
  /// </summary>
  public LightEngine.Breathing StrategyAsBreathing() { return Strategy<LightEngine.Breathing>().Value; }
  public LightEngine.Solid StrategyAsSolid() { return Strategy<LightEngine.Solid>().Value; }
  public LightEngine.Alternating StrategyAsAlternating() { return Strategy<LightEngine.Alternating>().Value; }
  public LightEngine.Confetti StrategyAsConfetti() { return Strategy<LightEngine.Confetti>().Value; }
  public LightEngine.SpectrumWave StrategyAsSpectrumWave() { return Strategy<LightEngine.SpectrumWave>().Value; }
  public LightEngine.Sun StrategyAsSun() { return Strategy<LightEngine.Sun>().Value; }
  public LightEngine.Swipe StrategyAsSwipe() { return Strategy<LightEngine.Swipe>().Value; }
  public LightEngine.Twilight StrategyAsTwilight() { return Strategy<LightEngine.Twilight>().Value; }
  public LightEngine.Wave StrategyAsWave() { return Strategy<LightEngine.Wave>().Value; }
  public LightEngine.ImagePlayer StrategyAsImagePlayer() { return Strategy<LightEngine.ImagePlayer>().Value; }

  public static Offset<LightEngine.LightEffect> CreateLightEffect(FlatBufferBuilder builder,
      double opacity = 0.0,
      LightEngine.Strategy strategy_type = LightEngine.Strategy.NONE,
      int strategyOffset = 0) {
    // Three slots hold opacity, type and value. Fields go in from widest to narrowest (8-byte
    // double, 4-byte offset, 1-byte type) so the builder needs less alignment padding; the slot
    // number in each Add method, not this order, fixes where a reader finds the value.
    builder.StartTable(3);
    LightEffect.AddOpacity(builder, opacity);
    LightEffect.AddStrategy(builder, strategyOffset);
    LightEffect.AddStrategyType(builder, strategy_type);
    return LightEffect.EndLightEffect(builder);
  }

  public static void StartLightEffect(FlatBufferBuilder builder) { builder.StartTable(3); }
  public static void AddOpacity(FlatBufferBuilder builder, double opacity) { builder.AddDouble(0, opacity, 0.0); }
  /// <summary>
  /// The enum is written as a single byte. A value of 0 equals the default and is not written
  /// unless the builder forces defaults.
  /// </summary>
  public static void AddStrategyType(FlatBufferBuilder builder, LightEngine.Strategy strategyType) { builder.AddByte(1, (byte)strategyType, 0); }
  /// <summary>
  /// Takes the raw int of an already finished table's offset, so any strategy kind fits here.
  /// </summary>
  public static void AddStrategy(FlatBufferBuilder builder, int strategyOffset) { builder.AddOffset(2, strategyOffset, 0); }
  public static Offset<LightEngine.LightEffect> EndLightEffect(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<LightEngine.LightEffect>(o);
  }
}

static public class LightEffectVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Opacity*/, 8 /*double*/, 8, false)
      && verifier.VerifyField(tablePos, 6 /*StrategyType*/, 1 /*LightEngine.Strategy*/, 1, false)
      && verifier.VerifyUnion(tablePos, 6, 8 /*Strategy*/, LightEngine.StrategyVerify.Verify, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
