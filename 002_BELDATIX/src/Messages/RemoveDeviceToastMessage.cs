using BELDATIX.Common;

namespace BELDATIX.Messages;

/// <summary>
/// Message to remove toast information from display
/// </summary>
public class RemoveDeviceToastMessage
{
    /// <summary>
    /// Toast
    /// </summary>
    public ToastMessage Toast { get; set; }
}
