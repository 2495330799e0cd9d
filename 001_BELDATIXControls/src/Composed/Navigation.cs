/*
 * Provides a navigation UserControl with keyboard tab mode, an items source and a selected item as
 * bindable state. It also holds a shared provider that decides the favourite-related options for
 * each ListItem. Static factory methods build the visual pieces for an entry: a rounded background
 * Border, and ListItem instances bound by reflection to Title, IconPath and the IsSelected state
 * of the containing ListBoxItem. Settings entries also bind a notification flag. The ":collapsed"
 * pseudo-class is declared for styling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Avalonia;
using Avalonia.Automation.Peers;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using BELDATIX.Controls.Collection;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Composed.Models;

namespace BELDATIX.Controls.Composed
{
    [PseudoClasses(":collapsed")]
    public partial class Navigation : UserControl
    {
        #region KeyboardNavigation

        /// <summary>
        /// Defines the <see cref="KeyboardNavigation"/> property.
        /// </summary>
        public static readonly StyledProperty<KeyboardNavigationMode> KeyboardNavigationProperty =
            Avalonia.Input.KeyboardNavigation.TabNavigationProperty.AddOwner<Navigation>();

        /// <summary>
        /// Gets or sets the keyboard navigation mode for items.
        /// </summary>
        public KeyboardNavigationMode KeyboardNavigation
        {
            // The property is TabNavigationProperty with this class added as an owner, so it reads
            // and writes the control's tab navigation mode.
            get => GetValue(KeyboardNavigationProperty);
            set => SetValue(KeyboardNavigationProperty, value);
        }

        #endregion


        #region ItemsSource

        /// <summary>
        /// Defines the <see cref="ItemsSource"/> property.
        /// </summary>
        public static readonly StyledProperty<IEnumerable?> ItemsSourceProperty =
            AvaloniaProperty.Register<Navigation, IEnumerable?>("ItemsSource");

        /// <summary>
        /// Gets or sets a collection used to generate the content of the <see cref="Navigation"/>.
        /// </summary>
        public IEnumerable? ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        #endregion

        #region SelectedItem

        private INavigationItem? _selectedItem;

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        public INavigationItem? SelectedItem
        {
            get => _selectedItem;
            // SetAndRaise stores the value and raises a change notification only when the new item
            // differs from the current one.
            set => SetAndRaise(SelectedItemProperty, ref _selectedItem, value);
        }

        #endregion

        #region SIs

        /// <summary>
        /// The field is static, so assigning OptionsProvider on any instance changes the provider
        /// for every Navigation. By default it hides the favourite button, allows toggling, is not
        /// a favourites list, and copies IsFavorite from the item.
        /// </summary>
        private static Func<ListItem, Navigation.NavigationOptions> _optionsProvider
               = ListItem =>
               {
                   bool showFavButton = false;
                   bool allowFavToggle = true;
                   bool isFavList = false;
                   return new() { ShowFavButton = showFavButton, IsFavorite = ListItem.IsFavorite, AllowFavoriteToggle = allowFavToggle, IsFavoriteList = isFavList };
               };
        public Func<ListItem, NavigationOptions> OptionsProvider
        {
            get => _optionsProvider;
            // A null assignment installs a provider that returns the default struct, with every
            // flag false.
            set => _optionsProvider = value ?? (_ => new NavigationOptions());
        }

        public struct NavigationOptions
        {
            public bool ShowFavButton;
            public bool IsFavorite;
            public bool AllowFavoriteToggle;
            public bool IsFavoriteList;
        }



        #endregion

        #region Templates

        private static Border CreateItemBackground()
        {
            var background = new Border { Name = "PART_Background" };
            // Template priority lets styles or local values override the 4-pixel corner radius.
            background.SetValue(Border.CornerRadiusProperty, new CornerRadius(4), BindingPriority.Template);
            // Binding to the resource observable keeps the background in step when the
            // InteractableTransparent resource changes, for example on a theme switch.
            background.Bind(Border.BackgroundProperty, background.GetResourceObservable("InteractableTransparent"));
            return background;
        }

        private static ListItem CreateItem()
        {
            var item = new ListItem { ShowIcon = true };
            // Reflection bindings resolve Title and IconPath on the DataContext at runtime, so any
            // item type exposing those properties works.
            item.Bind(ListItem.TextProperty, new ReflectionBinding("Title"));
            item.Bind(ListItem.IconPathProperty, new ReflectionBinding("IconPath"));
            // Selection is read from the enclosing ListBoxItem, not from the data item, so it
            // follows the list's own selection.
            item.Bind(ListItem.IsSelectedProperty, new ReflectionBinding("IsSelected")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(ListBoxItem) }
            });
            return item;
        }

        private static ListItem CreateSettingsItem()
        {
            var item = CreateItem();
            // Settings entries show a notification marker when the data item's
            // IsAttentionNeededForSettings is true.
            item.Bind(ListItem.ShowNotificationProperty, new ReflectionBinding("IsAttentionNeededForSettings"));
            return item;
        }

        #endregion

    }
}
