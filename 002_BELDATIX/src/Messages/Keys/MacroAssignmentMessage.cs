using BELDATIX.Models.Keys;

namespace BELDATIX.Messages.Keys;

/// <summary>
/// Message for assignment of specific macro to destination key.
/// </summary>
/// <param name="assignedMacro">Destination macro to which macro is assigned.</param>
/// <param name="isMacroConfigChanged">Trigger to determine if macro order, loop is modified.</param>
internal class MacroAssignmentMessage(MacroConfig assignedMacro, bool isMacroConfigChanged = false)
{
    /// <summary>
    /// Triggers to determine if macro order, loop is modified.
    /// </summary>
    internal bool IsMacroConfigChanged { get; set; } = isMacroConfigChanged;

    /// <summary>
    /// Selected macro which will be assigned to macro repeater.
    /// </summary>
    internal MacroConfig AssignedMacro { get; set; } = assignedMacro;
}
