/*
 * Reads and writes a FlatBuffers table mapping a source key, held as a nested SourceKeyCode table,
 * to a mouse wheel code and a destination action, each stored as one byte. Readers wrap a buffer
 * with GetRootAsMouseWheelDefinition and read the three properties in place. Writers must finish
 * the SourceKeyCode table first, because its offset is passed into CreateMouseWheelDefinition or
 * AddSourceKey while this table is open. MouseWheelDefinitionVerify checks this table and the
 * nested SourceKeyCode table before any field is read.
 */
namespace CommunicationHub {

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct MouseWheelDefinition : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static MouseWheelDefinition GetRootAsMouseWheelDefinition(ByteBuffer _bb) { return GetRootAsMouseWheelDefinition(_bb, new MouseWheelDefinition()); }
  public static MouseWheelDefinition GetRootAsMouseWheelDefinition(ByteBuffer _bb, MouseWheelDefinition obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public MouseWheelDefinition __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// The field stores a relative offset to the nested table; __indirect turns it into an absolute
  /// position, and an absent field gives null rather than an empty SourceKeyCode.
  /// </summary>
  public CommunicationHub.SourceKeyCode? SourceKey { get { int o = __p.__offset(4); return o != 0 ? (CommunicationHub.SourceKeyCode?)(new CommunicationHub.SourceKeyCode()).__assign(__p.__indirect(o + __p.bb_pos), __p.bb) : null; } }
  /// <summary>
  /// An absent byte reads as MouseWheelCode.Unknown, while AddMouseWheelKeyCode leaves out a byte
  /// of 0, so a 0 passed to the builder comes back as Unknown.
  /// </summary>
  public CommunicationHub.MouseWheelCode MouseWheelKeyCode { get { int o = __p.__offset(6); return o != 0 ? (CommunicationHub.MouseWheelCode)__p.bb.Get(o + __p.bb_pos) : CommunicationHub.MouseWheelCode.Unknown; } }
  public CommunicationHub.MouseKeyAction DestinationActionKeyCode { get { int o = __p.__offset(8); return o != 0 ? (CommunicationHub.MouseKeyAction)__p.bb.Get(o + __p.bb_pos) : CommunicationHub.MouseKeyAction.Wheel; } }

  public static Offset<CommunicationHub.MouseWheelDefinition> CreateMouseWheelDefinition(FlatBufferBuilder builder,
      Offset<CommunicationHub.SourceKeyCode> source_keyOffset = default(Offset<CommunicationHub.SourceKeyCode>),
      CommunicationHub.MouseWheelCode mouse_wheel_key_code = CommunicationHub.MouseWheelCode.Unknown,
      CommunicationHub.MouseKeyAction destination_action_key_code = CommunicationHub.MouseKeyAction.Wheel) {
    // Fields are added widest first, the 4-byte offset before the two single bytes, which keeps
    // alignment padding inside the table small.
    builder.StartTable(3);
    MouseWheelDefinition.AddSourceKey(builder, source_keyOffset);
    MouseWheelDefinition.AddDestinationActionKeyCode(builder, destination_action_key_code);
    MouseWheelDefinition.AddMouseWheelKeyCode(builder, mouse_wheel_key_code);
    return MouseWheelDefinition.EndMouseWheelDefinition(builder);
  }

  public static void StartMouseWheelDefinition(FlatBufferBuilder builder) { builder.StartTable(3); }
  /// <summary>
  /// A default Offset with Value 0 matches the default 0, so no field is written and SourceKey then
  /// reads as null.
  /// </summary>
  public static void AddSourceKey(FlatBufferBuilder builder, Offset<CommunicationHub.SourceKeyCode> sourceKeyOffset) { builder.AddOffset(0, sourceKeyOffset.Value, 0); }
  public static void AddMouseWheelKeyCode(FlatBufferBuilder builder, CommunicationHub.MouseWheelCode mouseWheelKeyCode) { builder.AddByte(1, (byte)mouseWheelKeyCode, 0); }
  /// <summary>
  /// A byte equal to 3 is left out of the buffer and later reads back through the getter's default,
  /// MouseKeyAction.Wheel.
  /// </summary>
  public static void AddDestinationActionKeyCode(FlatBufferBuilder builder, CommunicationHub.MouseKeyAction destinationActionKeyCode) { builder.AddByte(2, (byte)destinationActionKeyCode, 3); }
  public static Offset<CommunicationHub.MouseWheelDefinition> EndMouseWheelDefinition(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<CommunicationHub.MouseWheelDefinition>(o);
  }
}


static public class MouseWheelDefinitionVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyTable(tablePos, 4 /*SourceKey*/, CommunicationHub.SourceKeyCodeVerify.Verify, false)
      && verifier.VerifyField(tablePos, 6 /*MouseWheelKeyCode*/, 1 /*CommunicationHub.MouseWheelCode*/, 1, false)
      && verifier.VerifyField(tablePos, 8 /*DestinationActionKeyCode*/, 1 /*CommunicationHub.MouseKeyAction*/, 1, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
