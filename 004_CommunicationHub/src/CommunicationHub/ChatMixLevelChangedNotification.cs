/*
 * Wraps a FlatBuffers table with one optional byte, the chat mix level. A reader calls
 * GetRootAsChatMixLevelChangedNotification on a finished buffer and reads MixLevel. A writer calls
 * CreateChatMixLevelChangedNotification, or the Start, AddMixLevel and End calls in that order on
 * one builder, then uses the returned offset.
 */
namespace CommunicationHub
{
    using Google.FlatBuffers;

  public struct ChatMixLevelChangedNotification : IFlatbufferObject
  {
    private Table __p;
    public ByteBuffer ByteBuffer { get { return __p.bb; } }
    public static void ValidateVersion() { FlatBufferConstants.FLATBUFFERS_25_2_10(); }
    public static ChatMixLevelChangedNotification GetRootAsChatMixLevelChangedNotification(ByteBuffer _bb) { return GetRootAsChatMixLevelChangedNotification(_bb, new ChatMixLevelChangedNotification()); }
    /// <summary>
    /// The reader takes the 32-bit value at the current Position as a forward offset and adds
    /// Position to it.
    /// </summary>
    public static ChatMixLevelChangedNotification GetRootAsChatMixLevelChangedNotification(ByteBuffer _bb, ChatMixLevelChangedNotification obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
    public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
    public ChatMixLevelChangedNotification __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

    /// <summary>
    /// Field index 0 maps to vtable offset 4, because vtable offsets are 4 plus 2 times the index.
    /// </summary>
    public byte MixLevel { get { int o = __p.__offset(4); return o != 0 ? __p.bb.Get(o + __p.bb_pos) : (byte)0; } }

    public static Offset<CommunicationHub.ChatMixLevelChangedNotification> CreateChatMixLevelChangedNotification(FlatBufferBuilder builder,
      byte mix_level = 0) {
      builder.StartTable(1);
      ChatMixLevelChangedNotification.AddMixLevel(builder, mix_level);
      return ChatMixLevelChangedNotification.EndChatMixLevelChangedNotification(builder);
    }

    public static void StartChatMixLevelChangedNotification(FlatBufferBuilder builder) { builder.StartTable(1); }
    /// <summary>
    /// Slot 0 here is the index that becomes vtable offset 4 when the table is read. A value equal
    /// to the default of 0 is left out unless ForceDefaults is set.
    /// </summary>
    public static void AddMixLevel(FlatBufferBuilder builder, byte mixLevel) { builder.AddByte(0, mixLevel, 0); }
    public static Offset<CommunicationHub.ChatMixLevelChangedNotification> EndChatMixLevelChangedNotification(FlatBufferBuilder builder) {
      // EndTable gives the table's offset within this builder; it is meaningful only to that
      // builder, for example as a root to finish the buffer.
      int o = builder.EndTable();
      return new Offset<CommunicationHub.ChatMixLevelChangedNotification>(o);
    }
  }
}
