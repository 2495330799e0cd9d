/*
 * Names the overlay view model for device content. It also sets whether the preview and the tabs
 * show, and both default to shown.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Messages;

/// <summary>
/// Message for changing DeviceContent.
/// </summary>
public class NavigateDeviceContentOverlayMessage
{
    public ObservableObject OverlayViewModel { get; set; }
    public bool IsShowPreview { get; set; } = true;
    public bool IsShowTab { get; set; } = true;
}
