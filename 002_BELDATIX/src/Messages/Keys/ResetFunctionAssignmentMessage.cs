namespace BELDATIX.Messages.Keys;

/// <summary>
/// Message for resetting Function Key assignment.
/// </summary>
internal class ResetFunctionAssignmentMessage
{
}
