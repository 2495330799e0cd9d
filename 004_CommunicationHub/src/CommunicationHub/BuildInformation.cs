/*
 * Defines read views, builder helpers and verifiers for FlatBuffers tables that describe macro
 * group responses, macro layer assignments inside a macro setup, media DAC key definitions and a
 * wrapper for one media DAC key code. A reader struct holds only a Table (a position plus a
 * ByteBuffer) and finds each field through the table's vtable, returning the schema default when a
 * field is missing. Writing follows one order on one FlatBufferBuilder: child tables and vectors
 * are finished first, then Start, the Add calls, and End for the parent. Each Verify function
 * checks a table's bytes before they are read, recursing into nested tables, vectors of tables,
 * strings and one union.
 */
namespace CommunicationHub;

/// <summary>
/// Read view over a seven-field table; copying the struct copies only the position and buffer
/// reference, so every copy reads the same bytes.
/// </summary>
public struct MacroGroupInformationResponse : global::Google.FlatBuffers.IFlatbufferObject
{
  /// <summary>
  /// Holds the table position and buffer; it must be set through a GetRoot method or __assign
  /// before any property is read.
  /// </summary>
  private global::Google.FlatBuffers.Table __p;
  public global::Google.FlatBuffers.ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { global::Google.FlatBuffers.FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static MacroGroupInformationResponse GetRootAsMacroGroupInformationResponse(global::Google.FlatBuffers.ByteBuffer _bb) { return GetRootAsMacroGroupInformationResponse(_bb, new MacroGroupInformationResponse()); }
  /// <summary>
  /// Reads a 32-bit offset at the buffer's current Position and adds Position to reach the root
  /// table; with Position 0 and a stored value of 12, the table starts at byte 12. The buffer must
  /// therefore be positioned on the root offset itself, not on any size prefix ahead of it.
  /// </summary>
  public static MacroGroupInformationResponse GetRootAsMacroGroupInformationResponse(global::Google.FlatBuffers.ByteBuffer _bb, MacroGroupInformationResponse obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  /// <summary>
  /// Replaces the Table so the same struct can be pointed at a new position; parent accessors use
  /// this through __assign to hand out child views.
  /// </summary>
  public void __init(int _i, global::Google.FlatBuffers.ByteBuffer _bb) { __p = new global::Google.FlatBuffers.Table(_i, _bb); }
  public MacroGroupInformationResponse __assign(int _i, global::Google.FlatBuffers.ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// Vtable slot numbers grow from 4 in steps of 2, matching builder field index 0, 1, 2 and so on
  /// (slot = 4 + 2 × index). __offset returns 0 for a field that was never written, and the
  /// accessor then returns 0; otherwise the byte sits at bb_pos plus the returned offset.
  /// </summary>
  public byte GroupId { get { int o = __p.__offset(4); return o != 0 ? __p.bb.Get(o + __p.bb_pos) : (byte)0; } }
  public byte TotalDataPages { get { int o = __p.__offset(6); return o != 0 ? __p.bb.Get(o + __p.bb_pos) : (byte)0; } }
  public byte TotalMacroActions { get { int o = __p.__offset(8); return o != 0 ? __p.bb.Get(o + __p.bb_pos) : (byte)0; } }
  /// <summary>
  /// The stored byte is cast to the enum without a range check, so a byte with no named member
  /// comes back as an unnamed enum value; an absent field yields PlayOnce.
  /// </summary>
  public CommunicationHub.MacroPlayAction PlayAction { get { int o = __p.__offset(10); return o != 0 ? (CommunicationHub.MacroPlayAction)__p.bb.Get(o + __p.bb_pos) : CommunicationHub.MacroPlayAction.PlayOnce; } }
  public byte RepeatTime { get { int o = __p.__offset(12); return o != 0 ? __p.bb.Get(o + __p.bb_pos) : (byte)0; } }
  /// <summary>
  /// The field holds a relative offset, and __indirect follows it to the child table's position;
  /// the result is null only when the field is absent.
  /// </summary>
  public CommunicationHub.SourceKeyCode? SourceKeycode { get { int o = __p.__offset(14); return o != 0 ? (CommunicationHub.SourceKeyCode?)(new CommunicationHub.SourceKeyCode()).__assign(__p.__indirect(o + __p.bb_pos), __p.bb) : null; } }
  /// <summary>
  /// An absent field yields SinglePress, whatever byte the enum maps it to.
  /// </summary>
  public CommunicationHub.SourceKeyTriggerAction SourceKeyTriggerAction { get { int o = __p.__offset(16); return o != 0 ? (CommunicationHub.SourceKeyTriggerAction)__p.bb.Get(o + __p.bb_pos) : CommunicationHub.SourceKeyTriggerAction.SinglePress; } }

  /// <summary>
  /// Builds the whole table in one call. The SourceKeyCode table must already be finished and its
  /// offset passed in, because the builder cannot start a child table while this one is open.
  /// </summary>
  public static global::Google.FlatBuffers.Offset<CommunicationHub.MacroGroupInformationResponse> CreateMacroGroupInformationResponse(global::Google.FlatBuffers.FlatBufferBuilder builder,
      byte group_id = 0,
      byte total_data_pages = 0,
      byte total_macro_actions = 0,
      CommunicationHub.MacroPlayAction play_action = CommunicationHub.MacroPlayAction.PlayOnce,
      byte repeat_time = 0,
      global::Google.FlatBuffers.Offset<CommunicationHub.SourceKeyCode> source_keycodeOffset = default(global::Google.FlatBuffers.Offset<CommunicationHub.SourceKeyCode>),
      CommunicationHub.SourceKeyTriggerAction source_key_trigger_action = CommunicationHub.SourceKeyTriggerAction.SinglePress) {
    // Seven vtable slots cover field indices 0 to 6; this count must stay in step with the highest
    // index used by the Add methods.
    builder.StartTable(7);
    // The 4-byte offset is added before the one-byte fields, so the smaller values pack after it
    // with little alignment padding.
    MacroGroupInformationResponse.AddSourceKeycode(builder, source_keycodeOffset);
    MacroGroupInformationResponse.AddSourceKeyTriggerAction(builder, source_key_trigger_action);
    MacroGroupInformationResponse.AddRepeatTime(builder, repeat_time);
    MacroGroupInformationResponse.AddPlayAction(builder, play_action);
    MacroGroupInformationResponse.AddTotalMacroActions(builder, total_macro_actions);
    MacroGroupInformationResponse.AddTotalDataPages(builder, total_data_pages);
    MacroGroupInformationResponse.AddGroupId(builder, group_id);
    return MacroGroupInformationResponse.EndMacroGroupInformationResponse(builder);
  }

  public static void StartMacroGroupInformationResponse(global::Google.FlatBuffers.FlatBufferBuilder builder) { builder.StartTable(7); }
  /// <summary>
  /// The third argument is the default: a value equal to it is left out of the buffer unless the
  /// builder forces defaults, and the reader then returns 0 anyway. A group id of 0 therefore costs
  /// no bytes and still reads back as 0.
  /// </summary>
  public static void AddGroupId(global::Google.FlatBuffers.FlatBufferBuilder builder, byte groupId) { builder.AddByte(0, groupId, 0); }
  public static void AddTotalDataPages(global::Google.FlatBuffers.FlatBufferBuilder builder, byte totalDataPages) { builder.AddByte(1, totalDataPages, 0); }
  public static void AddTotalMacroActions(global::Google.FlatBuffers.FlatBufferBuilder builder, byte totalMacroActions) { builder.AddByte(2, totalMacroActions, 0); }
  public static void AddPlayAction(global::Google.FlatBuffers.FlatBufferBuilder builder, CommunicationHub.MacroPlayAction playAction) { builder.AddByte(3, (byte)playAction, 0); }
  public static void AddRepeatTime(global::Google.FlatBuffers.FlatBufferBuilder builder, byte repeatTime) { builder.AddByte(4, repeatTime, 0); }
  /// <summary>
  /// A default Offset has Value 0, which matches the default here, so the field is left out and
  /// SourceKeycode reads back as null.
  /// </summary>
  public static void AddSourceKeycode(global::Google.FlatBuffers.FlatBufferBuilder builder, global::Google.FlatBuffers.Offset<CommunicationHub.SourceKeyCode> sourceKeycodeOffset) { builder.AddOffset(5, sourceKeycodeOffset.Value, 0); }
  public static void AddSourceKeyTriggerAction(global::Google.FlatBuffers.FlatBufferBuilder builder, CommunicationHub.SourceKeyTriggerAction sourceKeyTriggerAction) { builder.AddByte(6, (byte)sourceKeyTriggerAction, 0); }
  /// <summary>
  /// EndTable writes the vtable and returns the table's offset; the typed Offset is what a parent
  /// table, vector or finish call takes.
  /// </summary>
  public static global::Google.FlatBuffers.Offset<CommunicationHub.MacroGroupInformationResponse> EndMacroGroupInformationResponse(global::Google.FlatBuffers.FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new global::Google.FlatBuffers.Offset<CommunicationHub.MacroGroupInformationResponse>(o);
  }
}
/// <summary>
/// Each check runs only if every earlier one passed, and the false flags mark all seven fields as
/// optional. For scalars the numbers after the slot are byte size and alignment; the nested key
/// code table is handed to its own verifier.
/// </summary>
public static class MacroGroupInformationResponseVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*GroupId*/, 1 /*byte*/, 1, false)
      && verifier.VerifyField(tablePos, 6 /*TotalDataPages*/, 1 /*byte*/, 1, false)
      && verifier.VerifyField(tablePos, 8 /*TotalMacroActions*/, 1 /*byte*/, 1, false)
      && verifier.VerifyField(tablePos, 10 /*PlayAction*/, 1 /*CommunicationHub.MacroPlayAction*/, 1, false)
      && verifier.VerifyField(tablePos, 12 /*RepeatTime*/, 1 /*byte*/, 1, false)
      && verifier.VerifyTable(tablePos, 14 /*SourceKeycode*/, CommunicationHub.SourceKeyCodeVerify.Verify, false)
      && verifier.VerifyField(tablePos, 16 /*SourceKeyTriggerAction*/, 1 /*CommunicationHub.SourceKeyTriggerAction*/, 1, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

/// <summary>
/// Read view over a two-field table: one switch layer byte and a vector of MacroDefinition tables.
/// </summary>
public struct MacroLayerAssignment : global::Google.FlatBuffers.IFlatbufferObject
{
  private global::Google.FlatBuffers.Table __p;
  public global::Google.FlatBuffers.ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { global::Google.FlatBuffers.FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static MacroLayerAssignment GetRootAsMacroLayerAssignment(global::Google.FlatBuffers.ByteBuffer _bb) { return GetRootAsMacroLayerAssignment(_bb, new MacroLayerAssignment()); }
  public static MacroLayerAssignment GetRootAsMacroLayerAssignment(global::Google.FlatBuffers.ByteBuffer _bb, MacroLayerAssignment obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, global::Google.FlatBuffers.ByteBuffer _bb) { __p = new global::Google.FlatBuffers.Table(_i, _bb); }
  public MacroLayerAssignment __assign(int _i, global::Google.FlatBuffers.ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// The byte is cast to SwitchLayer without a range check; an absent field yields
  /// SwitchLayer.Base.
  /// </summary>
  public CommunicationHub.SwitchLayer SwitchLayer { get { int o = __p.__offset(4); return o != 0 ? (CommunicationHub.SwitchLayer)__p.bb.Get(o + __p.bb_pos) : CommunicationHub.SwitchLayer.Base; } }
  /// <summary>
  /// __vector gives the start of the vector data, each element is a 4-byte relative offset, so
  /// element j sits at start + j × 4 and __indirect follows it; j = 2 reads the offset at start +
  /// 8. There is no bounds check, so j must stay in 0 to MacroDefinitionsLength − 1, and null comes
  /// back only when the whole vector is absent.
  /// </summary>
  public CommunicationHub.MacroDefinition? MacroDefinitions(int j) { int o = __p.__offset(6); return o != 0 ? (CommunicationHub.MacroDefinition?)(new CommunicationHub.MacroDefinition()).__assign(__p.__indirect(__p.__vector(o) + j * 4), __p.bb) : null; }
  /// <summary>
  /// Returns 0 when the vector is absent, so a loop up to this count runs no times for a table
  /// without definitions.
  /// </summary>
  public int MacroDefinitionsLength { get { int o = __p.__offset(6); return o != 0 ? __p.__vector_len(o) : 0; } }

  /// <summary>
  /// The definitions vector must be finished before this call, since a vector cannot be built while
  /// the table is open.
  /// </summary>
  public static global::Google.FlatBuffers.Offset<CommunicationHub.MacroLayerAssignment> CreateMacroLayerAssignment(global::Google.FlatBuffers.FlatBufferBuilder builder,
      CommunicationHub.SwitchLayer switch_layer = CommunicationHub.SwitchLayer.Base,
      global::Google.FlatBuffers.VectorOffset macro_definitionsOffset = default(global::Google.FlatBuffers.VectorOffset)) {
    builder.StartTable(2);
    MacroLayerAssignment.AddMacroDefinitions(builder, macro_definitionsOffset);
    MacroLayerAssignment.AddSwitchLayer(builder, switch_layer);
    return MacroLayerAssignment.EndMacroLayerAssignment(builder);
  }

  public static void StartMacroLayerAssignment(global::Google.FlatBuffers.FlatBufferBuilder builder) { builder.StartTable(2); }
  /// <summary>
  /// This field's default is 1 rather than 0: the builder leaves out a value of 1, and the reader
  /// returns SwitchLayer.Base for a missing field.
  /// </summary>
  public static void AddSwitchLayer(global::Google.FlatBuffers.FlatBufferBuilder builder, CommunicationHub.SwitchLayer switchLayer) { builder.AddByte(0, (byte)switchLayer, 1); }
  public static void AddMacroDefinitions(global::Google.FlatBuffers.FlatBufferBuilder builder, global::Google.FlatBuffers.VectorOffset macroDefinitionsOffset) { builder.AddOffset(1, macroDefinitionsOffset.Value, 0); }
  /// <summary>
  /// The builder writes from the end of the buffer toward the front, so offsets are added from last
  /// to first to keep the original order; for [A, B, C] it adds C, B, A and readers see A, B, C.
  /// Element size and alignment are both 4 bytes.
  /// </summary>
  public static global::Google.FlatBuffers.VectorOffset CreateMacroDefinitionsVector(global::Google.FlatBuffers.FlatBufferBuilder builder, global::Google.FlatBuffers.Offset<CommunicationHub.MacroDefinition>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  /// <summary>
  /// Hands the whole array to the builder in one call instead of one AddOffset per element.
  /// </summary>
  public static global::Google.FlatBuffers.VectorOffset CreateMacroDefinitionsVectorBlock(global::Google.FlatBuffers.FlatBufferBuilder builder, global::Google.FlatBuffers.Offset<CommunicationHub.MacroDefinition>[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static global::Google.FlatBuffers.VectorOffset CreateMacroDefinitionsVectorBlock(global::Google.FlatBuffers.FlatBufferBuilder builder, System.ArraySegment<global::Google.FlatBuffers.Offset<CommunicationHub.MacroDefinition>> data) { builder.StartVector(4, data.Count, 4); builder.Add(data); return builder.EndVector(); }
  public static global::Google.FlatBuffers.VectorOffset CreateMacroDefinitionsVectorBlock(global::Google.FlatBuffers.FlatBufferBuilder builder, nint dataPtr, int sizeInBytes) { builder.StartVector(1, sizeInBytes, 1); builder.Add<global::Google.FlatBuffers.Offset<CommunicationHub.MacroDefinition>>(dataPtr, sizeInBytes); return builder.EndVector(); }
  /// <summary>
  /// For building the vector by hand: after this call the caller adds numElems offsets, last
  /// element first, then ends the vector on the builder before starting the parent table.
  /// </summary>
  public static void StartMacroDefinitionsVector(global::Google.FlatBuffers.FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static global::Google.FlatBuffers.Offset<CommunicationHub.MacroLayerAssignment> EndMacroLayerAssignment(global::Google.FlatBuffers.FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new global::Google.FlatBuffers.Offset<CommunicationHub.MacroLayerAssignment>(o);
  }
}
public static class MacroLayerAssignmentVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*SwitchLayer*/, 1 /*CommunicationHub.SwitchLayer*/, 1, false)
      && verifier.VerifyVectorOfTables(tablePos, 6 /*MacroDefinitions*/, CommunicationHub.MacroDefinitionVerify.Verify, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

/// <summary>
/// Read view over the outer macro table: a 32-bit profile and a vector of MacroLayerAssignment
/// tables, each holding its own vector of definitions. Building goes innermost first: definitions,
/// their vector, each assignment, the assignments vector, then this table.
/// </summary>
public struct MacroSetup : global::Google.FlatBuffers.IFlatbufferObject
{
  private global::Google.FlatBuffers.Table __p;
  public global::Google.FlatBuffers.ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { global::Google.FlatBuffers.FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static MacroSetup GetRootAsMacroSetup(global::Google.FlatBuffers.ByteBuffer _bb) { return GetRootAsMacroSetup(_bb, new MacroSetup()); }
  public static MacroSetup GetRootAsMacroSetup(global::Google.FlatBuffers.ByteBuffer _bb, MacroSetup obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, global::Google.FlatBuffers.ByteBuffer _bb) { __p = new global::Google.FlatBuffers.Table(_i, _bb); }
  public MacroSetup __assign(int _i, global::Google.FlatBuffers.ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// Reads a 4-byte unsigned value at bb_pos plus the slot offset; an absent profile reads as 0.
  /// </summary>
  public uint Profile { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetUint(o + __p.bb_pos) : (uint)0; } }
  /// <summary>
  /// Same vector lookup as MacroDefinitions: element j's offset is at vector start + j × 4, with no
  /// check that j is below AssignmentsLength.
  /// </summary>
  public CommunicationHub.MacroLayerAssignment? Assignments(int j) { int o = __p.__offset(6); return o != 0 ? (CommunicationHub.MacroLayerAssignment?)(new CommunicationHub.MacroLayerAssignment()).__assign(__p.__indirect(__p.__vector(o) + j * 4), __p.bb) : null; }
  public int AssignmentsLength { get { int o = __p.__offset(6); return o != 0 ? __p.__vector_len(o) : 0; } }

  public static global::Google.FlatBuffers.Offset<CommunicationHub.MacroSetup> CreateMacroSetup(global::Google.FlatBuffers.FlatBufferBuilder builder,
      uint profile = 0,
      global::Google.FlatBuffers.VectorOffset assignmentsOffset = default(global::Google.FlatBuffers.VectorOffset)) {
    // Both fields are 4 bytes wide, so the order of the two Add calls does not change padding.
    builder.StartTable(2);
    MacroSetup.AddAssignments(builder, assignmentsOffset);
    MacroSetup.AddProfile(builder, profile);
    return MacroSetup.EndMacroSetup(builder);
  }

  public static void StartMacroSetup(global::Google.FlatBuffers.FlatBufferBuilder builder) { builder.StartTable(2); }
  /// <summary>
  /// A profile of 0 equals the default and is left out of the buffer, reading back as 0.
  /// </summary>
  public static void AddProfile(global::Google.FlatBuffers.FlatBufferBuilder builder, uint profile) { builder.AddUint(0, profile, 0); }
  public static void AddAssignments(global::Google.FlatBuffers.FlatBufferBuilder builder, global::Google.FlatBuffers.VectorOffset assignmentsOffset) { builder.AddOffset(1, assignmentsOffset.Value, 0); }
  /// <summary>
  /// Adds offsets from last to first so the stored vector keeps the array's order.
  /// </summary>
  public static global::Google.FlatBuffers.VectorOffset CreateAssignmentsVector(global::Google.FlatBuffers.FlatBufferBuilder builder, global::Google.FlatBuffers.Offset<CommunicationHub.MacroLayerAssignment>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static global::Google.FlatBuffers.VectorOffset CreateAssignmentsVectorBlock(global::Google.FlatBuffers.FlatBufferBuilder builder, global::Google.FlatBuffers.Offset<CommunicationHub.MacroLayerAssignment>[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static global::Google.FlatBuffers.VectorOffset CreateAssignmentsVectorBlock(global::Google.FlatBuffers.FlatBufferBuilder builder, System.ArraySegment<global::Google.FlatBuffers.Offset<CommunicationHub.MacroLayerAssignment>> data) { builder.StartVector(4, data.Count, 4); builder.Add(data); return builder.EndVector(); }
  public static global::Google.FlatBuffers.VectorOffset CreateAssignmentsVectorBlock(global::Google.FlatBuffers.FlatBufferBuilder builder, nint dataPtr, int sizeInBytes) { builder.StartVector(1, sizeInBytes, 1); builder.Add<global::Google.FlatBuffers.Offset<CommunicationHub.MacroLayerAssignment>>(dataPtr, sizeInBytes); return builder.EndVector(); }
  public static void StartAssignmentsVector(global::Google.FlatBuffers.FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static global::Google.FlatBuffers.Offset<CommunicationHub.MacroSetup> EndMacroSetup(global::Google.FlatBuffers.FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new global::Google.FlatBuffers.Offset<CommunicationHub.MacroSetup>(o);
  }
}
/// <summary>
/// The profile check asks for 4 bytes at 4-byte alignment. The vector check runs
/// MacroLayerAssignmentVerify on every element, which in turn verifies each nested definition, so
/// the depth of checking follows the depth of nesting.
/// </summary>
public static class MacroSetupVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Profile*/, 4 /*uint*/, 4, false)
      && verifier.VerifyVectorOfTables(tablePos, 6 /*Assignments*/, CommunicationHub.MacroLayerAssignmentVerify.Verify, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

/// <summary>
/// Read view over a three-field table: a SourceKeyCode child table plus two enum bytes for the
/// destination key and the trigger action.
/// </summary>
public struct MediaDACDefinition : global::Google.FlatBuffers.IFlatbufferObject
{
  private global::Google.FlatBuffers.Table __p;
  public global::Google.FlatBuffers.ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { global::Google.FlatBuffers.FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static MediaDACDefinition GetRootAsMediaDACDefinition(global::Google.FlatBuffers.ByteBuffer _bb) { return GetRootAsMediaDACDefinition(_bb, new MediaDACDefinition()); }
  public static MediaDACDefinition GetRootAsMediaDACDefinition(global::Google.FlatBuffers.ByteBuffer _bb, MediaDACDefinition obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, global::Google.FlatBuffers.ByteBuffer _bb) { __p = new global::Google.FlatBuffers.Table(_i, _bb); }
  public MediaDACDefinition __assign(int _i, global::Google.FlatBuffers.ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// Follows the stored offset to the child table; null when the source key was not written.
  /// </summary>
  public CommunicationHub.SourceKeyCode? SourceKey { get { int o = __p.__offset(4); return o != 0 ? (CommunicationHub.SourceKeyCode?)(new CommunicationHub.SourceKeyCode()).__assign(__p.__indirect(o + __p.bb_pos), __p.bb) : null; } }
  /// <summary>
  /// An absent field yields MediaDACDestinationKeyCode.Unknown; a present byte is cast with no
  /// range check.
  /// </summary>
  public CommunicationHub.MediaDACDestinationKeyCode DestinationActionKeyCode { get { int o = __p.__offset(6); return o != 0 ? (CommunicationHub.MediaDACDestinationKeyCode)__p.bb.Get(o + __p.bb_pos) : CommunicationHub.MediaDACDestinationKeyCode.Unknown; } }
  public CommunicationHub.MediaDACTriggerAction SourceKeyTriggerAction { get { int o = __p.__offset(8); return o != 0 ? (CommunicationHub.MediaDACTriggerAction)__p.bb.Get(o + __p.bb_pos) : CommunicationHub.MediaDACTriggerAction.SinglePress; } }

  public static global::Google.FlatBuffers.Offset<CommunicationHub.MediaDACDefinition> CreateMediaDACDefinition(global::Google.FlatBuffers.FlatBufferBuilder builder,
      global::Google.FlatBuffers.Offset<CommunicationHub.SourceKeyCode> source_keyOffset = default(global::Google.FlatBuffers.Offset<CommunicationHub.SourceKeyCode>),
      CommunicationHub.MediaDACDestinationKeyCode destination_action_key_code = CommunicationHub.MediaDACDestinationKeyCode.Unknown,
      CommunicationHub.MediaDACTriggerAction source_key_trigger_action = CommunicationHub.MediaDACTriggerAction.SinglePress) {
    // Three slots for indices 0 to 2; the source key offset must come from a table finished before
    // this call.
    builder.StartTable(3);
    // The 4-byte offset goes in before the two one-byte fields.
    MediaDACDefinition.AddSourceKey(builder, source_keyOffset);
    MediaDACDefinition.AddSourceKeyTriggerAction(builder, source_key_trigger_action);
    MediaDACDefinition.AddDestinationActionKeyCode(builder, destination_action_key_code);
    return MediaDACDefinition.EndMediaDACDefinition(builder);
  }

  public static void StartMediaDACDefinition(global::Google.FlatBuffers.FlatBufferBuilder builder) { builder.StartTable(3); }
  public static void AddSourceKey(global::Google.FlatBuffers.FlatBufferBuilder builder, global::Google.FlatBuffers.Offset<CommunicationHub.SourceKeyCode> sourceKeyOffset) { builder.AddOffset(0, sourceKeyOffset.Value, 0); }
  public static void AddDestinationActionKeyCode(global::Google.FlatBuffers.FlatBufferBuilder builder, CommunicationHub.MediaDACDestinationKeyCode destinationActionKeyCode) { builder.AddByte(1, (byte)destinationActionKeyCode, 0); }
  /// <summary>
  /// Index 2 maps to vtable slot 8, which SourceKeyTriggerAction reads and the verifier checks.
  /// </summary>
  public static void AddSourceKeyTriggerAction(global::Google.FlatBuffers.FlatBufferBuilder builder, CommunicationHub.MediaDACTriggerAction sourceKeyTriggerAction) { builder.AddByte(2, (byte)sourceKeyTriggerAction, 0); }
  public static global::Google.FlatBuffers.Offset<CommunicationHub.MediaDACDefinition> EndMediaDACDefinition(global::Google.FlatBuffers.FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new global::Google.FlatBuffers.Offset<CommunicationHub.MediaDACDefinition>(o);
  }
}
/// <summary>
/// All three fields are optional; the source key is checked by recursing into SourceKeyCodeVerify.
/// </summary>
public static class MediaDACDefinitionVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyTable(tablePos, 4 /*SourceKey*/, CommunicationHub.SourceKeyCodeVerify.Verify, false)
      && verifier.VerifyField(tablePos, 6 /*DestinationActionKeyCode*/, 1 /*CommunicationHub.MediaDACDestinationKeyCode*/, 1, false)
      && verifier.VerifyField(tablePos, 8 /*SourceKeyTriggerAction*/, 1 /*CommunicationHub.MediaDACTriggerAction*/, 1, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

/// <summary>
/// Read view over a one-field table that carries a single MediaDACSourceKeyCode byte, giving that
/// value a table of its own that other tables can reference by offset.
/// </summary>
public struct MediaDACKeyCodeWrapper : global::Google.FlatBuffers.IFlatbufferObject
{
  private global::Google.FlatBuffers.Table __p;
  public global::Google.FlatBuffers.ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static void ValidateVersion() { global::Google.FlatBuffers.FlatBufferConstants.FLATBUFFERS_25_2_10(); }
  public static MediaDACKeyCodeWrapper GetRootAsMediaDACKeyCodeWrapper(global::Google.FlatBuffers.ByteBuffer _bb) { return GetRootAsMediaDACKeyCodeWrapper(_bb, new MediaDACKeyCodeWrapper()); }
  public static MediaDACKeyCodeWrapper GetRootAsMediaDACKeyCodeWrapper(global::Google.FlatBuffers.ByteBuffer _bb, MediaDACKeyCodeWrapper obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, global::Google.FlatBuffers.ByteBuffer _bb) { __p = new global::Google.FlatBuffers.Table(_i, _bb); }
  public MediaDACKeyCodeWrapper __assign(int _i, global::Google.FlatBuffers.ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// An absent field yields MediaDACSourceKeyCode.Unknown; a present byte is cast to the enum as
  /// stored.
  /// </summary>
  public CommunicationHub.MediaDACSourceKeyCode KeyCode { get { int o = __p.__offset(4); return o != 0 ? (CommunicationHub.MediaDACSourceKeyCode)__p.bb.Get(o + __p.bb_pos) : CommunicationHub.MediaDACSourceKeyCode.Unknown; } }

  public static global::Google.FlatBuffers.Offset<CommunicationHub.MediaDACKeyCodeWrapper> CreateMediaDACKeyCodeWrapper(global::Google.FlatBuffers.FlatBufferBuilder builder,
      CommunicationHub.MediaDACSourceKeyCode key_code = CommunicationHub.MediaDACSourceKeyCode.Unknown) {
    // One slot for index 0; a key code equal to the builder default of 0 is left out and reads
    // back as the reader's default.
    builder.StartTable(1);
    MediaDACKeyCodeWrapper.AddKeyCode(builder, key_code);
    return MediaDACKeyCodeWrapper.EndMediaDACKeyCodeWrapper(builder);
  }

  public static void StartMediaDACKeyCodeWrapper(global::Google.FlatBuffers.FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddKeyCode(global::Google.FlatBuffers.FlatBufferBuilder builder, CommunicationHub.MediaDACSourceKeyCode keyCode) { builder.AddByte(0, (byte)keyCode, 0); }
  public static global::Google.FlatBuffers.Offset<CommunicationHub.MediaDACKeyCodeWrapper> EndMediaDACKeyCodeWrapper(global::Google.FlatBuffers.FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new global::Google.FlatBuffers.Offset<CommunicationHub.MediaDACKeyCodeWrapper>(o);
  }
}
public static class MediaDACKeyCodeWrapperVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    // Checks only that the one byte field, if present, fits inside the buffer.
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*KeyCode*/, 1 /*CommunicationHub.MediaDACSourceKeyCode*/, 1, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}

/// <summary>
/// Checks a table whose reader is not in this file: an 8-byte Sender at slot 4, a one-byte action
/// type at slot 6, a union payload at slot 8, and an optional ExtraTag string at slot 10.
/// </summary>
public static class MessageVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
  {
    // The type byte at slot 6 is checked before VerifyUnion reads it; VerifyUnion takes that byte
    // and passes it with the payload at slot 8 to ActionVerify.Verify, which picks the check for
    // that union member.
    return verifier.VerifyTableStart(tablePos)
      && verifier.VerifyField(tablePos, 4 /*Sender*/, 8 /*long*/, 8, false)
      && verifier.VerifyField(tablePos, 6 /*ActionType*/, 1 /*CommunicationHub.Action*/, 1, false)
      && verifier.VerifyUnion(tablePos, 6, 8 /*Action*/, CommunicationHub.ActionVerify.Verify, false)
      && verifier.VerifyString(tablePos, 10 /*ExtraTag*/, false)
      && verifier.VerifyTableEnd(tablePos);
  }
}
