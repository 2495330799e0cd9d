/*
 * Reads and writes a FlatBuffers table describing an onboard equalizer setting: two save-profile
 * bytes, an EQ type and index, a vector of EQBandConfiguration tables and a depop flag. Writers
 * must build every EQBandConfiguration table and then the Bands vector before opening this table,
 * because the builder holds one open object at a time. The resulting VectorOffset goes into
 * CreateOnboardEQConfiguration or AddBands. Readers step through bands with Bands(j) bounded by
 * BandsLength, and OnboardEQConfigurationVerify checks each band table first.
 */
namespace CommunicationHub {

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct OnboardEQConfiguration : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static OnboardEQConfiguration GetRootAsOnboardEQConfiguration(ByteBuffer _bb) { return GetRootAsOnboardEQConfiguration(_bb, new OnboardEQConfiguration()); }
  public static OnboardEQConfiguration GetRootAsOnboardEQConfiguration(ByteBuffer _bb, OnboardEQConfiguration obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public OnboardEQConfiguration __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public byte SaveProfileLow { get { int o = __p.__offset(4); return o != 0 ? __p.bb.Get(o + __p.bb_pos) : (byte)0; } }
  public byte SaveProfileHigh { get { int o = __p.__offset(6); return o != 0 ? __p.bb.Get(o + __p.bb_pos) : (byte)0; } }
  /// <summary>
  /// An absent byte reads as EQType.Microphone, and AddEqType leaves out a byte of 0, so a 0 passed
  /// to the builder comes back as Microphone.
  /// </summary>
  public CommunicationHub.EQType EqType { get { int o = __p.__offset(8); return o != 0 ? (CommunicationHub.EQType)__p.bb.Get(o + __p.bb_pos) : CommunicationHub.EQType.Microphone; } }
  public byte EqIndex { get { int o = __p.__offset(10); return o != 0 ? __p.bb.Get(o + __p.bb_pos) : (byte)0; } }
  /// <summary>
  /// __vector gives the first element's position and each element is a 4-byte relative offset, so
  /// j=2 reads at 8 bytes past it and __indirect follows that to the band table; callers keep j
  /// within 0..BandsLength-1, as it is not checked here.
  /// </summary>
  public CommunicationHub.EQBandConfiguration? Bands(int j) { int o = __p.__offset(12); return o != 0 ? (CommunicationHub.EQBandConfiguration?)(new CommunicationHub.EQBandConfiguration()).__assign(__p.__indirect(__p.__vector(o) + j * 4), __p.bb) : null; }
  /// <summary>
  /// Reads the element count stored just before the vector data; an absent Bands field gives 0, so
  /// a loop up to BandsLength never calls Bands.
  /// </summary>
  public int BandsLength { get { int o = __p.__offset(12); return o != 0 ? __p.__vector_len(o) : 0; } }
  public bool WithDepop { get { int o = __p.__offset(14); return o != 0 ? 0!=__p.bb.Get(o + __p.bb_pos) : (bool)false; } }

  public static Offset<CommunicationHub.OnboardEQConfiguration> CreateOnboardEQConfiguration(FlatBufferBuilder builder,
      byte save_profile_low = 0,
      byte save_profile_high = 0,
      CommunicationHub.EQType eq_type = CommunicationHub.EQType.Microphone,
      byte eq_index = 0,
      VectorOffset bandsOffset = default(VectorOffset),
      bool with_depop = false) {
    // The 4-byte Bands offset is added before the four single bytes and the bool so that alignment
    // padding stays small.
    builder.StartTable(6);
    OnboardEQConfiguration.AddBands(builder, bandsOffset);
    OnboardEQConfiguration.AddWithDepop(builder, with_depop);
    OnboardEQConfiguration.AddEqIndex(builder, eq_index);
    OnboardEQConfiguration.AddEqType(builder, eq_type);
    OnboardEQConfiguration.AddSaveProfileHigh(builder, save_profile_high);
    OnboardEQConfiguration.AddSaveProfileLow(builder, save_profile_low);
    return OnboardEQConfiguration.EndOnboardEQConfiguration(builder);
  }

  public static void StartOnboardEQConfiguration(FlatBufferBuilder builder) { builder.StartTable(6); }
  public static void AddSaveProfileLow(FlatBufferBuilder builder, byte saveProfileLow) { builder.AddByte(0, saveProfileLow, 0); }
  public static void AddSaveProfileHigh(FlatBufferBuilder builder, byte saveProfileHigh) { builder.AddByte(1, saveProfileHigh, 0); }
  public static void AddEqType(FlatBufferBuilder builder, CommunicationHub.EQType eqType) { builder.AddByte(2, (byte)eqType, 0); }
  public static void AddEqIndex(FlatBufferBuilder builder, byte eqIndex) { builder.AddByte(3, eqIndex, 0); }
  public static void AddBands(FlatBufferBuilder builder, VectorOffset bandsOffset) { builder.AddOffset(4, bandsOffset.Value, 0); }
  /// <summary>
  /// The builder writes back to front, so offsets are added from the last element down and data[0]
  /// ends up first; StartVector gets element size 4, the count and alignment 4.
  /// </summary>
  public static VectorOffset CreateBandsVector(FlatBufferBuilder builder, Offset<CommunicationHub.EQBandConfiguration>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static VectorOffset CreateBandsVectorBlock(FlatBufferBuilder builder, Offset<CommunicationHub.EQBandConfiguration>[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateBandsVectorBlock(FlatBufferBuilder builder, ArraySegment<Offset<CommunicationHub.EQBandConfiguration>> data) { builder.StartVector(4, data.Count, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateBandsVectorBlock(FlatBufferBuilder builder, IntPtr dataPtr, int sizeInBytes) { builder.StartVector(1, sizeInBytes, 1); builder.Add<Offset<CommunicationHub.EQBandConfiguration>>(dataPtr, sizeInBytes); return builder.EndVector(); }
  /// <summary>
  /// After this call the caller adds exactly numElems band offsets, last first, then closes with
  /// builder.EndVector before StartOnboardEQConfiguration.
  /// </summary>
  public static void StartBandsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static void AddWithDepop(FlatBufferBuilder builder, bool withDepop) { builder.AddBool(5, withDepop, false); }
  public static Offset<CommunicationHub.OnboardEQConfiguration> EndOnboardEQConfiguration(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<CommunicationHub.OnboardEQConfiguration>(o);
  }
}


static public class OnboardEQConfigurationVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*SaveProfileLow*/, 1 /*byte*/, 1, false)
      && verifier.VerifyField(tablePos, 6 /*SaveProfileHigh*/, 1 /*byte*/, 1, false)
      && verifier.VerifyField(tablePos, 8 /*EqType*/, 1 /*CommunicationHub.EQType*/, 1, false)
      && verifier.VerifyField(tablePos, 10 /*EqIndex*/, 1 /*byte*/, 1, false)
      && verifier.VerifyVectorOfTables(tablePos, 12 /*Bands*/, CommunicationHub.EQBandConfigurationVerify.Verify, false)
      && verifier.VerifyField(tablePos, 14 /*WithDepop*/, 1 /*bool*/, 1, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
