using Avalonia.Layout;

namespace BELDATIX.Messages;

/// <summary>
/// Message for navigating the shell header to the specified view model.
/// </summary>
internal class NavigateShellHeaderMessage
{
    public object ViewModel { get; set; }
    /// <summary>
    /// Header content is centred unless the sender asks for another alignment.
    /// </summary>
    public HorizontalAlignment Alignment { get; set; } = HorizontalAlignment.Center;
}
