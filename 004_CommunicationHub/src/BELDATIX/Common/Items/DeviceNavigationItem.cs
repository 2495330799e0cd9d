/*
 * Describes a navigation entry for a device feature, keyed by a numeric base id and a
 * ConfigFeature value, with the same observable display state as other navigation items. The
 * longer constructors first chain to the four-argument one, which sets the shared fields and makes
 * the item visible, then add children and a right-hand icon.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Common.Device.Enums;
using BELDATIX.Controls.Composed.Models;

namespace BELDATIX.Common.Items;

public partial class DeviceNavigationItem : ObservableObject, INavigationItem
{
    [ObservableProperty]
    private string _title;

    [ObservableProperty]
    private string _iconPath;

    [ObservableProperty]
    private INavigationItem _parentItem;

    [ObservableProperty]
    private bool _isAttentionNeeded;

    [ObservableProperty]
    private ObservableCollection<INavigationItem> _subItems;

    [ObservableProperty]
    private bool _isVisible;

    [ObservableProperty]
    public string _rightIconPath;

    [ObservableProperty]
    public ulong _baseId;

    [ObservableProperty]
    public ConfigFeature _featureType;

    public DeviceNavigationItem(ulong baseId, ConfigFeature featureType, string title, string iconPath)
    {
        BaseId = baseId;
        FeatureType = featureType;
        Title = title;
        IconPath = iconPath;

        IsVisible = true;
    }

    /// <summary>
    /// With only the four-argument constructor, SubItems stays null. The collection given here is
    /// stored by reference, so later changes to it show in the item's children.
    /// </summary>
    public DeviceNavigationItem(ulong baseId, ConfigFeature navigationType, string title, string iconPath, ObservableCollection<INavigationItem> subItems) : this(baseId,
        navigationType, title, iconPath)
    {
        SubItems = subItems;
    }

    public DeviceNavigationItem(ulong baseId, ConfigFeature navigationType, string title, string iconPath, ObservableCollection<INavigationItem> subItems, string rightIconPath) : this(
        baseId, navigationType, title, iconPath)
    {
        SubItems = subItems;
        RightIconPath = rightIconPath;
    }
}
