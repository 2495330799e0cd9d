/*
 * Table carrying a width, a height, a vector of PositionKeyCodeMap tables and an inline Topic
 * struct named ResponseTopic. There is no single Create method. A writer first builds each
 * PositionKeyCodeMap and their vector, then calls StartStartEngine and adds the scalars and the
 * vector offset. It then writes the Topic struct, adds it at once, and ends with EndStartEngine.
 * StartEngineVerify checks each mapping table through PositionKeyCodeMapVerify.
 */
namespace LightEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct StartEngine : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static StartEngine GetRootAsStartEngine(ByteBuffer _bb) { return GetRootAsStartEngine(_bb, new StartEngine()); }
  public static StartEngine GetRootAsStartEngine(ByteBuffer _bb, StartEngine obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public StartEngine __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// Slot 0. A width of 0 and a missing width both read as 0.
  /// </summary>
  public ushort Width { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetUshort(o + __p.bb_pos) : (ushort)0; } }
  public ushort Height { get { int o = __p.__offset(6); return o != 0 ? __p.bb.GetUshort(o + __p.bb_pos) : (ushort)0; } }
  /// <summary>
  /// Elements are 4-byte offsets to tables, so j is scaled by 4 and followed with __indirect. j is
  /// not range-checked, so keep it under PositionKeyCodesLength.
  /// </summary>
  public LightEngine.PositionKeyCodeMap? PositionKeyCodes(int j) { int o = __p.__offset(8); return o != 0 ? (LightEngine.PositionKeyCodeMap?)(new LightEngine.PositionKeyCodeMap()).__assign(__p.__indirect(__p.__vector(o) + j * 4), __p.bb) : null; }
  public int PositionKeyCodesLength { get { int o = __p.__offset(8); return o != 0 ? __p.__vector_len(o) : 0; } }
  /// <summary>
  /// ResponseTopic is inline: the field's position is the struct itself, with no indirection.
  /// Returns null when slot 3 is absent.
  /// </summary>
  public LightEngine.Topic? ResponseTopic { get { int o = __p.__offset(10); return o != 0 ? (LightEngine.Topic?)(new LightEngine.Topic()).__assign(o + __p.bb_pos, __p.bb) : null; } }

  /// <summary>
  /// Opens four slots: width, height, key-code mappings and topic.
  /// </summary>
  public static void StartStartEngine(FlatBufferBuilder builder) { builder.StartTable(4); }
  public static void AddWidth(FlatBufferBuilder builder, ushort width) { builder.AddUshort(0, width, 0); }
  public static void AddHeight(FlatBufferBuilder builder, ushort height) { builder.AddUshort(1, height, 0); }
  public static void AddPositionKeyCodes(FlatBufferBuilder builder, VectorOffset positionKeyCodesOffset) { builder.AddOffset(2, positionKeyCodesOffset.Value, 0); }
  /// <summary>
  /// Offsets are added from the last element back, because the builder writes toward the start of
  /// the buffer; this leaves element 0 first.
  /// </summary>
  public static VectorOffset CreatePositionKeyCodesVector(FlatBufferBuilder builder, Offset<LightEngine.PositionKeyCodeMap>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static VectorOffset CreatePositionKeyCodesVectorBlock(FlatBufferBuilder builder, Offset<LightEngine.PositionKeyCodeMap>[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreatePositionKeyCodesVectorBlock(FlatBufferBuilder builder, ArraySegment<Offset<LightEngine.PositionKeyCodeMap>> data) { builder.StartVector(4, data.Count, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreatePositionKeyCodesVectorBlock(FlatBufferBuilder builder, IntPtr dataPtr, int sizeInBytes) { builder.StartVector(1, sizeInBytes, 1); builder.Add<Offset<LightEngine.PositionKeyCodeMap>>(dataPtr, sizeInBytes); return builder.EndVector(); }
  public static void StartPositionKeyCodesVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  /// <summary>
  /// Topic is a struct, so it must be created on the builder immediately before this call, while
  /// StartEngine is open.
  /// </summary>
  public static void AddResponseTopic(FlatBufferBuilder builder, Offset<LightEngine.Topic> responseTopicOffset) { builder.AddStruct(3, responseTopicOffset.Value, 0); }
  public static Offset<LightEngine.StartEngine> EndStartEngine(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<LightEngine.StartEngine>(o);
  }
}

static public class StartEngineVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    // Checks run in slot order and stop at the first failure; the topic is checked as a 3-byte,
    // 1-aligned inline field.
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Width*/, 2 /*ushort*/, 2, false)
      && verifier.VerifyField(tablePos, 6 /*Height*/, 2 /*ushort*/, 2, false)
      && verifier.VerifyVectorOfTables(tablePos, 8 /*PositionKeyCodes*/, LightEngine.PositionKeyCodeMapVerify.Verify, false)
      && verifier.VerifyField(tablePos, 10 /*ResponseTopic*/, 3 /*LightEngine.Topic*/, 1, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
