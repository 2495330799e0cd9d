/*
 * Reads and writes a FlatBuffers table holding a mouse sensor's lift-calibration status: a bool
 * State and a byte LiftCalibrationParameter. A reader wraps a received ByteBuffer with
 * GetRootAsMouseSensorLiftCalibrationStatusResponse, and the two getters then read straight from
 * that buffer. A writer calls CreateMouseSensorLiftCalibrationStatusResponse, or calls Start, the
 * Add methods and End in that order on one FlatBufferBuilder.
 * MouseSensorLiftCalibrationStatusResponseVerify checks a received table's bounds before its
 * fields are read.
 */
namespace CommunicationHub {

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public struct MouseSensorLiftCalibrationStatusResponse : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  /// <summary>
  /// Calls a constant that exists only in the matching FlatBuffers runtime, so a mismatched library
  /// fails at build or load time instead of misreading buffers.
  /// </summary>
  public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static MouseSensorLiftCalibrationStatusResponse GetRootAsMouseSensorLiftCalibrationStatusResponse(ByteBuffer _bb) { return GetRootAsMouseSensorLiftCalibrationStatusResponse(_bb, new MouseSensorLiftCalibrationStatusResponse()); }
  /// <summary>
  /// The four bytes at Position hold the root table's offset relative to Position, so adding
  /// Position gives its absolute index; e.g. Position 8 holding 12 puts the table at 20.
  /// </summary>
  public static MouseSensorLiftCalibrationStatusResponse GetRootAsMouseSensorLiftCalibrationStatusResponse(ByteBuffer _bb, MouseSensorLiftCalibrationStatusResponse obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public MouseSensorLiftCalibrationStatusResponse __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// __offset(4) looks up field 0 in the vtable and returns 0 when the field was not written, so an
  /// absent State reads as false; any nonzero stored byte reads as true.
  /// </summary>
  public bool State { get { int o = __p.__offset(4); return o != 0 ? 0!=__p.bb.Get(o + __p.bb_pos) : (bool)false; } }
  public byte LiftCalibrationParameter { get { int o = __p.__offset(6); return o != 0 ? __p.bb.Get(o + __p.bb_pos) : (byte)0; } }

  public static Offset<CommunicationHub.MouseSensorLiftCalibrationStatusResponse> CreateMouseSensorLiftCalibrationStatusResponse(FlatBufferBuilder builder,
      bool state = false,
      byte lift_calibration_parameter = 0) {
    builder.StartTable(2);
    MouseSensorLiftCalibrationStatusResponse.AddLiftCalibrationParameter(builder, lift_calibration_parameter);
    MouseSensorLiftCalibrationStatusResponse.AddState(builder, state);
    return MouseSensorLiftCalibrationStatusResponse.EndMouseSensorLiftCalibrationStatusResponse(builder);
  }

  public static void StartMouseSensorLiftCalibrationStatusResponse(FlatBufferBuilder builder) { builder.StartTable(2); }
  /// <summary>
  /// AddBool leaves the field out when state equals the default false, so a false State takes no
  /// space and reads back false through the absent-field path.
  /// </summary>
  public static void AddState(FlatBufferBuilder builder, bool state) { builder.AddBool(0, state, false); }
  public static void AddLiftCalibrationParameter(FlatBufferBuilder builder, byte liftCalibrationParameter) { builder.AddByte(1, liftCalibrationParameter, 0); }
  public static Offset<CommunicationHub.MouseSensorLiftCalibrationStatusResponse> EndMouseSensorLiftCalibrationStatusResponse(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<CommunicationHub.MouseSensorLiftCalibrationStatusResponse>(o);
  }
}


static public class MouseSensorLiftCalibrationStatusResponseVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    // Checks that the table and its vtable lie inside the buffer and that each present 1-byte
    // field does too; the trailing false lets either field be absent.
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*State*/, 1 /*bool*/, 1, false)
      && verifier.VerifyField(tablePos, 6 /*LiftCalibrationParameter*/, 1 /*byte*/, 1, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

}
