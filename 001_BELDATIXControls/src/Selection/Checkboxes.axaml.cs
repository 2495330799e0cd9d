using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using System.Collections.ObjectModel;
using System.Collections;
#pragma warning disable CS8618
#pragma warning disable CS0719
namespace BELDATIX.Controls.Selection
{
    public partial class Checkboxes : UserControl
    {
        /// <summary>
        /// Bound two-way by default, so the host's collection receives every selection change.
        /// </summary>
        public ObservableCollection<string> SelectedItems
        {
            get => _selectedItems;
            set => SetAndRaise(SelectedItemsProperty, ref _selectedItems, value);
        }

        public static readonly DirectProperty<Checkboxes, ObservableCollection<string>> SelectedItemsProperty
            = AvaloniaProperty.RegisterDirect<Checkboxes, ObservableCollection<string>>(
                nameof(SelectedItems),
                o => o.SelectedItems,
                (o, v) => o.SelectedItems = v, defaultBindingMode: BindingMode.TwoWay);

        public IEnumerable ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// Reuses ItemsControl's ItemsSource property, so it keeps that property's metadata and is
        /// passed straight to the inner ListBox.
        /// </summary>
        public static readonly StyledProperty<IEnumerable> ItemsSourceProperty =
            ItemsControl.ItemsSourceProperty.AddOwner<Checkboxes>();

        public SelectionMode SelectionMode
        {
            get => _selectionMode;
            set => SetAndRaise(SelectionModeProperty, ref _selectionMode, value);
        }

        /// <summary>
        /// The value is forwarded to the ListBox. Until it is set, it holds the enum's zero value.
        /// </summary>
        public static readonly DirectProperty<Checkboxes, SelectionMode> SelectionModeProperty =
                    AvaloniaProperty.RegisterDirect<Checkboxes, SelectionMode>(
                            nameof(SelectionMode),
                            o => o.SelectionMode,
                            (o, v) => o.SelectionMode = v);
        /// <summary>
        /// Stays null until the host binds or assigns a collection.
        /// </summary>
        private ObservableCollection<string> _selectedItems;
        private string _selectedItem;
        private ObservableCollection<string> selectedCheckedItems = new ObservableCollection<string>();

        private SelectionMode _selectionMode;
        public Checkboxes()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds ticked rows and removes unticked ones in the bound list. Each change swaps in a
        /// fresh collection, so SetAndRaise sees a new reference and pushes it back through the
        /// two-way binding. Changing the list in place would not raise a property change.
        /// SelectedItems must be non-null before the first tick, or Add throws.
        /// </summary>
        void ListBox_SelectionChanged(object? sender, SelectionChangedEventArgs e)
        {
            // For loop to find the added items (checkbox is clicked)
            foreach (var item in e.AddedItems)
            {
                // Addding the clicked item in the list
                this.SelectedItems.Add(item.ToString());

                // Making a copy of item list to make change because overvation collections can't be chenged at the same time we itrate with for loop
                selectedCheckedItems = new ObservableCollection<string>(this.SelectedItems);

                // Updating the SelectedItems
                this.SelectedItems = new ObservableCollection<string>(selectedCheckedItems);
            }

            // For loop to find the removed items (checkboxes is unchecked)
            foreach (var item in e.RemovedItems)
            {
                // Removing the unchecked items form the list by converting it to string
                this.SelectedItems.Remove(item.ToString());

                // Making a copy of item list to make change because overvation collections can't be chenged at the same time we itrate with for loop
                selectedCheckedItems = new ObservableCollection<string>(this.SelectedItems);

                // Updating the SelectedItems
                this.SelectedItems = new ObservableCollection<string>(selectedCheckedItems);

            }
        }
    }
}
