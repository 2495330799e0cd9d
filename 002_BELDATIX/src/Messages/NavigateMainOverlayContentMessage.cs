namespace BELDATIX.Messages;

/// <summary>
/// Message for navigating overlay page in main content.
/// </summary>
public class NavigateMainOverlayContentMessage
{
    /// <summary>
    /// ViewModel which is changed on MainOverlayContent.
    /// </summary>
    public object NewOverlayViewModel { get; set; }
}
