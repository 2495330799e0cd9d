/*
 * Wraps the lbMenu list box in a collapsible navigation menu that exposes its items and its
 * selected ListItem, and keeps each item's IsItemExpanded flag in step with the selection. A
 * pointer release selects an item and toggles it. A double tap flips both selection and expansion.
 * A selection change expands added items and collapses removed ones. Outside mobile mode, toggling
 * IsCollapsed switches the :collapsed pseudo-class and clears the selection. One shared flyout is
 * shown at the selected item or at a device button.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Controls.Collection;

namespace BELDATIX.Controls.Composed;

[global::Avalonia.Controls.Metadata.PseudoClasses(":collapsed")]
public partial class Navigation : UserControl
{
    #region Declares

    /// <summary>
    /// When true, the next IsCollapsed change is skipped once in OnPropertyChanged and the flag is
    /// reset to false.
    /// </summary>
    private bool _internalChanged = false;
    private bool _isCollapsed = true;
    private bool _isCollapsedChanged = false;
    private bool _isMobileMode = false;
    /// <summary>
    /// Found by name right after InitializeComponent, so it depends on the markup defining a Flyout
    /// called _icFlyout.
    /// </summary>
    private Flyout _icFlyout;

    #endregion


    public ListBox ListBox => lbMenu;

    public ListItem SelectedItem
    {
        // Throws if lbMenu holds a selected item that is not a ListItem.
        get { return (ListItem)lbMenu.SelectedItem; }
        set { lbMenu.SelectedItem = value; }
    }

    public ItemCollection Items { get { return lbMenu.Items; } }

    public bool IsMobileMode
    {
        get { return _isMobileMode; }
        set { _isMobileMode = value; }
    }


    public Navigation()
    {
        InitializeComponent();
        _icFlyout = this.Find<Flyout>("_icFlyout")!;
    }

    #region Control Events

    protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
    {
        base.OnApplyTemplate(e);
    }

    private void OnBtnCollapsePointerReleased(object? sender, RoutedEventArgs e)
    {
        // Only flips the value; the pseudo-class and selection changes happen in
        // OnPropertyChanged.
        IsCollapsed = !IsCollapsed;
        e.Handled = true;
    }

    private void OnItemLoaded(object? sender, RoutedEventArgs e)
    {
        // Right-button presses return early; any other event type, or a press with another button,
        // falls through.
        var pArg = e as PointerPressedEventArgs;
        if (pArg != null)
        {
            if (pArg.Properties.IsRightButtonPressed)
                return;
        }
        ListItem opt = (ListItem)sender!;
        // The flyout opens only for the item that lbMenu currently has selected.
        if(ReferenceEquals(opt, lbMenu.SelectedItem))
        {
            _icFlyout.ShowAt(opt);
            if (_isMobileMode) _icFlyout.FlyoutPresenterClasses.Add("TransparentFlyout");
        }
    }

    private void OnItemPointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        var point = e.GetCurrentPoint(null);
        // A right-button release leaves selection and expansion unchanged.
        if (point.Properties.IsRightButtonPressed)
        {
            return;
        }

        ListItem opt = (ListItem)sender!;
        if (lbMenu.SelectedItem != opt)
        {
            lbMenu.SelectedItem = opt;
        }
        // Runs on every release that is not a right-button release, so a second release on the
        // same item flips the flag back.
        opt.IsItemExpanded = !opt.IsItemExpanded;
    }

    private void OnItemDoubleTapped(object? sender, TappedEventArgs e)
    {
        if (sender is ListItem item)
        {
            item.IsSelected = !item.IsSelected;
            item.IsItemExpanded = !item.IsItemExpanded;
        }
    }

    private void OnSelectionChanged(object? sender, Avalonia.Controls.SelectionChangedEventArgs e)
    {
        // Example: selecting B while A is selected gives AddedItems [B] and RemovedItems [A], so B
        // expands and A collapses.
        if (e.AddedItems.Count > 0)
        {
            foreach (ListItem li in e.AddedItems)
            {
                li.IsItemExpanded = true;
            }
        }
        if (e.RemovedItems.Count > 0)
        {
            foreach (ListItem li in e.RemovedItems)
            {
                li.IsItemExpanded = false;
            }
        }
    }

    private void SubItemListLoaded(object? sender, RoutedEventArgs e)
    {
        if (sender is not Avalonia.Controls.ListBox lb)
            return;

        // ScrollIntoView runs only when the sub-list is effectively visible and has a selected
        // item.
        if (!lb.IsEffectivelyVisible)
            return;

        var item = lb.SelectedItem;
        if (item != null)
        {
            lb.ScrollIntoView(item);
        }
    }

    private void OnDeviceClicked(object? sender, RoutedEventArgs e)
    {
        Button? btn = sender as Button;
        if (btn == null)
            return;
        // The attached flyout only decides whether to go on; the flyout actually shown is always
        // the shared _icFlyout.
        Flyout? fl = FlyoutBase.GetAttachedFlyout(btn) as Flyout;
        if (fl == null)
            return;

        _icFlyout.ShowAt(btn!);
        _icFlyout.FlyoutPresenterClasses.Add("TransparentFlyout");
        e.Handled = true;
    }

    #endregion

    #region AvaloniaPropertyChangedHandlers

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        switch (change.Property.Name)
        {
            // In mobile mode this case does not match, so IsCollapsed changes leave the
            // pseudo-class and the selection untouched.
            case nameof(IsCollapsed) when !_isMobileMode:
                if (_internalChanged)
                {
                    _internalChanged = false;
                    return;
                }

                _isCollapsedChanged = true;
                if ((bool)change.NewValue!)
                {
                    PseudoClasses.Add(":collapsed");
                    // Collapsing clears the whole selection, so no item stays selected while the
                    // menu is collapsed.
                    lbMenu.UnselectAll();
                }
                else
                {
                    PseudoClasses.Remove(":collapsed");
                }
                break;
        }
    }

    #endregion
}
