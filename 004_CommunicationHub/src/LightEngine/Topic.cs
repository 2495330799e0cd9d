/*
 * Maps a three-byte struct of Low, Mid and High, read in place from a buffer. CreateTopic writes
 * one inline into whatever object the builder is currently filling.
 */
namespace LightEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct Topic : IFlatbufferObject
{
  private Struct __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Struct(_i, _bb); }
  public Topic __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public byte Low { get { return __p.bb.Get(__p.bb_pos + 0); } }
  public byte Mid { get { return __p.bb.Get(__p.bb_pos + 1); } }
  public byte High { get { return __p.bb.Get(__p.bb_pos + 2); } }

  public static Offset<LightEngine.Topic> CreateTopic(FlatBufferBuilder builder, byte Low, byte Mid, byte High) {
    builder.Prep(1, 3);
    // The builder grows downward, so High goes in first and Low, written last, lands at offset 0,
    // where the Low getter reads.
    builder.PutByte(High);
    builder.PutByte(Mid);
    builder.PutByte(Low);
    return new Offset<LightEngine.Topic>(builder.Offset);
  }
}

}
