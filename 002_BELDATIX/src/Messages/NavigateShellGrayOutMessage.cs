namespace BELDATIX.Messages;

/// <summary>
/// Message for controlling color of whole NavigationShell.
/// </summary>
internal class NavigateShellGrayOutMessage
{
    /// <summary>
    /// True greys out the whole navigation shell.
    /// </summary>
    internal bool IsGrayOut { get; set; }
}
