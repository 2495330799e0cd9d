/*
 * Maps ImagePlayer, a FlatBuffers table holding grid positions, a width and height, a transition,
 * a per-round time and a vector of Image tables. Positions are 4-byte structs stored inline, while
 * Images are reached through offsets to separate Image tables. Writers build each Image and the
 * positions vector first, because the builder allows only one open object at a time. They then
 * call CreateImagePlayer or the Start, Add and End methods. ImagePlayerVerify checks each field
 * and runs ImageVerify on every image.
 */
namespace LightEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct ImagePlayer : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static ImagePlayer GetRootAsImagePlayer(ByteBuffer _bb) { return GetRootAsImagePlayer(_bb, new ImagePlayer()); }
  public static ImagePlayer GetRootAsImagePlayer(ByteBuffer _bb, ImagePlayer obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public ImagePlayer __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public LightEngine.Position? Positions(int j) { int o = __p.__offset(4); return o != 0 ? (LightEngine.Position?)(new LightEngine.Position()).__assign(__p.__vector(o) + j * 4, __p.bb) : null; }
  public int PositionsLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }
  public ushort Width { get { int o = __p.__offset(6); return o != 0 ? __p.bb.GetUshort(o + __p.bb_pos) : (ushort)0; } }
  public ushort Height { get { int o = __p.__offset(8); return o != 0 ? __p.bb.GetUshort(o + __p.bb_pos) : (ushort)0; } }
  /// <summary>
  /// The transition is stored as one byte and cast straight to the enum, so a byte outside the
  /// declared members comes back as an unnamed enum value. An absent field reads as
  /// ImageTransition.Forward.
  /// </summary>
  public LightEngine.ImageTransition Transition { get { int o = __p.__offset(10); return o != 0 ? (LightEngine.ImageTransition)__p.bb.Get(o + __p.bb_pos) : LightEngine.ImageTransition.Forward; } }
  public double PerRoundTime { get { int o = __p.__offset(12); return o != 0 ? __p.bb.GetDouble(o + __p.bb_pos) : (double)0.0; } }
  /// <summary>
  /// Each element is a 4-byte offset, and __indirect follows it to the Image table. Callers keep j
  /// below ImagesLength.
  /// </summary>
  public LightEngine.Image? Images(int j) { int o = __p.__offset(14); return o != 0 ? (LightEngine.Image?)(new LightEngine.Image()).__assign(__p.__indirect(__p.__vector(o) + j * 4), __p.bb) : null; }
  public int ImagesLength { get { int o = __p.__offset(14); return o != 0 ? __p.__vector_len(o) : 0; } }

  /// <summary>
  /// Default arguments leave fields out. A default VectorOffset (Value 0) skips positions or
  /// images, so their lengths read 0, and zero width, height or time are skipped too.
  /// </summary>
  public static Offset<LightEngine.ImagePlayer> CreateImagePlayer(FlatBufferBuilder builder,
      VectorOffset positionsOffset = default(VectorOffset),
      ushort width = 0,
      ushort height = 0,
      LightEngine.ImageTransition transition = LightEngine.ImageTransition.Forward,
      double per_round_time = 0.0,
      VectorOffset imagesOffset = default(VectorOffset)) {
    builder.StartTable(6);
    // Fields go in by size, largest first: the 8-byte double, then the two 4-byte offsets, then
    // the two ushorts, then the one-byte transition, which keeps padding small. Readers find each
    // field through its slot whatever the order.
    ImagePlayer.AddPerRoundTime(builder, per_round_time);
    ImagePlayer.AddImages(builder, imagesOffset);
    ImagePlayer.AddPositions(builder, positionsOffset);
    ImagePlayer.AddHeight(builder, height);
    ImagePlayer.AddWidth(builder, width);
    ImagePlayer.AddTransition(builder, transition);
    return ImagePlayer.EndImagePlayer(builder);
  }

  public static void StartImagePlayer(FlatBufferBuilder builder) { builder.StartTable(6); }
  public static void AddPositions(FlatBufferBuilder builder, VectorOffset positionsOffset) { builder.AddOffset(0, positionsOffset.Value, 0); }
  public static void StartPositionsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 2); }
  public static void AddWidth(FlatBufferBuilder builder, ushort width) { builder.AddUshort(1, width, 0); }
  public static void AddHeight(FlatBufferBuilder builder, ushort height) { builder.AddUshort(2, height, 0); }
  /// <summary>
  /// The enum is written as a byte with default 0. A transition whose byte value is 0 is not
  /// stored, and readers then get ImageTransition.Forward.
  /// </summary>
  public static void AddTransition(FlatBufferBuilder builder, LightEngine.ImageTransition transition) { builder.AddByte(3, (byte)transition, 0); }
  public static void AddPerRoundTime(FlatBufferBuilder builder, double perRoundTime) { builder.AddDouble(4, perRoundTime, 0.0); }
  public static void AddImages(FlatBufferBuilder builder, VectorOffset imagesOffset) { builder.AddOffset(5, imagesOffset.Value, 0); }
  public static VectorOffset CreateImagesVector(FlatBufferBuilder builder, Offset<LightEngine.Image>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static VectorOffset CreateImagesVectorBlock(FlatBufferBuilder builder, Offset<LightEngine.Image>[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateImagesVectorBlock(FlatBufferBuilder builder, ArraySegment<Offset<LightEngine.Image>> data) { builder.StartVector(4, data.Count, 4); builder.Add(data); return builder.EndVector(); }
  /// <summary>
  /// sizeInBytes is a byte count, so the vector is started with 1-byte elements rather than 4-byte
  /// offsets.
  /// </summary>
  public static VectorOffset CreateImagesVectorBlock(FlatBufferBuilder builder, IntPtr dataPtr, int sizeInBytes) { builder.StartVector(1, sizeInBytes, 1); builder.Add<Offset<LightEngine.Image>>(dataPtr, sizeInBytes); return builder.EndVector(); }
  /// <summary>
  /// When building by hand, add numElems Image offsets in reverse order after this call, then
  /// finish with the builder's EndVector.
  /// </summary>
  public static void StartImagesVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static Offset<LightEngine.ImagePlayer> EndImagePlayer(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<LightEngine.ImagePlayer>(o);
  }
}

static public class ImagePlayerVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    // The vtable offsets 4 through 14 are the six fields in slot order, and false marks each field
    // as optional. The first failing check stops the chain and returns false.
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyVectorOfData(tablePos, 4 /*Positions*/, 4 /*LightEngine.Position*/, false)
      && verifier.VerifyField(tablePos, 6 /*Width*/, 2 /*ushort*/, 2, false)
      && verifier.VerifyField(tablePos, 8 /*Height*/, 2 /*ushort*/, 2, false)
      && verifier.VerifyField(tablePos, 10 /*Transition*/, 1 /*LightEngine.ImageTransition*/, 1, false)
      && verifier.VerifyField(tablePos, 12 /*PerRoundTime*/, 8 /*double*/, 8, false)
      && verifier.VerifyVectorOfTables(tablePos, 14 /*Images*/, LightEngine.ImageVerify.Verify, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
