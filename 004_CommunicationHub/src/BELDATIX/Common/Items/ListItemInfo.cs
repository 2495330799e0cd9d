/*
 * Bindable list entry with a name, icon path, attention flag and arbitrary content, each exposed
 * through a generated notifying property.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Common.Items;

public partial class ListItemInfo : ObservableObject
{
    [ObservableProperty] private string _name;
    [ObservableProperty] private string _iconPath;
    [ObservableProperty] private bool _isAttentionNeeded;
    [ObservableProperty] private object _content;
}
