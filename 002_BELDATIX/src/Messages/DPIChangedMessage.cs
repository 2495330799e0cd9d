using Avalonia.Media;

namespace BELDATIX.Messages;

/// <summary>
/// Message for updating device DPI levels globally.
/// </summary>
public class DPIChangedMessage
{
    /// <summary>
    /// Each field is nullable so a sender can leave out what did not change.
    /// </summary>
    public int? DpiLevel { get; set; }
    public Color? DpiColor { get; set; }
    public ulong? BaseId { get; set; }
}
