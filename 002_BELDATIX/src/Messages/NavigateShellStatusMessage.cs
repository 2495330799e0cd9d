/*
 * Carries the view model that the shell status area should display.
 */
namespace BELDATIX.Messages;

public class NavigateShellStatusMessage
{
    public object ViewModel { get; set; }
}
