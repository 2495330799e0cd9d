/*
 * Bindable state for one key category: toolkit-generated properties raise change notifications for
 * its name, icon, shown key codes, current selection and expanded flag.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Common.Items;

public partial class KeysCategoryItem : ObservableObject
{
    [ObservableProperty] private string _name;

    [ObservableProperty] private string _iconPath;

    /// <summary>
    /// Each instance starts with its own empty collection, so keys can be added without a null
    /// check.
    /// </summary>
    [ObservableProperty] public ObservableCollection<object> _displayKeyCodes = new ObservableCollection<object>();

    [ObservableProperty] public object _currentSelected;
    
    [ObservableProperty] public bool _isExpand;
}
