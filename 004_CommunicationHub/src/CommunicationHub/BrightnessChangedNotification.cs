/*
 * Wraps a FlatBuffers table that holds one optional byte, the brightness level. Readers reach it
 * through GetRootAsBrightnessChangedNotification on a finished buffer. Writers use
 * CreateBrightnessChangedNotification, or StartBrightnessChangedNotification, AddBrightnessLevel
 * and EndBrightnessChangedNotification in that order on the same builder, and no other table may
 * be open between the start and end calls.
 */
namespace CommunicationHub
{
    using Google.FlatBuffers;

  public struct BrightnessChangedNotification : IFlatbufferObject
  {
    private Table __p;
    public ByteBuffer ByteBuffer { get { return __p.bb; } }
    public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
    public static BrightnessChangedNotification GetRootAsBrightnessChangedNotification(ByteBuffer _bb) { return GetRootAsBrightnessChangedNotification(_bb, new BrightnessChangedNotification()); }
    public static BrightnessChangedNotification GetRootAsBrightnessChangedNotification(ByteBuffer _bb, BrightnessChangedNotification obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
    public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
    public BrightnessChangedNotification __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

    /// <summary>
    /// An absent field and an explicit 0 read back the same, so readers cannot tell them apart.
    /// </summary>
    public byte BrightnessLevel { get { int o = __p.__offset(4); return o != 0 ? __p.bb.Get(o + __p.bb_pos) : (byte)0; } }

    public static Offset<CommunicationHub.BrightnessChangedNotification> CreateBrightnessChangedNotification(FlatBufferBuilder builder,
      byte brightness_level = 0) {
      // StartTable(1) opens a table with one field slot; the Add call must come before End, which
      // writes the vtable.
      builder.StartTable(1);
      BrightnessChangedNotification.AddBrightnessLevel(builder, brightness_level);
      return BrightnessChangedNotification.EndBrightnessChangedNotification(builder);
    }

    public static void StartBrightnessChangedNotification(FlatBufferBuilder builder) { builder.StartTable(1); }
    /// <summary>
    /// The third argument is the default; passing 0 matches it, so the builder omits the field
    /// unless ForceDefaults is set.
    /// </summary>
    public static void AddBrightnessLevel(FlatBufferBuilder builder, byte brightnessLevel) { builder.AddByte(0, brightnessLevel, 0); }
    public static Offset<CommunicationHub.BrightnessChangedNotification> EndBrightnessChangedNotification(FlatBufferBuilder builder) {
      int o = builder.EndTable();
      return new Offset<CommunicationHub.BrightnessChangedNotification>(o);
    }
  }
}
