namespace BELDATIX.Common;

/// <summary>
/// One notice shown on a device page: its text, its priority in the queue, and an optional
/// call-to-action button with the action it runs.
/// </summary>
public class ToastMessage
{
    public ToastPriority Priority { get; }

    public string Message { get; }

    public bool HasCTAButton { get; }

    public string? CTAButtonText { get; }

    public System.Action? CTAButtonAction { get; }

    public ToastMessage(string message) : this(ToastPriority.High, message)
    {
    }

    public ToastMessage(ToastPriority priority, string message, bool hasCTAButton = false, string? ctaButtonText = null, System.Action? ctaButtonAction = null)
    {
        Priority = priority;
        Message = message;
        HasCTAButton = hasCTAButton;
        CTAButtonText = ctaButtonText;
        CTAButtonAction = ctaButtonAction;
    }
}
