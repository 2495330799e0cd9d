/*
 * Presents a selectable list of strings as a user control and keeps two bindable properties, the
 * selected string and its position, in step with each other. Setting either one raises a property
 * change, and the change handler works out the other from ItemsSource and sets it. Lookups only
 * happen when ItemsSource is an ObservableCollection<string>. Each instance also gets its own
 * GUID-based group name.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace BELDATIX.Controls.Selection
{
    public partial class RadioButtons : UserControl
    {
        /// <summary>
        /// Backing field for GroupName, set once per instance in the constructor.
        /// </summary>
        private string _groupName;
        public static readonly DirectProperty<RadioButtons, string> SelectedItemProperty =
            AvaloniaProperty.RegisterDirect<RadioButtons, string>(
                nameof(SelectedItem),
                o => o.SelectedItem,
                (o, v) => o.SelectedItem = v,
                unsetValue: null,
                defaultBindingMode: Avalonia.Data.BindingMode.OneWay);

        private string _selectedItem;

        public string SelectedItem
        {
            get => _selectedItem;
            set => SetAndRaise(SelectedItemProperty, ref _selectedItem, value);
        }
        
        public static readonly DirectProperty<RadioButtons, int> SelectedIndexProperty =
            AvaloniaProperty.RegisterDirect<RadioButtons, int>(
                nameof(SelectedIndex),
                o => o.SelectedIndex,
                (o, v) => o.SelectedIndex = v,
                defaultBindingMode: Avalonia.Data.BindingMode.OneWay);

        private int _selectedIndex;

        public int SelectedIndex
        {
            get => _selectedIndex;
            set => SetAndRaise(SelectedIndexProperty, ref _selectedIndex, value);
        }

        /// <summary>
        /// A fresh GUID string per instance keeps the value distinct between controls; the private
        /// setter means outside code can't change it.
        /// </summary>
        public string GroupName { get => _groupName; private set => _groupName = value; }

        public IEnumerable ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        /// <summary>
        /// Shares ItemsControl's ItemsSource property through AddOwner rather than registering a
        /// new one.
        /// </summary>
        public static readonly StyledProperty<IEnumerable> ItemsSourceProperty =
            ItemsControl.ItemsSourceProperty.AddOwner<RadioButtons>();
        
        public RadioButtons()
        {
            GroupName = System.Guid.NewGuid().ToString();
            this.InitializeComponent();
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            if (change.Property == SelectedItemProperty)
            {
                // Gives -1 when ItemsSource is null, is not an ObservableCollection<string>, or
                // lacks the item.
                var newIndex = (ItemsSource as ObservableCollection<string>)?.IndexOf(SelectedItem) ?? -1;
 
                // The inequality checks stop the two handlers from setting each other forever:
                // with items a, b, c, setting "b" sets index 1, whose handler finds "b" already
                // selected and stops.
                if (newIndex != SelectedIndex)
                {
                    SelectedIndex = newIndex;
                }
            }
            else if (change.Property == SelectedIndexProperty)
            {
                // ElementAtOrDefault gives null for an out-of-range index such as -1, instead of
                // throwing.
                var newSelectedItem = (ItemsSource as ObservableCollection<string>)?.ElementAtOrDefault(SelectedIndex);
 
                if (newSelectedItem != SelectedItem)
                {
                    SelectedItem = newSelectedItem;
                }
            }
        }
    }
}
