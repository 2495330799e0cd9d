/*
 * Wraps a FlatBuffers table that has no fields, so its presence in a message is all it carries.
 * GetRootAsStopEngine reads one from a buffer, StartStopEngine and EndStopEngine write an empty
 * one, and StopEngineVerify checks only the table's bounds.
 */
namespace LightEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct StopEngine : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static StopEngine GetRootAsStopEngine(ByteBuffer _bb) { return GetRootAsStopEngine(_bb, new StopEngine()); }
  /// <summary>
  /// At its current Position the buffer holds a 32-bit offset to the root table, relative to that
  /// Position, so adding the two gives the table's absolute index.
  /// </summary>
  public static StopEngine GetRootAsStopEngine(ByteBuffer _bb, StopEngine obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public StopEngine __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }


  public static void StartStopEngine(FlatBufferBuilder builder) { builder.StartTable(0); }
  public static Offset<LightEngine.StopEngine> EndStopEngine(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<LightEngine.StopEngine>(o);
  }
}

static public class StopEngineVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
