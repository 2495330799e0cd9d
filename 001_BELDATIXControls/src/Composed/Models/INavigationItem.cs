/*
 * Describes a navigation node that holds its parent and an observable list of sub-items, so items
 * form a tree whose child changes raise collection notifications.
 */
using System.Collections.ObjectModel;

namespace BELDATIX.Controls.Composed.Models;

public interface INavigationItem
{
    string Title { get; set; }
    string IconPath { get; set; }
    INavigationItem? ParentItem { get; set; }
    ObservableCollection<INavigationItem> SubItems { get; set; }
    string RightIconPath { get; set; }
    bool IsAttentionNeeded { get; set; }
    bool IsVisible { get; set; }
}
