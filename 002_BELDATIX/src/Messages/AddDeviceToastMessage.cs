using BELDATIX.Common;

namespace BELDATIX.Messages;

/// <summary>
/// Message to add toast information for display purposes
/// </summary>
public class AddDeviceToastMessage
{
    /// <summary>
    /// Toast
    /// </summary>
    public ToastMessage Toast { get; set; }

    /// <summary>
    /// The device the toast is about
    /// </summary>
    public ulong BaseId { get; set; }
}
