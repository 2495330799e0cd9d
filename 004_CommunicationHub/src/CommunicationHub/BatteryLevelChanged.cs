/*
 * Reads and writes a FlatBuffers table with one optional byte, the battery level. Readers wrap a
 * finished buffer through GetRootAsBatteryLevelChanged. Writers call CreateBatteryLevelChanged, or
 * Start, Add and End in that order on one builder.
 */
namespace CommunicationHub
{
    using Google.FlatBuffers;

  public struct BatteryLevelChanged : IFlatbufferObject
  {
    private Table __p;
    public ByteBuffer ByteBuffer { get { return __p.bb; } }
    public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
    public static BatteryLevelChanged GetRootAsBatteryLevelChanged(ByteBuffer _bb) { return GetRootAsBatteryLevelChanged(_bb, new BatteryLevelChanged()); }
    /// <summary>
    /// The root table sits at the buffer's Position plus the 32-bit offset stored there; Position 0
    /// holding 12 puts the table at 12.
    /// </summary>
    public static BatteryLevelChanged GetRootAsBatteryLevelChanged(ByteBuffer _bb, BatteryLevelChanged obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
    public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
    public BatteryLevelChanged __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

    /// <summary>
    /// Vtable offset 4 is the first field; an offset of 0 means it was never written, so 0 comes
    /// back.
    /// </summary>
    public byte BatteryLevel { get { int o = __p.__offset(4); return o != 0 ? __p.bb.Get(o + __p.bb_pos) : (byte)0; } }

    public static Offset<CommunicationHub.BatteryLevelChanged> CreateBatteryLevelChanged(FlatBufferBuilder builder,
      byte battery_level = 0) {
      builder.StartTable(1);
      BatteryLevelChanged.AddBatteryLevel(builder, battery_level);
      return BatteryLevelChanged.EndBatteryLevelChanged(builder);
    }

    public static void StartBatteryLevelChanged(FlatBufferBuilder builder) { builder.StartTable(1); }
    public static void AddBatteryLevel(FlatBufferBuilder builder, byte batteryLevel) { builder.AddByte(0, batteryLevel, 0); }
    public static Offset<CommunicationHub.BatteryLevelChanged> EndBatteryLevelChanged(FlatBufferBuilder builder) {
      int o = builder.EndTable();
      return new Offset<CommunicationHub.BatteryLevelChanged>(o);
    }
  }
}
