/*
 * Describes one entry of the app navigation tree: observable title, icons, visibility, attention
 * flag, parent and children, plus the view-model type the entry opens.
 */
using System;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Controls.Composed.Models;

namespace BELDATIX.Common.Items;

public partial class AppNavigationItem : ObservableObject, INavigationItem
{
    /// <summary>
    /// Only the constructor sets this, so it stays fixed for the item's lifetime.
    /// </summary>
    public Type ViewModelType { get; private set; }

    [ObservableProperty]
    private string _title;

    [ObservableProperty]
    private string _iconPath;

    [ObservableProperty]
    private INavigationItem _parentItem;

    [ObservableProperty]
    private ObservableCollection<INavigationItem> _subItems;

    [ObservableProperty]
    private bool _isVisible;

    [ObservableProperty]
    private bool _isAttentionNeeded;

    [ObservableProperty]
    public string _rightIconPath;

    public AppNavigationItem(string appTitle, string iconPath, Type viewModelType)
    {
        // SubItems and ParentItem are left null here, and IsVisible starts true.
        Title = appTitle;
        IconPath = iconPath;
        ViewModelType = viewModelType;
        IsVisible = true;
    }
}
