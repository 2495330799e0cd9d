/*
 * Navigation entry for the INavigationItem tree that carries a profiles view model alongside its
 * title, icons, parent and sub-items. The constructor and UpdateIcon write through the generated
 * properties, so bound views are notified of each change.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Controls.Composed.Models;

namespace BELDATIX.Common.Items;

public partial class ProfileNavigationItem : ObservableObject, INavigationItem
{
    [ObservableProperty] private string _title;
    [ObservableProperty] private string _iconPath;
    [ObservableProperty] private INavigationItem _parentItem;
    [ObservableProperty] private ObservableCollection<INavigationItem> _subItems;
    /// <summary>
    /// Entries start visible until IsVisible is set to false.
    /// </summary>
    [ObservableProperty] private bool _isVisible = true;
    [ObservableProperty] private bool _isAttentionNeeded;
    [ObservableProperty] public string _rightIconPath;
    [ObservableProperty] private ObservableObject _profilesViewModel;
    
    public ProfileNavigationItem(string appTitle, string iconPath, ObservableObject profilesViewModel)
    {
        Title = appTitle;
        IconPath = iconPath;
        ProfilesViewModel = profilesViewModel;
    }

    /// <summary>
    /// Only the icon changes; the assignment goes through IconPath so PropertyChanged fires.
    /// </summary>
    public void UpdateIcon(string iconPath)
    {
        IconPath = iconPath;
    }
}
