namespace BELDATIX.Messages;

/// <summary>
/// Message for navigating page in main content.
/// </summary>
public class NavigateMainContentMessage
{
    /// <summary>
    /// ViewModel which is changed on MainContent.
    /// </summary>
    public object NewContentViewModel { get; set; }
}
