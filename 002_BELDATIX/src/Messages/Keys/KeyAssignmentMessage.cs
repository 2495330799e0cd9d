using BELDATIX.Models.Keys;

namespace BELDATIX.Messages.Keys;

/// <summary>
/// Message for assignment of specific keyboard key to destination key.
/// </summary>
/// <param name="dsestinationKey">Destination key to which key is assigned.</param>
internal class KeyAssignmentMessage(UnifiedKey dsestinationKey)
{
    /// <summary>
    /// Assigned key by user.
    /// </summary>
    internal UnifiedKey Assigned { get; set; } = dsestinationKey;
}
