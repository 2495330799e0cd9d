namespace BELDATIX.Messages.Keys;

/// <summary>
/// Message for resetting macro assignment.
/// </summary>
internal class ResetMacroAssignmentMessage
{
}
