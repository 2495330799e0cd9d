/*
 * Shows a set of sensor items as radio buttons in a list box and keeps three pieces of state in
 * step: the items, the list selection (SelectedItem) and the checked item (ActiveItem). Changing
 * ActiveItem sets IsChecked on every item in OnPropertyChanged. The command methods toggle an
 * item's split flag, reset its coordinates, or enable and disable it while keeping at least one
 * item enabled. The SelectionChanged handler moves the list selection back to the previous item
 * when a disabled item is picked.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using BELDATIX.Common.Items;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace BELDATIX.Controls;

public partial class SensorRadioButtons : UserControl
{
    private ObservableCollection<ISensorRadioButtonsItem> _itemsSource;
    private ISensorRadioButtonsItem _selectedItem;
    private ISensorRadioButtonsItem _activeItem;
    private string _groupName;
    private readonly ListBox _radioButtonListBox;

    /// <summary>
    /// Only acts when the new list selection is a disabled item and there was a previous item to
    /// return to.
    /// </summary>
    private void RadioButtonListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (_radioButtonListBox.SelectedItem is ISensorRadioButtonsItem selectedItem && !selectedItem.IsEnabled)
        {
            var previousItem = e.RemovedItems.Count > 0 ? e.RemovedItems[0] as ISensorRadioButtonsItem : null;
            var newItem = e.AddedItems.Count > 0 ? e.AddedItems[0] as ISensorRadioButtonsItem : null;

            if (previousItem is not null && !ReferenceEquals(newItem, previousItem))
            {
                var fallback = previousItem;
                // Posted to the UI thread, so the selection is restored after the current
                // selection change has finished.
                Avalonia.Threading.Dispatcher.UIThread.Post(() =>
                {
                    _radioButtonListBox.SelectedItem = fallback;
                });
            }
        }
    }

    public static readonly DirectProperty<SensorRadioButtons, ObservableCollection<ISensorRadioButtonsItem>> ItemsSourceProperty =
        AvaloniaProperty.RegisterDirect<SensorRadioButtons, ObservableCollection<ISensorRadioButtonsItem>>(
            nameof(ItemsSource), o => o.ItemsSource, (o, v) => o.ItemsSource = v);

    public ObservableCollection<ISensorRadioButtonsItem> ItemsSource
    {
        get => _itemsSource;
        set => SetAndRaise(ItemsSourceProperty, ref _itemsSource, value);
    }

    public static readonly DirectProperty<SensorRadioButtons, ISensorRadioButtonsItem> SelectedItemProperty =
        AvaloniaProperty.RegisterDirect<SensorRadioButtons, ISensorRadioButtonsItem>(
            nameof(SelectedItem), o => o.SelectedItem, (o, v) => o.SelectedItem = v);

    public ISensorRadioButtonsItem SelectedItem
    {
        get => _selectedItem;
        set => SetAndRaise(SelectedItemProperty, ref _selectedItem, value);
    }

    public static readonly DirectProperty<SensorRadioButtons, ISensorRadioButtonsItem> ActiveItemProperty =
        AvaloniaProperty.RegisterDirect<SensorRadioButtons, ISensorRadioButtonsItem>(
            nameof(ActiveItem), o => o.ActiveItem, (o, v) => o.ActiveItem = v);

    public ISensorRadioButtonsItem ActiveItem
    {
        get => _activeItem;
        set => SetAndRaise(ActiveItemProperty, ref _activeItem, value);
    }

    //Command
    public void RadioButtonCommand(ISensorRadioButtonsItem item)
        => ActiveItem = item;

    public string GroupName
    {
        get => _groupName;
        private set => _groupName = value;
    }

    public SensorRadioButtons()
    {
        // Each instance gets its own freshly generated group name.
        this.GroupName = Guid.NewGuid().ToString();
        // InitializeComponent must run first, because it creates the RadioButtonListBox that is
        // read on the next line.
        InitializeComponent();
        _radioButtonListBox = this.RadioButtonListBox;
        _radioButtonListBox.SelectionChanged += this.RadioButtonListBox_SelectionChanged;
    }

    public static readonly StyledProperty<bool> ShowSplitMenuProperty =
        AvaloniaProperty.Register<SensorRadioButtons, bool>(nameof(ShowSplitMenu));

    public bool ShowSplitMenu
    {
        get => GetValue(ShowSplitMenuProperty);
        set => SetValue(ShowSplitMenuProperty, value);
    }

    public static readonly StyledProperty<bool> ShowDisableMenuProperty =
        AvaloniaProperty.Register<SensorRadioButtons, bool>(nameof(ShowDisableMenu));

    public bool ShowDisableMenu
    {
        get => GetValue(ShowDisableMenuProperty);
        set => SetValue(ShowDisableMenuProperty, value);
    }

    //Command
    public void ToggleSplitItemCommand(object bindedItem)
    {
        if (bindedItem is ISensorRadioButtonsItem item)
            item.IsSplit = !item.IsSplit;
    }

    public bool CanToggleSplitItemCommand(object bindedItem)
        => bindedItem is ISensorRadioButtonsItem item && item.IsEnabled;

    //Command
    public void ResetItemToDefaultCommand(object bindedItem)
    {
        if (bindedItem is ISensorRadioButtonsItem item)
        {
            // X and Y are both set to the same Default value.
            item.X = item.Default;
            item.Y = item.Default;
        }
    }

    public bool CanResetItemToDefaultCommand(object bindedItem)
        => bindedItem is ISensorRadioButtonsItem item && item.IsEnabled;

    //Command
    public void ToggleEnabledItemCommand(object bindedItem)
    {
        if (bindedItem is ISensorRadioButtonsItem item)
        {
            // Refuses to disable the last enabled item. For example, with A enabled and B
            // disabled, toggling A does nothing. That guarantee is what lets the First calls below
            // always find an enabled item.
            if (item.IsEnabled && ItemsSource.Where(x => x.IsEnabled).Count() == 1) return;
            item.IsEnabled = !item.IsEnabled;
            // Runs after the toggle, so the item just disabled is no longer matched by First.
            if (item.IsEnabled) SelectedItem = item;
            else if (SelectedItem == item) SelectedItem = ItemsSource.First(x => x.IsEnabled);
            // If the disabled item was the checked one, the check moves to the first enabled item
            // in collection order.
            if (item.IsChecked && !item.IsEnabled) ActiveItem = ItemsSource.First(x => x.IsEnabled);
        }
    }

    public bool CanToggleEnabledItemCommand(object bindedItem)
        => bindedItem is ISensorRadioButtonsItem item && (item.IsEnabled ? ItemsSource.Where(x => x.IsEnabled).Count() > 1 : true);

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        //Run when ItemsSource changes
        if (change.Property == ItemsSourceProperty)
        {
            if (ItemsSource is not null && ActiveItem is null)
            {
                // Sorts the items by Index and writes the copy straight to the field, so no second
                // ItemsSource change is raised. The sort only happens while ActiveItem is still
                // null. An empty collection makes First throw.
                this._itemsSource = new ObservableCollection<ISensorRadioButtonsItem>(this._itemsSource.OrderBy(x => x.Index));
                this.ActiveItem = this._itemsSource.First();
            }
        }
        //Run when ActiveItem changes
        else if (change.Property == ActiveItemProperty)
        {
            foreach (var item in ItemsSource)
            {
                // Marks only the item that is the same reference as ActiveItem as checked, and
                // clears IsChecked on all the others.
                item.IsChecked = (item == this._activeItem);
            }
        }
    }
}
