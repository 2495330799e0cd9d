/*
 * Reads and writes a small FlatBuffers table requesting onboard EQ information: a desired profile,
 * an EQType and an EQ index, each one byte. A sender builds it with
 * CreateOnboardEQInformationRequest, or with Start, the Add calls and End on one builder. A
 * receiver checks the table's bounds with OnboardEQInformationRequestVerify and then wraps the
 * buffer with GetRootAsOnboardEQInformationRequest to read the three fields in place.
 */
namespace CommunicationHub {

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct OnboardEQInformationRequest : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static OnboardEQInformationRequest GetRootAsOnboardEQInformationRequest(ByteBuffer _bb) { return GetRootAsOnboardEQInformationRequest(_bb, new OnboardEQInformationRequest()); }
  /// <summary>
  /// The root offset stored at Position is relative to it, so Position is added to reach the
  /// table's absolute index.
  /// </summary>
  public static OnboardEQInformationRequest GetRootAsOnboardEQInformationRequest(ByteBuffer _bb, OnboardEQInformationRequest obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public OnboardEQInformationRequest __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public byte DesiredProfile { get { int o = __p.__offset(4); return o != 0 ? __p.bb.Get(o + __p.bb_pos) : (byte)0; } }
  /// <summary>
  /// Field 1 sits at vtable slot 6; an absent byte reads as EQType.Microphone, and AddEqType leaves
  /// out a byte of 0, so a 0 passed to the builder also reads as Microphone.
  /// </summary>
  public CommunicationHub.EQType EqType { get { int o = __p.__offset(6); return o != 0 ? (CommunicationHub.EQType)__p.bb.Get(o + __p.bb_pos) : CommunicationHub.EQType.Microphone; } }
  public byte EqIndex { get { int o = __p.__offset(8); return o != 0 ? __p.bb.Get(o + __p.bb_pos) : (byte)0; } }

  public static Offset<CommunicationHub.OnboardEQInformationRequest> CreateOnboardEQInformationRequest(FlatBufferBuilder builder,
      byte desired_profile = 0,
      CommunicationHub.EQType eq_type = CommunicationHub.EQType.Microphone,
      byte eq_index = 0) {
    // All three fields are single bytes, so their order costs no padding; any field equal to 0 is
    // left out and reads back through its getter's default.
    builder.StartTable(3);
    OnboardEQInformationRequest.AddEqIndex(builder, eq_index);
    OnboardEQInformationRequest.AddEqType(builder, eq_type);
    OnboardEQInformationRequest.AddDesiredProfile(builder, desired_profile);
    return OnboardEQInformationRequest.EndOnboardEQInformationRequest(builder);
  }

  public static void StartOnboardEQInformationRequest(FlatBufferBuilder builder) { builder.StartTable(3); }
  public static void AddDesiredProfile(FlatBufferBuilder builder, byte desiredProfile) { builder.AddByte(0, desiredProfile, 0); }
  public static void AddEqType(FlatBufferBuilder builder, CommunicationHub.EQType eqType) { builder.AddByte(1, (byte)eqType, 0); }
  public static void AddEqIndex(FlatBufferBuilder builder, byte eqIndex) { builder.AddByte(2, eqIndex, 0); }
  public static Offset<CommunicationHub.OnboardEQInformationRequest> EndOnboardEQInformationRequest(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<CommunicationHub.OnboardEQInformationRequest>(o);
  }
}


static public class OnboardEQInformationRequestVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    // Each VerifyField checks a 1-byte field with alignment 1 at its vtable slot; false marks it
    // optional, so an absent field passes.
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*DesiredProfile*/, 1 /*byte*/, 1, false)
      && verifier.VerifyField(tablePos, 6 /*EqType*/, 1 /*CommunicationHub.EQType*/, 1, false)
      && verifier.VerifyField(tablePos, 8 /*EqIndex*/, 1 /*byte*/, 1, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
