using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Models.General;

/// <summary>
/// The preview and control view models that a device configuration builds for one settings area.
/// </summary>
public record DeviceOverviewChilds(ObservableObject PreviewViewModel, ObservableObject ControlViewModel);
