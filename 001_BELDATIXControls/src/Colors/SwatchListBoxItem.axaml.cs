/*
 * List item that hosts a swatch and fits its size, alignment and pseudo-classes to the list mode
 * and the bound ColorItem. Setting ListMode or ShowSelectionBackground, or a DataContext change,
 * refreshes the :circle and :showselectionbg pseudo-classes. When a child control is added, it is
 * sized for the current mode. In Bar mode, selection is copied onto the first logical child if
 * that child is a Swatch. Left-button presses are passed to the parent SwatchList.
 */
using System.Collections.Specialized;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.LogicalTree;

namespace BELDATIX.Controls.Colors;

[PseudoClasses(":circle", ":showselectionbg")]
public partial class SwatchListBoxItem : ListBoxItem
{
    public SwatchListBoxItem()
    {
        InitializeComponent();
    }

    private SwatchListMode _listMode;

    public SwatchListMode ListMode
    {
        get => _listMode;
        set
        {
            _listMode = value;
            // Circle rows are 32 high and every other mode 26. A child that was already added is
            // not resized here.
            Height = value == SwatchListMode.Circle ? 32 : 26;
            UpdatePseudoClasses();
        }
    }

    private bool _showSelectionBackground;

    public bool ShowSelectionBackground
    {
        get => _showSelectionBackground;
        set
        {
            _showSelectionBackground = value;
            UpdatePseudoClasses();
        }
    }

    private void UpdatePseudoClasses()
    {
        var data = DataContext as ColorItem;

        // Insert items show as circles in any mode. When DataContext is null or not a ColorItem,
        // only the mode decides.
        PseudoClasses.Set(":circle", _listMode == SwatchListMode.Circle || (data?.ColorType == ColorType.Insert));
        PseudoClasses.Set(":showselectionbg", _showSelectionBackground);
    }

    private Swatch? FindSwatch()
    {
        if (LogicalChildren?.Count > 0)
        {
            return LogicalChildren[0] as Swatch;
        }
        return null;
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        if (change.Property == DataContextProperty)
        {
            UpdatePseudoClasses();
        }
        if (change.Property == IsSelectedProperty && ListMode == SwatchListMode.Bar)
        {
            var sw = FindSwatch();
            if (sw is not null)
                sw.IsSelected = IsSelected;
        }
    }

    protected override void LogicalChildrenCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        base.LogicalChildrenCollectionChanged(sender, e);

        var data = DataContext as ColorItem;
        if (data is null)
            return;

        if (e.NewItems?.Count > 0)
        {
            var ctrl = e.NewItems[0] as Control;
            if (ctrl is null)
                return;

            HorizontalAlignment = HorizontalAlignment.Left;
            // NaN means automatic size, so no earlier fixed size is carried over before the mode's
            // own size is applied.
            ctrl.Width = double.NaN;
            ctrl.Height = double.NaN;
            if (ListMode == SwatchListMode.Circle)
            {
                ctrl.Width = 20;
                ctrl.Height = 20;
            }
            else
            {
                if (data.ColorType == BELDATIX.Controls.Colors.ColorType.Insert)
                {
                    HorizontalAlignment = HorizontalAlignment.Center;
                    // Makes the Insert item square: after a non-Circle ListMode has set Height to
                    // 26, the item becomes 26 by 26.
                    Width = Height;
                }
            }
        }
    }
    protected override void OnPointerPressed(PointerPressedEventArgs e)
    {
        var data = DataContext as ColorItem;
        // Without a ColorItem, the press stops here and the base handler never runs.
        if (data is null)
            return;

        base.OnPointerPressed(e);

        var cp = e.GetCurrentPoint(this);
        if (cp.Properties.IsLeftButtonPressed)
        {
            var lb = this.GetLogicalParent<SwatchList>();
            lb?.OnItemClicked(this);
        }
    }
}
