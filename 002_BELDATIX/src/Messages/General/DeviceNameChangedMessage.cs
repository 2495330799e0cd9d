namespace BELDATIX.Messages.General;

/// <summary>
/// Message containing information indicating device name has changed.
/// </summary>
internal class DeviceNameChangedMessage
{
    internal string Name { get; set; } = string.Empty;
    /// <summary>
    /// Identifies which device the new name belongs to.
    /// </summary>
    internal ulong BaseId { get; set; }
}
