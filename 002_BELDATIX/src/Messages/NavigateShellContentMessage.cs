using BELDATIX.Common.Items;

namespace BELDATIX.Messages;

/// <summary>
/// Message for navigating the shell content based on the specified <see cref="DeviceTabItem"/>.
/// </summary>
internal class NavigateShellContentMessage
{
    /// <summary>
    /// Tab item the shell content should switch to.
    /// </summary>
    public DeviceTabItem Item { get; set; }
}
