/*
 * Holds the observable state of one device tab: base id, icon, optional feature type, untyped
 * content and an optional preview view model.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Common.Device.Enums;

namespace BELDATIX.Common.Items;

public partial class DeviceTabItem : ObservableObject
{
    [ObservableProperty] private ulong _baseId;
    [ObservableProperty] private string _iconPath;
    [ObservableProperty] private ConfigFeature? _featureType;
    [ObservableProperty] private object? _content;
    [ObservableProperty] private ObservableObject? _previewContentViewModel;
}
