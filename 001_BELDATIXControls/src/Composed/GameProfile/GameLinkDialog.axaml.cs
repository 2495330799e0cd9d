/*
 * Lets the user choose which entries of a scanned game list are applied. Each GameLinkItem carries
 * an IsSelected flag, and that flag is compared against membership in the applied GameLinks
 * collection. Changes to either collection re-sync the flags and refresh the "check all" box and
 * the Apply button. State controls which parts are visible and what the scan button shows.
 * Applying rebuilds GameLinks from the selected items and removes the control from its parent
 * Panel. Right-clicking a broken item opens a context menu; the chosen action and item are passed
 * out through MenuItemClicked.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.Svg;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Controls.Buttons;
using BELDATIX.Controls.Dialogs;
using BELDATIX.Controls.Status;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection.Metadata;

namespace BELDATIX.Controls.Composed.GameProfile
{
    public partial class GameLinkDialog : UserControl
    {
        /// <summary>
        /// Created on the first right-click of a broken item and reused afterwards; on detach its
        /// items are unhooked and cleared, and the next open refills them.
        /// </summary>
        private ContextMenuModal _contextMenu;
        /// <summary>
        /// Position in AvailableGameLinks of the item whose context menu was last opened, or -1
        /// before any menu was opened; OnMenuItemClicked checks it against the list bounds before
        /// use.
        /// </summary>
        private int _selectedIndex = -1;
        public static readonly StyledProperty<string> TitleProperty =
            AvaloniaProperty.Register<GameLinkPanel, string>(nameof(Title), defaultValue: default(string));

        public string Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public static readonly StyledProperty<string> MessageProperty =
            AvaloniaProperty.Register<GameLinkPanel, string>(nameof(Message), defaultValue: default(string));

        public string Message
        {
            get { return GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public static readonly StyledProperty<double> ScanProgressProperty =
            AvaloniaProperty.Register<GameLinkPanel, double>(nameof(ScanProgress), 0);

        public double ScanProgress
        {
            get { return GetValue(ScanProgressProperty); }
            set { SetValue(ScanProgressProperty, value); }
        }

        /// <summary>
        /// Holds the applied links. An item is treated as applied when this collection contains it,
        /// and Apply is enabled only while some item's IsSelected disagrees with that.
        /// </summary>
        public static readonly StyledProperty<ObservableCollection<GameLinkItem>> GameLinksProperty =
            AvaloniaProperty.Register<GameLinkPanel, ObservableCollection<GameLinkItem>>(nameof(GameLinks));

        public ObservableCollection<GameLinkItem> GameLinks
        {
            get { return GetValue(GameLinksProperty); }
            set { SetValue(GameLinksProperty, value); }
        }

        /// <summary>
        /// Holds every link shown in the list, applied or not; the control handles this
        /// collection's CollectionChanged while it is assigned.
        /// </summary>
        public static readonly StyledProperty<ObservableCollection<GameLinkItem>> AvailableGameLinksProperty =
            AvaloniaProperty.Register<GameLinkPanel, ObservableCollection<GameLinkItem>>(nameof(AvailableGameLinks));

        public ObservableCollection<GameLinkItem> AvailableGameLinks
        {
            get { return GetValue(AvailableGameLinksProperty); }
            set { SetValue(AvailableGameLinksProperty, value); }
        }

        /// <summary>
        /// Each change runs UpdateState, which toggles part visibility and the scan button.
        /// </summary>
        public static readonly StyledProperty<GameLinkPanelState> StateProperty =
            AvaloniaProperty.Register<GameLinkPanel, GameLinkPanelState>(nameof(State), GameLinkPanelState.Idle);

        public GameLinkPanelState State
        {
            get { return GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        /// <summary>
        /// Raised by OnRescan with the button's routed args; the subscriber does the scanning.
        /// </summary>
        public event EventHandler<RoutedEventArgs> Rescan;
        /// <summary>
        /// Passes the affected GameLinkItem and the chosen MenuItemType.
        /// </summary>
        internal event MenuItemClickedHandler MenuItemClicked;

        #region Life Cycle

        public GameLinkDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The close handler is added here and removed on detach, so attaching again does not
        /// subscribe it twice; the checkbox and Apply state are computed now that the named parts
        /// exist.
        /// </summary>
        protected override void OnAttachedToVisualTree(VisualTreeAttachmentEventArgs e)
        {
            base.OnAttachedToVisualTree(e);

            PART_Close.Click += OnClose;

            UpdateAllCheckedStatus();
            UpdateButtonApplyStatus();
        }

        /// <summary>
        /// Releases the handlers this control added, and empties the context menu so a later
        /// right-click rebuilds it through the fill loop.
        /// </summary>
        protected override void OnDetachedFromVisualTree(VisualTreeAttachmentEventArgs e)
        {
            base.OnDetachedFromVisualTree(e);

            PART_Close.Click -= OnClose;

            if (AvailableGameLinks != null)
            {
                AvailableGameLinks.CollectionChanged -= GameLinks_CollectionChanged;
            }

            if(_contextMenu != null)
            {
                foreach(var item in _contextMenu.Items)
                {
                    if((item as MenuItem) is MenuItem menuItem)
                    {
                        menuItem.Click -= OnMenuItemClicked;
                    }
                }
                _contextMenu.Items.Clear();
            }
        }

        /// <summary>
        /// Closing only works when the parent is a Panel; with any other parent nothing happens.
        /// </summary>
        private void OnClose(object sender, EventArgs e)
        {
            (Parent as Panel)?.Children.Remove(this);
        }

        /// <summary>
        /// Broken items cannot be toggled by tapping; the context menu is the only action for them.
        /// </summary>
        private void OnItemTapped(object sender, TappedEventArgs e)
        {
            var item = (e.Source as Control)?.DataContext as GameLinkItem;
            if (item == null || item.IsBroken)
            {
                return;
            }

            item.IsSelected = !item.IsSelected;

            UpdateAllCheckedStatus();
            UpdateButtonApplyStatus();
        }

        #endregion

        /// <summary>
        /// For AvailableGameLinks, the sync runs before the new collection is subscribed, so items
        /// that CheckGameLinkSelectionStatus adds raise no handler; the Update calls that follow
        /// cover them.
        /// </summary>
        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            if (change.Property == StateProperty)
            {
                UpdateState();
            }
            else if (change.Property == AvailableGameLinksProperty)
            {
                CheckGameLinkSelectionStatus();
                UpdateAllCheckedStatus();
                UpdateButtonApplyStatus();

                var oldValue = change.GetOldValue<ObservableCollection<GameLinkItem>>();
                if (oldValue != null)
                {
                    oldValue.CollectionChanged -= GameLinks_CollectionChanged;
                }

                var newValue = change.GetNewValue<ObservableCollection<GameLinkItem>>();
                if (newValue != null)
                {
                    newValue.CollectionChanged += GameLinks_CollectionChanged;
                }
            }
            else if(change.Property == GameLinksProperty)
            {
                CheckGameLinkSelectionStatus();
                UpdateAllCheckedStatus();
                UpdateButtonApplyStatus();
            }
        }

        /// <summary>
        /// Marks every available item that is also in GameLinks as selected, then appends applied
        /// items missing from the list. Example: Available {A,B}, GameLinks {B,C} gives B selected
        /// and Available {A,B,C} with C selected. Flags are only set, never cleared.
        /// </summary>
        private void CheckGameLinkSelectionStatus()
        {
            if (AvailableGameLinks == null || GameLinks == null)
            {
                return;
            }

            foreach(var item in AvailableGameLinks)
            {
                if (GameLinks.Contains(item))
                {
                    item.IsSelected = true;
                }
            }

            // ToList snapshots the missing items before any are added, so the Contains test is not
            // affected by the additions.
            GameLinks.Where(o => !AvailableGameLinks.Contains(o)).ToList().ForEach(o =>
            {
                o.IsSelected = true;
                AvailableGameLinks.Add(o);
            });
        }

        private void GameLinks_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateAllCheckedStatus();
            UpdateButtonApplyStatus();
        }

        /// <summary>
        /// Idle only hides the icon and leaves list and status visibility as they were; ViewGames
        /// does not touch the icon.
        /// </summary>
        private void UpdateState()
        {
            switch (State)
            {
                case GameLinkPanelState.Idle:
                {
                    PART_Icon.IsVisible = false;
                    break;
                }
                case GameLinkPanelState.Scanning:
                {
                    PART_Icon.IsVisible = true;
                    PART_GameLinks.IsVisible = false;
                    PART_Status.IsVisible = true;
                    PART_Icon.Status = StatusIconType.Busy;
                    break;
                }
                case GameLinkPanelState.NoGamesFound:
                {
                    PART_Icon.Status = StatusIconType.Fail;
                    PART_Icon.IsVisible = true;
                    PART_GameLinks.IsVisible = false;
                    PART_Status.IsVisible = true;
                    break;
                }
                case GameLinkPanelState.ViewGames:
                {
                    PART_GameLinks.IsVisible = true;
                    PART_Status.IsVisible = false;
                    break;
                }
            }

            // Apply stays disabled during a scan, and the scan button becomes a cancel button; in
            // every other state Apply is recomputed.
            if(State == GameLinkPanelState.Scanning)
            {
                PART_ButtonApply.IsEnabled = false;
                PART_ButtonScan.Text = Controls.Localizable.Localizer.Get("GameLink_CancelScan");
                PART_ButtonScan.IconPath = "avares://BELDATIX.Controls/Assets/Icons/icon-action-clear.svg";
            }
            else
            {
                PART_ButtonScan.Text = Controls.Localizable.Localizer.Get("GameLink_RescanGames");
                PART_ButtonScan.IconPath = "avares://BELDATIX.Controls/Assets/Icons/GameProfile/icon-action-search.svg";
                UpdateButtonApplyStatus();
            }
        }

        /// <summary>
        /// Enabled as soon as one available item's IsSelected differs from its membership in
        /// GameLinks. Example: GameLinks {A} with A deselected means true differs from false, so
        /// Apply is enabled. It is disabled when the list is empty or either collection is null.
        /// </summary>
        private void UpdateButtonApplyStatus()
        {
            if (AvailableGameLinks == null || AvailableGameLinks.Count == 0 || GameLinks == null)
            {
                PART_ButtonApply.IsEnabled = false;
                return;
            }

            foreach (var item in AvailableGameLinks)
            {
                if (item.IsSelected != GameLinks.Contains(item))
                {
                    PART_ButtonApply.IsEnabled = true;
                    return;
                }
            }

            PART_ButtonApply.IsEnabled = false;
        }

        /// <summary>
        /// The box is checked only when every non-broken item is selected. Broken items are
        /// skipped, so a list made only of broken items shows the box checked.
        /// </summary>
        private void UpdateAllCheckedStatus()
        {
            if (AvailableGameLinks == null || AvailableGameLinks.Count == 0)
            {
                PART_CheckboxAll.IsChecked = false;
                return;
            }

            foreach (var item in AvailableGameLinks)
            {
                if(!item.IsSelected && !item.IsBroken)
                {
                    PART_CheckboxAll.IsChecked = false;
                    return;
                }
            }

            PART_CheckboxAll.IsChecked = true;
        }

        private void OnRescan(object sender, RoutedEventArgs e)
        {
            Rescan?.Invoke(this, e);
        }

        /// <summary>
        /// Copies the checkbox state onto every non-broken item, with an indeterminate (null) state
        /// counted as false.
        /// </summary>
        private void OnAllChecked(object sender, RoutedEventArgs e)
        {
            if (AvailableGameLinks == null)
            {
                return;
            }

            foreach (var item in AvailableGameLinks)
            {
                if (!item.IsBroken)
                {
                    item.IsSelected = PART_CheckboxAll.IsChecked == null ? false : PART_CheckboxAll.IsChecked.Value;
                }
            }

            UpdateButtonApplyStatus();
        }

        /// <summary>
        /// GameLinks is rebuilt in AvailableGameLinks order. Afterwards no item differs from its
        /// membership, so the Apply button disables itself before the dialog closes.
        /// </summary>
        private void OnApplyGameLinks(object sender, RoutedEventArgs e)
        {
            GameLinks.Clear();
            foreach (var item in AvailableGameLinks)
            {
                if (item.IsSelected)
                {
                    GameLinks.Add(item);
                }
            }
            UpdateButtonApplyStatus();

            OnClose(null, EventArgs.Empty);
        }

        private void OnGameLinkClicked(object sender, PointerPressedEventArgs e)
        {
            // Right Button
            var current_point = e.GetCurrentPoint(this).Properties;
            // Only a right-button press goes on to the context menu.
            if (current_point.PointerUpdateKind != PointerUpdateKind.RightButtonPressed)
            {
                return;
            }

            // The menu is offered only for broken items.
            if(sender is Control control && control.DataContext is GameLinkItem item && item.IsBroken)
            {
                #region context menu

                if (_contextMenu == null)
                {
                    _contextMenu = new ContextMenuModal();

                    // Binds the CSS of SVG icons inside menu items to the IconCssThemeDefault
                    // resource, so the icons follow later resource changes.
                    Style style = new Style(x => x.OfType<MenuItem>().Descendant().OfType<Avalonia.Svg.Svg>());
                    style.Setters.Add(new Setter(Avalonia.Svg.Svg.CssProperty, Resources.GetResourceObservable("IconCssThemeDefault").ToBinding()));
                    _contextMenu.Styles.Add(style);
                }

                // The menu always ends with exactly two entries. Extra entries are unhooked and
                // removed, missing ones are created with the click handler attached, and then each
                // slot gets its tag, text and icon again through index.
                var length = 2;
                int index = 0;

                while(_contextMenu.ItemCount > length)
                {
                    var menuItem = _contextMenu.Items[_contextMenu.ItemCount - 1] as MenuItem;
                    menuItem.Click -= OnMenuItemClicked;
                    _contextMenu.Items.Remove(menuItem);
                }

                while (_contextMenu.ItemCount < length)
                {
                    var menuItem = new MenuItem();
                    menuItem.Click += OnMenuItemClicked;
                    _contextMenu.Items.Add(menuItem);
                }

                var menuItemLocate = _contextMenu.Items[index++] as MenuItem;
                menuItemLocate.Tag = MenuItemType.LocateExecutable;
                menuItemLocate.Header = Controls.Localizable.Localizer.Get("GameLink_ContextMenu_LocateGameExecutable");
                menuItemLocate.Icon = new Avalonia.Svg.Svg(new Uri("avares://BELDATIX.Controls/Assets/Icons/GameProfile/icon-action-locate-game.svg")) { Path = "avares://BELDATIX.Controls/Assets/Icons/GameProfile/icon-action-locate-game.svg" };

                var menuItemRemove = _contextMenu.Items[index++] as MenuItem;
                menuItemRemove.Tag = MenuItemType.RemoveGame;
                menuItemRemove.Header = Controls.Localizable.Localizer.Get("GameLink_ContextMenu_RemoveGame");
                menuItemRemove.Icon = new Avalonia.Svg.Svg(new Uri("avares://BELDATIX.Controls/Assets/Icons/icon-action-delete.svg")) { Path = "avares://BELDATIX.Controls/Assets/Icons/icon-action-delete.svg" };

                // Stores the item's position in the list, not the item itself; OnMenuItemClicked
                // looks it up again.
                _selectedIndex = AvailableGameLinks.IndexOf(item);
                _contextMenu.Open(control);

                #endregion
            }
        }

        /// <summary>
        /// The Tag set when the menu opened is cast back to MenuItemType, and the item is passed as
        /// the event's sender argument.
        /// </summary>
        private void OnMenuItemClicked(object sender, EventArgs e)
        {
            var menuItem = sender as MenuItem;
            if(menuItem != null && menuItem.Tag != null && _selectedIndex >= 0 && _selectedIndex < AvailableGameLinks.Count)
            {
                var itemType = ((MenuItemType)menuItem.Tag);
                var item = AvailableGameLinks[_selectedIndex];
                MenuItemClicked?.Invoke(item, itemType);
            }
        }
    }
}
