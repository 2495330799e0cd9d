/*
 * Maps FramesData, a FlatBuffers table holding one vector of PositionColorMap tables. In the
 * positions vectors elsewhere the structs sit inline, but this vector holds 4-byte offsets, and
 * PositionColor follows each one to its table. To write, build each PositionColorMap, pack their
 * offsets with one of the vector helpers, then pass the result to CreateFramesData or
 * AddPositionColor. FramesDataVerify checks every element with PositionColorMapVerify.
 */
namespace LightEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct FramesData : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static FramesData GetRootAsFramesData(ByteBuffer _bb) { return GetRootAsFramesData(_bb, new FramesData()); }
  public static FramesData GetRootAsFramesData(ByteBuffer _bb, FramesData obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public FramesData __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// __indirect reads the 4-byte offset stored at element j and adds it to that element's address
  /// to reach the table. Callers keep j below PositionColorLength.
  /// </summary>
  public LightEngine.PositionColorMap? PositionColor(int j) { int o = __p.__offset(4); return o != 0 ? (LightEngine.PositionColorMap?)(new LightEngine.PositionColorMap()).__assign(__p.__indirect(__p.__vector(o) + j * 4), __p.bb) : null; }
  public int PositionColorLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }

  public static Offset<LightEngine.FramesData> CreateFramesData(FlatBufferBuilder builder,
      VectorOffset position_colorOffset = default(VectorOffset)) {
    // With a default position_colorOffset (Value 0) the field is skipped, and PositionColorLength
    // then reads 0.
    builder.StartTable(1);
    FramesData.AddPositionColor(builder, position_colorOffset);
    return FramesData.EndFramesData(builder);
  }

  public static void StartFramesData(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddPositionColor(FlatBufferBuilder builder, VectorOffset positionColorOffset) { builder.AddOffset(0, positionColorOffset.Value, 0); }
  /// <summary>
  /// The builder fills the buffer from the end backwards, so elements are added from last to first
  /// and data[0] ends up as element 0. For example, three offsets are added as data[2], then
  /// data[1], then data[0].
  /// </summary>
  public static VectorOffset CreatePositionColorVector(FlatBufferBuilder builder, Offset<LightEngine.PositionColorMap>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static VectorOffset CreatePositionColorVectorBlock(FlatBufferBuilder builder, Offset<LightEngine.PositionColorMap>[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreatePositionColorVectorBlock(FlatBufferBuilder builder, ArraySegment<Offset<LightEngine.PositionColorMap>> data) { builder.StartVector(4, data.Count, 4); builder.Add(data); return builder.EndVector(); }
  /// <summary>
  /// sizeInBytes counts bytes, so the vector is started with an element size of 1 and sizeInBytes
  /// elements.
  /// </summary>
  public static VectorOffset CreatePositionColorVectorBlock(FlatBufferBuilder builder, IntPtr dataPtr, int sizeInBytes) { builder.StartVector(1, sizeInBytes, 1); builder.Add<Offset<LightEngine.PositionColorMap>>(dataPtr, sizeInBytes); return builder.EndVector(); }
  /// <summary>
  /// When building by hand, add numElems offsets in reverse order after this call, then finish with
  /// the builder's EndVector.
  /// </summary>
  public static void StartPositionColorVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static Offset<LightEngine.FramesData> EndFramesData(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<LightEngine.FramesData>(o);
  }
}

static public class FramesDataVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyVectorOfTables(tablePos, 4 /*PositionColor*/, LightEngine.PositionColorMapVerify.Verify, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
