/*
 * Keeps one selection across the profile, device, app, general and paired-device lists and trees,
 * and copies the chosen item into SelectedItem. It also attaches and detaches
 * OnNavigationItemPropertyChanged on navigation items and their collections.
 * CompareAndUpdateVisibleItems reconciles a displayed collection in place against the visible
 * items of a source.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using BELDATIX.Controls.Collection;
using BELDATIX.Controls.Composed.Models;
using BELDATIX.Controls.Dialogs;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace BELDATIX.Controls.Composed;

public partial class Navigation : UserControl
{
    private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Clearing the other controls below raises this handler again; the flag makes those nested
        // calls return at once.
        if (_ignoreSelectionChangeEvent) { return; }

        // A null selection comes from a control being cleared, so it must not reset SelectedItem.
        if (sender is ListView senderListView && senderListView.SelectedItem == null)
        {
            return;
        }

        if (sender is ModalList lm && lm.SelectedItem == null)
        {
            return;
        }

        var specSelectionControls = new Control[] { lvProfile, tvDevices, lvDevices, lvApps, lvGeneral, lvPairedDevices, tvPairedDevices};

        // The ModalList mirroring below is also done with the flag set, so the tree view's own
        // SelectionChanged is swallowed.
        _ignoreSelectionChangeEvent = true;
        foreach (var control in specSelectionControls)
        {
            if (control == sender)
            {
                continue;
            }

            if (control is TreeView treeView)
            {
                treeView.SelectedItem = null;
            }
            else if (control is ListView listView)
            {
                listView.SelectedItem = null;
            }
        }

        if (sender is ModalList list)
        {
            if (list.Name == "mlDevices")
            {
                tvDevices.SelectedItem = list.SelectedItem;
            }
            if (list.Name == "mlPairedDevices")
            {
                tvPairedDevices.SelectedItem = list.SelectedItem;
            }
        }
        _ignoreSelectionChangeEvent = false;

        // Cleared here so that later user selections are handled again.
        if (sender is TreeView tv)
        {
            SelectedItem = tv.SelectedItem as INavigationItem;

            if (tv.ContainerFromItem(tv.SelectedItem) is TreeViewItem tvi)
            {
                // Each selection of a tree node toggles its expansion, so choosing an expanded
                // node collapses it.
                tvi.IsExpanded = !tvi.IsExpanded;
            }
        }
        else if (sender is ListView lv)
        {
            // If the current SelectedItem is one of this item's SubItems, the deeper selection is
            // kept and not replaced by its parent.
            if (lv.SelectedItem != null && !((lv.SelectedItem as INavigationItem)?.SubItems?.Contains(SelectedItem) ?? false))
            {
                SelectedItem = lv.SelectedItem as INavigationItem;
            }
        }
        else if(sender is ModalList mdList)
        {
            SelectedItem = mdList.SelectedItem as INavigationItem;
        }
    }

    private void SubItemListLoaded(object sender, RoutedEventArgs e)
    {
        // When the list loads, it shows whatever is already selected.
        if (sender is ModalList lv)
        {
            lv.SelectedItem = SelectedItem;
        }
    }

    private void TrySubscribeNavItemChanged(INavigationItem item)
    {
        if (item is INotifyPropertyChanged notifyPropertyChanged)
        {
            notifyPropertyChanged.PropertyChanged += OnNavigationItemPropertyChanged;
        }
    }

    /// <summary>
    /// Items already in the collection get the property handler now; items added later are not
    /// covered by this method.
    /// </summary>
    private void TrySubscribeNavItemsChanged(
        ObservableCollection<INavigationItem> items,
        NotifyCollectionChangedEventHandler handler)
    {
        if (items is null) { return; }

        items.CollectionChanged += handler;

        foreach (var item in items)
        {
            if (item is INotifyPropertyChanged npc)
            {
                npc.PropertyChanged += OnNavigationItemPropertyChanged;
            }
        }
    }

    private void TryUnsubscribeNavItemChanged(INavigationItem item)
    {
        if (item is INotifyPropertyChanged notifyPropertyChanged)
        {
            notifyPropertyChanged.PropertyChanged -= OnNavigationItemPropertyChanged;
        }
    }

    /// <summary>
    /// The same handler passed to TrySubscribeNavItemsChanged must be passed here for the removal
    /// to take effect.
    /// </summary>
    private void TryUnsubscribeNavItemsChanged(
        ObservableCollection<INavigationItem> items,
        NotifyCollectionChangedEventHandler handler)
    {
        if (items is null) { return; }

        items.CollectionChanged -= handler;

        foreach (var item in items)
        {
            if (item is INotifyPropertyChanged npc)
            {
                npc.PropertyChanged -= OnNavigationItemPropertyChanged;
            }
        }
    }

    private ObservableCollection<INavigationItem> CompareAndUpdateVisibleItems
        (ObservableCollection<INavigationItem> source, ObservableCollection<INavigationItem> target)
    {

        // Only items with IsVisible set are kept, in source order; a null source gives an empty
        // list, so every item is removed from dest.
        var visibleSource = source?.Where(x => x.IsVisible).ToList() ?? [];
        // With a null target a new collection is built, so callers must use the return value.
        var dest = target ?? [];

        var visibleSet = new HashSet<INavigationItem>(visibleSource);

        // Walks backwards so that RemoveAt does not shift indices still to be checked.
        for (var i = dest.Count - 1; i >= 0; i--)
        {
            if (!visibleSet.Contains(dest[i]))
            {
                dest.RemoveAt(i);
            }
        }

        // Example: dest [A,C], visible [A,B,C]. At i=0 A matches; at i=1 C is not B and B is not
        // in dest, so B is inserted, giving [A,B,C]; at i=2 C matches.
        for (var i = 0; i < visibleSource.Count; i++)
        {
            if (i < dest.Count)
            {
                if (!ReferenceEquals(dest[i], visibleSource[i]))
                {
                    var currentIndex = dest.IndexOf(visibleSource[i]);
                    if (currentIndex >= 0)
                    {
                        // Moving an item already in dest keeps that same instance in the
                        // collection instead of inserting a second copy.
                        dest.Move(currentIndex, i);
                    }
                    else
                    {
                        dest.Insert(i, visibleSource[i]);
                    }
                }
            }
            else
            {
                dest.Add(visibleSource[i]);
            }
        }

        return dest;
    }
}
