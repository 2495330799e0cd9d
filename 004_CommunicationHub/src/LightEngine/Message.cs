namespace LightEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct Message : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static Message GetRootAsMessage(ByteBuffer _bb) { return GetRootAsMessage(_bb, new Message()); }
  public static Message GetRootAsMessage(ByteBuffer _bb, Message obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Message __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public ulong BaseId { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetUlong(o + __p.bb_pos) : (ulong)0; } }
  public LightEngine.Action ActionType { get { int o = __p.__offset(6); return o != 0 ? (LightEngine.Action)__p.bb.Get(o + __p.bb_pos) : LightEngine.Action.NONE; } }
  public TTable? Action<TTable>() where TTable : struct, IFlatbufferObject { int o = __p.__offset(8); return o != 0 ? (TTable?)__p.__union<TTable>(o + __p.bb_pos) : null; }
  public LightEngine.StartEngine ActionAsStartEngine() { return Action<LightEngine.StartEngine>().Value; }
  public LightEngine.StopEngine ActionAsStopEngine() { return Action<LightEngine.StopEngine>().Value; }
  public LightEngine.InsertEffect ActionAsInsertEffect() { return Action<LightEngine.InsertEffect>().Value; }
  public LightEngine.UpdateEffect ActionAsUpdateEffect() { return Action<LightEngine.UpdateEffect>().Value; }
  public LightEngine.RemoveEffect ActionAsRemoveEffect() { return Action<LightEngine.RemoveEffect>().Value; }
  public LightEngine.ClearAllEffects ActionAsClearAllEffects() { return Action<LightEngine.ClearAllEffects>().Value; }
  public LightEngine.ReplaceAllEffects ActionAsReplaceAllEffects() { return Action<LightEngine.ReplaceAllEffects>().Value; }
  public LightEngine.FramesData ActionAsFramesData() { return Action<LightEngine.FramesData>().Value; }
  public string ErrMessage { get { int o = __p.__offset(10); return o != 0 ? __p.__string(o + __p.bb_pos) : null; } }
#if ENABLE_SPAN_T
  public Span<byte> GetErrMessageBytes() { return __p.__vector_as_span<byte>(10, 1); }
#else
  public ArraySegment<byte>? GetErrMessageBytes() { return __p.__vector_as_arraysegment(10); }
#endif
  public byte[] GetErrMessageArray() { return __p.__vector_as_array<byte>(10); }

  public static Offset<LightEngine.Message> CreateMessage(FlatBufferBuilder builder,
      ulong base_id = 0,
      LightEngine.Action action_type = LightEngine.Action.NONE,
      int actionOffset = 0,
      StringOffset err_messageOffset = default(StringOffset)) {
    builder.StartTable(4);
    Message.AddBaseId(builder, base_id);
    Message.AddErrMessage(builder, err_messageOffset);
    Message.AddAction(builder, actionOffset);
    Message.AddActionType(builder, action_type);
    return Message.EndMessage(builder);
  }

  public static void StartMessage(FlatBufferBuilder builder) { builder.StartTable(4); }
  public static void AddBaseId(FlatBufferBuilder builder, ulong baseId) { builder.AddUlong(0, baseId, 0); }
  public static void AddActionType(FlatBufferBuilder builder, LightEngine.Action actionType) { builder.AddByte(1, (byte)actionType, 0); }
  public static void AddAction(FlatBufferBuilder builder, int actionOffset) { builder.AddOffset(2, actionOffset, 0); }
  public static void AddErrMessage(FlatBufferBuilder builder, StringOffset errMessageOffset) { builder.AddOffset(3, errMessageOffset.Value, 0); }
  public static Offset<LightEngine.Message> EndMessage(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<LightEngine.Message>(o);
  }
  public static void FinishMessageBuffer(FlatBufferBuilder builder, Offset<LightEngine.Message> offset) { builder.Finish(offset.Value); }
  public static void FinishSizePrefixedMessageBuffer(FlatBufferBuilder builder, Offset<LightEngine.Message> offset) { builder.FinishSizePrefixed(offset.Value); }
}

static public class MessageVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*BaseId*/, 8 /*ulong*/, 8, false)
      && verifier.VerifyField(tablePos, 6 /*ActionType*/, 1 /*LightEngine.Action*/, 1, false)
      && verifier.VerifyUnion(tablePos, 6, 8 /*Action*/, LightEngine.ActionVerify.Verify, false)
      && verifier.VerifyString(tablePos, 10 /*ErrMessage*/, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
