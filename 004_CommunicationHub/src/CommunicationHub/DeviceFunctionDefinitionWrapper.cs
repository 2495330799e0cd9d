/*
 * Reads and builds a FlatBuffers table holding one tagged union of device function definitions: a
 * type byte in field slot 0 and an offset to the chosen definition table in slot 1. Readers call
 * GetRoot… or __assign to position the struct on a buffer, check DeviceFunctionDefinitionType, and
 * then fetch the matching typed accessor. Writers build the chosen definition first, then call
 * CreateDeviceFunctionDefinitionWrapper, or Start…, the Add… calls and End… in that order.
 * DeviceFunctionDefinitionWrapperVerify checks both fields before the buffer is read.
 */
namespace CommunicationHub
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct DeviceFunctionDefinitionWrapper : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static DeviceFunctionDefinitionWrapper GetRootAsDeviceFunctionDefinitionWrapper(ByteBuffer _bb) { return GetRootAsDeviceFunctionDefinitionWrapper(_bb, new DeviceFunctionDefinitionWrapper()); }
  /// <summary>
  /// The root is a 32-bit offset stored at the buffer's current position, relative to that
  /// position: with Position 0 and a stored int of 12, the table starts at byte 12.
  /// </summary>
  public static DeviceFunctionDefinitionWrapper GetRootAsDeviceFunctionDefinitionWrapper(ByteBuffer _bb, DeviceFunctionDefinitionWrapper obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public DeviceFunctionDefinitionWrapper __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// __offset returns 0 when the field is absent from the vtable, so a missing tag reads as NONE.
  /// Vtable offset 4 is slot 0, and offset 6 is slot 1.
  /// </summary>
  public CommunicationHub.DeviceFunctionDefinition DeviceFunctionDefinitionType { get { int o = __p.__offset(4); return o != 0 ? (CommunicationHub.DeviceFunctionDefinition)__p.bb.Get(o + __p.bb_pos) : CommunicationHub.DeviceFunctionDefinition.NONE; } }
  /// <summary>
  /// Returns null when no union value was written. T is not checked against the type byte, so the
  /// caller must pick T from DeviceFunctionDefinitionType.
  /// </summary>
  public T? DeviceFunctionDefinition<T>() where T : struct, IFlatbufferObject { int o = __p.__offset(6); return o != 0 ? (T?)__p.__union<T>(o + __p.bb_pos) : null; }
  /// <summary>
  /// .Value throws InvalidOperationException on a missing union. The same holds for every As…
  /// accessor below.
  /// </summary>
  public CommunicationHub.MouseDefinition DeviceFunctionDefinitionAsMouseDefinition() { return DeviceFunctionDefinition<CommunicationHub.MouseDefinition>().Value; }
  public CommunicationHub.KeyboardDefinition DeviceFunctionDefinitionAsKeyboardDefinition() { return DeviceFunctionDefinition<CommunicationHub.KeyboardDefinition>().Value; }
  public CommunicationHub.ConsumerDefinition DeviceFunctionDefinitionAsConsumerDefinition() { return DeviceFunctionDefinition<CommunicationHub.ConsumerDefinition>().Value; }
  public CommunicationHub.ExtraDefinition DeviceFunctionDefinitionAsExtraDefinition() { return DeviceFunctionDefinition<CommunicationHub.ExtraDefinition>().Value; }
  public CommunicationHub.MediaDACDefinition DeviceFunctionDefinitionAsMediaDACDefinition() { return DeviceFunctionDefinition<CommunicationHub.MediaDACDefinition>().Value; }
  public CommunicationHub.GamePadDefinition DeviceFunctionDefinitionAsGamePadDefinition() { return DeviceFunctionDefinition<CommunicationHub.GamePadDefinition>().Value; }
  public CommunicationHub.MouseWheelDefinition DeviceFunctionDefinitionAsMouseWheelDefinition() { return DeviceFunctionDefinition<CommunicationHub.MouseWheelDefinition>().Value; }

  public static Offset<CommunicationHub.DeviceFunctionDefinitionWrapper> CreateDeviceFunctionDefinitionWrapper(FlatBufferBuilder builder,
      CommunicationHub.DeviceFunctionDefinition device_function_definition_type = CommunicationHub.DeviceFunctionDefinition.NONE,
      int device_function_definitionOffset = 0) {
    // Reserves two field slots, one for the tag and one for the value. The definition table must
    // already be finished, since its offset is passed in.
    builder.StartTable(2);
    DeviceFunctionDefinitionWrapper.AddDeviceFunctionDefinition(builder, device_function_definitionOffset);
    DeviceFunctionDefinitionWrapper.AddDeviceFunctionDefinitionType(builder, device_function_definition_type);
    return DeviceFunctionDefinitionWrapper.EndDeviceFunctionDefinitionWrapper(builder);
  }

  public static void StartDeviceFunctionDefinitionWrapper(FlatBufferBuilder builder) { builder.StartTable(2); }
  /// <summary>
  /// A value equal to the default 0, which is NONE, is normally not written, so readers see an
  /// absent field and fall back to NONE.
  /// </summary>
  public static void AddDeviceFunctionDefinitionType(FlatBufferBuilder builder, CommunicationHub.DeviceFunctionDefinition deviceFunctionDefinitionType) { builder.AddByte(0, (byte)deviceFunctionDefinitionType, 0); }
  public static void AddDeviceFunctionDefinition(FlatBufferBuilder builder, int deviceFunctionDefinitionOffset) { builder.AddOffset(1, deviceFunctionDefinitionOffset, 0); }
  public static Offset<CommunicationHub.DeviceFunctionDefinitionWrapper> EndDeviceFunctionDefinitionWrapper(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<CommunicationHub.DeviceFunctionDefinitionWrapper>(o);
  }
}

public static class DeviceFunctionDefinitionWrapperVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    // Checks the one-byte tag at vtable offset 4, then uses it to pick the verifier for the union
    // table at offset 6. Neither field is required.
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4, 1 /*CommunicationHub.DeviceFunctionDefinition*/, 1, false)
      && verifier.VerifyUnion(tablePos, 4, 6, CommunicationHub.DeviceFunctionDefinitionVerify.Verify, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
