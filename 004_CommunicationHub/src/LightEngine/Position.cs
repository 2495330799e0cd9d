/*
 * Fixed 4-byte inline struct of two 16-bit coordinates. It has no vtable, so X and Y are always
 * present.
 */
namespace LightEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct Position : IFlatbufferObject
{
  private Struct __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Struct(_i, _bb); }
  public Position __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public ushort X { get { return __p.bb.GetUshort(__p.bb_pos + 0); } }
  public ushort Y { get { return __p.bb.GetUshort(__p.bb_pos + 2); } }

  public static Offset<LightEngine.Position> CreatePosition(FlatBufferBuilder builder, ushort X, ushort Y) {
    // Aligns to 2 bytes and reserves 4. The builder writes backwards, so Y goes in first to land
    // after X, and builder.Offset then marks X.
    builder.Prep(2, 4);
    builder.PutUshort(Y);
    builder.PutUshort(X);
    return new Offset<LightEngine.Position>(builder.Offset);
  }
}

}
