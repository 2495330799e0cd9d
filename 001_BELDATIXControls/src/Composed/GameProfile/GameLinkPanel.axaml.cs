/*
 * An Avalonia user control that shows a profile's linked games as a grid of icons, or a status
 * area when there are none or a scan is running. Styled properties bring in the collections,
 * state, texts and commands from the host, and the control forwards button presses and
 * context-menu choices to those commands. When State moves into Scanning, or the primary button is
 * pressed outside Idle and NoGamesFound, it adds a lazily built GameLinkDialog to the main
 * window's root Grid and binds the dialog to its own properties. Subscriptions to list resizing,
 * collection changes and menu clicks are set up on load and removed on unload. Unloading also
 * detaches the dialog. Every change to the contents of GameLinks is reported through
 * GameLinksChangedCommand.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Interactivity;
using Avalonia.Input;
using Avalonia.Styling;
using CommunityToolkit.Mvvm.Input;
using BELDATIX.Controls.Dialogs;
using BELDATIX.Controls.Status;
using BELDATIX.Controls.Buttons;
using BELDATIX.Controls.Converters;
using BELDATIX.Controls.Localizable;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Input;
using System;
using Avalonia.Svg;

namespace BELDATIX.Controls.Composed.GameProfile;

public partial class GameLinkPanel : UserControl
{
    /// <summary>
    /// Bound into the dialog's Title in ShowDialog.
    /// </summary>
    public static readonly StyledProperty<string> TitleProperty =
        AvaloniaProperty.Register<GameLinkPanel, string>(nameof(Title));

    public static readonly StyledProperty<string> MessageProperty =
        AvaloniaProperty.Register<GameLinkPanel, string>(nameof(Message));

    /// <summary>
    /// Drives UpdateState. Entering Scanning also opens the dialog. Defaults to Idle.
    /// </summary>
    public static readonly StyledProperty<GameLinkPanelState> StateProperty =
        AvaloniaProperty.Register<GameLinkPanel, GameLinkPanelState>(nameof(State), GameLinkPanelState.Idle);

    public static readonly StyledProperty<string> PrimaryTextProperty =
        AvaloniaProperty.Register<GameLinkPanel, string>(nameof(PrimaryText), "Scan Games");

    public static readonly StyledProperty<string> SecondaryTextProperty =
        AvaloniaProperty.Register<GameLinkPanel, string>(nameof(SecondaryText), "Browse");

    /// <summary>
    /// Executed with a null parameter, both from the primary button and from the dialog's Rescan
    /// event.
    /// </summary>
    public static readonly StyledProperty<ICommand> ScanCommandProperty =
        AvaloniaProperty.Register<GameLinkPanel, ICommand>(nameof(ScanCommand));

    public static readonly StyledProperty<ICommand> CancelScanningCommandProperty =
        AvaloniaProperty.Register<GameLinkPanel, ICommand>(nameof(CancelScanningCommand));

    /// <summary>
    /// Executed with null from the secondary button, and with the broken GameLinkItem from the
    /// Locate Executable menu entry, so the host can tell the two cases apart.
    /// </summary>
    public static readonly StyledProperty<ICommand> BrowseCommandProperty =
        AvaloniaProperty.Register<GameLinkPanel, ICommand>(nameof(BrowseCommand));

    /// <summary>
    /// Executed with the chosen item to set the thumbnail, or with null to remove it.
    /// </summary>
    public static readonly StyledProperty<ICommand> SetProfileThumbnailCommandProperty =
        AvaloniaProperty.Register<GameLinkPanel, ICommand>(nameof(SetProfileThumbnailCommand));

    /// <summary>
    /// Receives the whole GameLinks collection after each change to its contents.
    /// </summary>
    public static readonly StyledProperty<ICommand> GameLinksChangedCommandProperty =
        AvaloniaProperty.Register<GameLinkPanel, ICommand>(nameof(GameLinksChangedCommand));

    /// <summary>
    /// Only mirrored into the dialog through a binding.
    /// </summary>
    public static readonly StyledProperty<double> ScanProgressProperty =
    AvaloniaProperty.Register<GameLinkPanel, double>(nameof(ScanProgress), 0.0);

    /// <summary>
    /// Whichever collection is set here becomes the list's ItemsSource and has its
    /// CollectionChanged observed by the panel.
    /// </summary>
    public static readonly StyledProperty<ObservableCollection<GameLinkItem>> GameLinksProperty =
        AvaloniaProperty.Register<GameLinkPanel, ObservableCollection<GameLinkItem>>(nameof(GameLinks));

    /// <summary>
    /// Passed to the dialog, and removed from when the dialog reports Unlink or RemoveGame.
    /// </summary>
    public static readonly StyledProperty<ObservableCollection<GameLinkItem>> AvailableGameLinksProperty =
            AvaloniaProperty.Register<GameLinkPanel, ObservableCollection<GameLinkItem>>(nameof(AvailableGameLinks));

    /// <summary>
    /// Recomputed from the list width by PART_Gamelinks_SizeChanged. The default of 8 applies until
    /// the first non-zero size arrives.
    /// </summary>
    public static readonly StyledProperty<int> ListColumnsProperty =
        AvaloniaProperty.Register<GameLinkPanel, int>(nameof(ListColumns), 8);

    public static readonly StyledProperty<double> ListSpacingProperty =
        AvaloniaProperty.Register<GameLinkPanel, double>(nameof(ListSpacing), 6);

    /// <summary>
    /// Chooses whether the non-broken context menu offers Remove Profile Thumbnail (true) or Set
    /// Profile Thumbnail (false).
    /// </summary>
    public static readonly StyledProperty<bool> IsProfileUseGamelinkIconProperty =
        AvaloniaProperty.Register<GameLinkPanel, bool>(nameof(IsProfileUseGamelinkIcon), false);

    public string Title
    {
        get => GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string Message
    {
        get => GetValue(MessageProperty);
        set => SetValue(MessageProperty, value);
    }

    public GameLinkPanelState State
    {
        get => GetValue(StateProperty);
        set => SetValue(StateProperty, value);
    }

    public double ScanProgress
    {
        get => GetValue(ScanProgressProperty);
        set => SetValue(ScanProgressProperty, value);
    }

    public string PrimaryText
    {
        get => GetValue(PrimaryTextProperty);
        set =>SetValue(PrimaryTextProperty, value);
    }

    public string SecondaryText
    {
        get => GetValue(SecondaryTextProperty);
        set => SetValue(SecondaryTextProperty, value);
    }

    public ICommand ScanCommand
    {
        get => GetValue(ScanCommandProperty);
        set => SetValue(ScanCommandProperty, value);
    }

    public ICommand CancelScanningCommand
    {
        get => GetValue(CancelScanningCommandProperty);
        set => SetValue(CancelScanningCommandProperty, value);
    }

    public ICommand BrowseCommand
    {
        get => GetValue(BrowseCommandProperty);
        set => SetValue(BrowseCommandProperty, value);
    }

    public ICommand GameLinksChangedCommand
    {
        get => GetValue(GameLinksChangedCommandProperty);
        set => SetValue(GameLinksChangedCommandProperty, value);
    }

    public ICommand SetProfileThumbnailCommand
    {
        get => GetValue(SetProfileThumbnailCommandProperty);
        set => SetValue(SetProfileThumbnailCommandProperty, value);
    }

    public bool IsProfileUseGamelinkIcon
    {
        get => GetValue(IsProfileUseGamelinkIconProperty);
        set => SetValue(IsProfileUseGamelinkIconProperty, value);
    }

    /// <summary>
    /// Created on the first right-click and reused after that. Once created, it holds exactly two
    /// MenuItems whose Click is wired to OnMenuItemClicked.
    /// </summary>
    ContextMenuModal? _contextMenu;

    public ObservableCollection<GameLinkItem> GameLinks
    {
        get => GetValue(GameLinksProperty);
        set => SetValue(GameLinksProperty, value);
    }

    public ObservableCollection<GameLinkItem> AvailableGameLinks
    {
        get => GetValue(AvailableGameLinksProperty);
        set => SetValue(AvailableGameLinksProperty, value);
    }

    /// <summary>
    /// The wrapper is private, but the registered property is public, so the XAML layout can still
    /// bind to it.
    /// </summary>
    private int ListColumns
    {
        get => GetValue(ListColumnsProperty);
        set => SetValue(ListColumnsProperty, value);
    }

    private double ListSpacing
    {
        get => GetValue(ListSpacingProperty);
        set => SetValue(ListSpacingProperty, value);
    }

    /// <summary>
    /// Index in GameLinks of the item whose context menu was opened last. It is -1 when there is
    /// none or after a removal.
    /// </summary>
    int _selectedIndex = -1;
    /// <summary>
    /// Built on the first ShowDialog and dropped in OnUnloaded, so a later show builds a fresh one.
    /// </summary>
    private GameLinkDialog? _dialog;

    static GameLinkPanel()
    {
        // Default footprint is 326 by 156 unless the host sets a size.
        WidthProperty.OverrideDefaultValue<GameLinkPanel>(326);
        HeightProperty.OverrideDefaultValue<GameLinkPanel>(156);
    }

    public GameLinkPanel()
    {
        InitializeComponent();

        // Subscribed here so sizing works before the first load. OnLoaded removes and re-adds the
        // handler so it is never attached twice.
        PART_Gamelinks.SizeChanged += PART_Gamelinks_SizeChanged;
    }

    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);

        // Removing before adding leaves exactly one subscription, whether it came from the
        // constructor or from an earlier load.
        PART_Gamelinks.SizeChanged -= PART_Gamelinks_SizeChanged;
        PART_Gamelinks.SizeChanged += PART_Gamelinks_SizeChanged;

        if (GameLinks is not null)
        {
            GameLinks.CollectionChanged -= GameLinks_CollectionChanged;
            GameLinks.CollectionChanged += GameLinks_CollectionChanged;
        }

        // Re-attaches the menu click handlers that OnUnloaded detached, so a reused menu works
        // after the control returns to the tree.
        if (_contextMenu is not null)
        {
            foreach (var item in _contextMenu.Items)
            {
                if (item is MenuItem menuItem)
                {
                    menuItem.Click -= OnMenuItemClicked;
                    menuItem.Click += OnMenuItemClicked;
                }
            }
        }

        // Syncs visibility with the current State and GameLinks, which may have been set while the
        // control was detached.
        UpdateState();
    }

    protected override void OnUnloaded(RoutedEventArgs e)
    {
        base.OnUnloaded(e);

        PART_Gamelinks.SizeChanged -= PART_Gamelinks_SizeChanged;

        if (GameLinks is not null)
        {
            GameLinks.CollectionChanged -= GameLinks_CollectionChanged;
        }

        if (_contextMenu is not null)
        {
            foreach (var item in _contextMenu.Items)
            {
                var menuItem = item as MenuItem;
                if (menuItem != null)
                {
                    menuItem.Click -= OnMenuItemClicked;
                }
            }
        }

        // Clearing the bindings and events and removing the dialog from its parent Panel means
        // nothing in the main window keeps a link to this panel. The next ShowDialog then builds a
        // new dialog.
        if (_dialog is not null)
        {
            _dialog.ClearValue(GameLinkDialog.GameLinksProperty);
            _dialog.ClearValue(GameLinkDialog.AvailableGameLinksProperty);
            _dialog.ClearValue(GameLinkDialog.StateProperty);
            _dialog.ClearValue(GameLinkDialog.TitleProperty);
            _dialog.ClearValue(GameLinkDialog.MessageProperty);
            _dialog.ClearValue(GameLinkDialog.ScanProgressProperty);

            (_dialog.Parent as Panel)?.Children.Remove(_dialog);
            _dialog.MenuItemClicked -= Dialog_MenuItemClicked;
            _dialog.Rescan -= Dialog_Rescan;
            _dialog = null;
        }
    }

    private void PART_Gamelinks_SizeChanged(object? sender, SizeChangedEventArgs e)
    {
        // A zero width means the list is not laid out, so the last column settings are kept
        // instead of being collapsed to one column.
        if (e.NewSize.Width == 0)
        {
            return;
        }

        double spacing = 6;

        // Icons are 32 wide with at least 6 between them, so n columns fit when n*32 + (n-1)*6 <=
        // width, which gives n <= (width+6)/38. For example, width 326 gives 332/38 = 8.7, so 8
        // columns.
        int columns = (int)((e.NewSize.Width + spacing) / (32 + spacing));
        // A width under 32 gives 0 columns, which is raised to 1.
        if (columns == 0)
        {
            columns = 1;
        }

        // The leftover width is spread evenly over the gaps so the row fills the list exactly.
        // With width 326 and 8 columns this gives (326 - 256) / 7 = 10. A single column has no
        // gaps.
        spacing = columns > 1 ? (e.NewSize.Width - (columns * 32)) / (columns - 1) : 0;
        if (spacing < 0)
        {
            spacing = 0;
        }

        ListColumns = columns;
        ListSpacing = spacing;
    }

    //-----------------------------------------------------------------------

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        if (change.Property == StateProperty)
        {
            UpdateState();

            GameLinkPanelState oldValue = change.GetOldValue<GameLinkPanelState>();
            GameLinkPanelState newValue = change.GetNewValue<GameLinkPanelState>();

            // Only the transition into Scanning opens the dialog, so setting Scanning again does
            // not try to re-add it.
            if (newValue == GameLinkPanelState.Scanning && oldValue != newValue)
            {
                ShowDialog();
            }
        }

        if (change.Property == GameLinksProperty)
        {
            // The CollectionChanged subscription moves from the old collection to the new one, so
            // only the current collection is observed.
            ObservableCollection<GameLinkItem>? oldValue = change.GetOldValue<ObservableCollection<GameLinkItem>?>();
            if (oldValue is not null)
            {
                oldValue.CollectionChanged -= GameLinks_CollectionChanged;
            }

            ObservableCollection<GameLinkItem>? newValue = change.GetNewValue<ObservableCollection<GameLinkItem>?>();
            if (newValue is not null)
            {
                newValue.CollectionChanged += GameLinks_CollectionChanged;
            }

            // ItemsSource is assigned here rather than bound, so the list follows every
            // replacement of GameLinks.
            PART_Gamelinks.ItemsSource = newValue;

            UpdateState();
        }
    }

    //-----------------------------------------------------------------------

    void GameLinks_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // During a scan the visibility set on entering Scanning is kept, but the change is still
        // reported to the host.
        if (State != GameLinkPanelState.Scanning)
        {
            UpdateState();
        }

        OnGameLinksChanged();
    }

    //-----------------------------------------------------------------------

    private void UpdateState()
    {
        // The list shows only outside Scanning and when there is at least one game, and the status
        // area takes its place otherwise. The icon appears only for Scanning (Busy) or
        // NoGamesFound (Fail). Idle with no games shows the status area without an icon. In other
        // states the icon's Status is left as it was, because the icon is hidden.
        bool hasGames = GameLinks is not null && GameLinks.Count > 0;

        PART_Gamelinks.IsVisible = !(State == GameLinkPanelState.Scanning) && hasGames;
        PART_Status.IsVisible = !PART_Gamelinks.IsVisible;
        PART_Icon.IsVisible = State == GameLinkPanelState.Scanning || State == GameLinkPanelState.NoGamesFound;

        if (State == GameLinkPanelState.Scanning)
        {
            PART_Icon.Status = StatusIconType.Busy;
        }

        if (State == GameLinkPanelState.NoGamesFound)
        {
            PART_Icon.Status = StatusIconType.Fail;
        }
    }

    //------------------------------------------------------------

    private void OnGameLinkClicked(object? sender, PointerPressedEventArgs e)
    {
        var point = e.GetCurrentPoint(this);
        var properties = point.Properties;

        // Only a right-button press opens the menu. Other presses are ignored here.
        if (properties.PointerUpdateKind != PointerUpdateKind.RightButtonPressed)
        {
            return;
        }

        var control = sender as Control;

        if (control is not null)
        {
            // The pressed element's DataContext is the GameLinkItem it was templated from.
            GameLinkItem? item = control.DataContext as GameLinkItem;

            if (item is not null)
            {
                if (_contextMenu is null)
                {
                    _contextMenu = new ContextMenuModal();

                    Resources.GetResourceObservable("IconCssThemeDefault");

                    // Applies the theme's SVG CSS resource to icons inside the menu items,
                    // following theme changes through the resource observable.
                    var advancedDefaultIconCssStyle = new Style(x => x.OfType<MenuItem>().Descendant().OfType<Avalonia.Svg.Svg>())
                    {
                        Setters = { new Setter(Avalonia.Svg.Svg.CssProperty, Resources.GetResourceObservable("IconCssThemeDefault").ToBinding()) }
                    };
                    _contextMenu.Styles.Add(advancedDefaultIconCssStyle);
                }

                // Every branch below fills exactly two entries, so the menu is trimmed or padded
                // to two items. The items are then reused, which keeps a single Click subscription
                // on each.
                int fixedCount = 2,
                    mutableCount = 0;

                while(_contextMenu.ItemCount > fixedCount)
                {
                    MenuItem? removedMenuItem = _contextMenu.Items[_contextMenu.ItemCount - 1] as MenuItem;
                    // The handler is detached before removal so dropped items do not keep calling
                    // OnMenuItemClicked.
                    removedMenuItem!.Click -= OnMenuItemClicked; 

                    _contextMenu.Items.Remove(removedMenuItem);
                }

                while (_contextMenu.ItemCount < fixedCount)
                {
                    MenuItem newItem = new();
                    newItem.Click += OnMenuItemClicked;

                    _contextMenu.Items.Add(newItem);
                }

                // A broken link offers Locate Executable and Remove Game. A working link offers a
                // thumbnail action and Unlink. The Tag on each item records which action it stands
                // for.
                if (item.IsBroken)
                {
                    MenuItem locateExecutableMenuItem = (_contextMenu.Items[mutableCount++] as MenuItem)!;
                    locateExecutableMenuItem.Tag = MenuItemType.LocateExecutable;
                    locateExecutableMenuItem.Header = Localizer.Get("GameLink_ContextMenu_LocateGameExecutable");
                    locateExecutableMenuItem.Icon = new Avalonia.Svg.Svg(new Uri("avares://BELDATIX.Controls/Assets/Icons/GameProfile/icon-action-locate-game.svg")) { Path = "avares://BELDATIX.Controls/Assets/Icons/GameProfile/icon-action-locate-game.svg" };

                    MenuItem removeGameMenuItem = (_contextMenu.Items[mutableCount++] as MenuItem)!;
                    removeGameMenuItem.Tag = MenuItemType.RemoveGame;
                    removeGameMenuItem.Header = Localizer.Get("GameLink_ContextMenu_RemoveGame");
                    removeGameMenuItem.Icon = new Avalonia.Svg.Svg(new Uri("avares://BELDATIX.Controls/Assets/Icons/icon-action-delete.svg")) { Path = "avares://BELDATIX.Controls/Assets/Icons/icon-action-delete.svg" };
                }
                else
                {
                    if (IsProfileUseGamelinkIcon)
                    {
                        MenuItem setThumbnailMenuItem = (_contextMenu.Items[mutableCount++] as MenuItem)!;
                        setThumbnailMenuItem.Tag = MenuItemType.RemoveThumbnail;
                        setThumbnailMenuItem.Header = Localizer.Get("GameLink_ContextMenu_RemoveProfileThumbnail");
                        setThumbnailMenuItem.Icon = new Avalonia.Svg.Svg(new Uri("avares://BELDATIX.Controls/Assets/Icons/icon-action-delete.svg")) { Path = "avares://BELDATIX.Controls/Assets/Icons/icon-action-delete.svg" };
                    }
                    else
                    {
                        MenuItem setThumbnailMenuItem = (_contextMenu.Items[mutableCount++] as MenuItem)!;
                        setThumbnailMenuItem.Tag = MenuItemType.SetThumbnail;
                        setThumbnailMenuItem.Header = Localizer.Get("GameLink_ContextMenu_SetProfileThumbnail");
                        setThumbnailMenuItem.Icon = new Avalonia.Svg.Svg(new Uri("avares://BELDATIX.Controls/Assets/Icons/GameProfile/icon-action-set-thumbnail.svg")) { Path = "avares://BELDATIX.Controls/Assets/Icons/GameProfile/icon-action-set-thumbnail.svg" };
                    }

                    MenuItem unlinkMenuItem = (_contextMenu.Items[mutableCount++] as MenuItem)!;
                    unlinkMenuItem.Tag = MenuItemType.Unlink;
                    unlinkMenuItem.Header = Localizer.Get("GameLink_ContextMenu_UnlinkGame");
                    unlinkMenuItem.Icon = new Avalonia.Svg.Svg(new Uri("avares://BELDATIX.Controls/Assets/Icons/GameProfile/icon-action-unlink.svg")) { Path = "avares://BELDATIX.Controls/Assets/Icons/GameProfile/icon-action-unlink.svg" };
                }

                // The click handler has no access to the item, so its index is stored. If the item
                // is not in GameLinks, IndexOf gives -1 and a later click is ignored.
                _selectedIndex = GameLinks.IndexOf(item);

                _contextMenu.Open(control);
            }
        }
    }


    /// <summary>
    /// A null item is ignored. Otherwise the item goes to BrowseCommand only when the command
    /// exists and accepts it.
    /// </summary>
    private void LocateExecutable(GameLinkItem? item)
    {
        if (item is null)
        {
            return;
        }

        if (BrowseCommand is not null)
        {
            if (BrowseCommand.CanExecute(item))
            {
                BrowseCommand.Execute(item);
            }
        }
    }

    private void OnSetProfileThumbnail(GameLinkItem? item)
    {
        if (SetProfileThumbnailCommand is not null)
        {
            if (SetProfileThumbnailCommand.CanExecute(item))
            {
                SetProfileThumbnailCommand.Execute(item);
            }
        }
    }

    //------------------------------------------------------------

    private void OnMenuItemClicked(object? sender, RoutedEventArgs e)
    {
        MenuItem? menuItem = sender as MenuItem;

        if (menuItem is not null)
        {
            if (menuItem.Tag is not null)
            {
                // The bounds check skips the action if GameLinks shrank after the menu opened.
                if(_selectedIndex >= 0 && _selectedIndex < GameLinks.Count)
                {
                    // Tag is set to a MenuItemType on every item the menu builds, so the cast
                    // holds for these items.
                    var menuItemType = ((MenuItemType)menuItem.Tag!);
                    var item = GameLinks[_selectedIndex];

                    switch (menuItemType)
                    {
                        case MenuItemType.SetThumbnail:
                            OnSetProfileThumbnail(item);
                            break;
                        case MenuItemType.RemoveThumbnail:
                            // A null parameter asks the host to clear the thumbnail.
                            OnSetProfileThumbnail(null);
                            break;
                        case MenuItemType.LocateExecutable:
                            LocateExecutable(item);
                            break;
                        case MenuItemType.Unlink:
                        case MenuItemType.RemoveGame:
                            // IsSelected is cleared before removal. The Remove raises
                            // CollectionChanged, which runs UpdateState and notifies
                            // GameLinksChangedCommand.
                            item.IsSelected = false;
                            GameLinks.Remove(item);
                            _selectedIndex = -1;
                            break;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Passes the current collection, which may be null, to the host command when it accepts it.
    /// </summary>
    private void OnGameLinksChanged()
    {
        if(GameLinksChangedCommand is not null)
        {
            if(GameLinksChangedCommand.CanExecute(GameLinks))
            {
                GameLinksChangedCommand.Execute(GameLinks);
            }
        }
    }

    //------------------------------------------------------------

    private void OnSecondaryButtonClicked(object? sender, RoutedEventArgs e)
    {
        if( BrowseCommand is not null )
        {
            if (BrowseCommand.CanExecute(null))
            {
                BrowseCommand.Execute(null);
            }
        }
    }

    //------------------------------------------------------------

    private void OnPrimaryButtonClicked(object? sender, RoutedEventArgs e)
    {
        // From Idle or NoGamesFound, the primary button starts a scan. In any other state it
        // reopens the dialog.
        if(State == GameLinkPanelState.Idle || State == GameLinkPanelState.NoGamesFound)
        {
            if(ScanCommand is not null)
            {
                if (ScanCommand.CanExecute(null))
                {
                    ScanCommand.Execute(null);
                }
            }
        }
        else
        {
            ShowDialog();
        }
    }

    /// <summary>
    /// Works only under a classic desktop lifetime whose main window's Content is a Grid, and does
    /// nothing otherwise. The dialog is built and bound once. Its events are wired to the rescan
    /// and menu handlers. If it is already in the tree, nothing more happens.
    /// </summary>
    private void ShowDialog()
    {
        var lifeTime = Application.Current?.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime;
        if(lifeTime is not null)
        {
            Window? mainWindow = lifeTime.MainWindow;

            if(mainWindow is null)
            {
                return;
            }

            if(mainWindow.Content is not Grid grid)
            {
                return;
            }

            if(_dialog is null)
            {
                _dialog = new GameLinkDialog();

                _dialog.Bind(GameLinkDialog.GameLinksProperty, new Binding { Path = nameof(this.GameLinks), Source = this });
                _dialog.Bind(GameLinkDialog.AvailableGameLinksProperty, new Binding { Path = nameof(this.AvailableGameLinks), Source = this });
                _dialog.Bind(GameLinkDialog.StateProperty, new Binding { Path = nameof(this.State), Source = this });
                _dialog.Bind(GameLinkDialog.MessageProperty, new Binding { Path = nameof(this.Message), Source = this });
                _dialog.Bind(GameLinkDialog.TitleProperty, new Binding { Path = nameof(this.Title), Source = this });
                _dialog.Bind(GameLinkDialog.ScanProgressProperty, new Binding { Path = nameof(this.ScanProgress), Source = this });

                _dialog.Rescan += Dialog_Rescan;
                _dialog.MenuItemClicked += Dialog_MenuItemClicked;
            }

            if (_dialog.Parent is not null)
            {
                return;
            }

            // Spanning int.MaxValue rows and columns lets the dialog cover the whole root grid,
            // whatever its definitions are.
            Grid.SetColumnSpan(_dialog, int.MaxValue);
            Grid.SetRowSpan(_dialog, int.MaxValue);

            grid.Children.Add(_dialog);
        }
    }

    /// <summary>
    /// A null item is ignored. The thumbnail choices do nothing here. Unlink and RemoveGame remove
    /// the item from both GameLinks and AvailableGameLinks.
    /// </summary>
    private void Dialog_MenuItemClicked(GameLinkItem? item, MenuItemType type)
    {
        if (item is null)
        {
            return;
        }

        switch (type)
        {
            case MenuItemType.SetThumbnail:
            case MenuItemType.RemoveThumbnail:
                break;
            case MenuItemType.LocateExecutable:
                LocateExecutable(item);
                break;
            case MenuItemType.Unlink:
            case MenuItemType.RemoveGame:
                GameLinks.Remove(item);
                AvailableGameLinks.Remove(item);
                break;
        }
    }

    /// <summary>
    /// Starts a scan like the primary button, but without checking the current State.
    /// </summary>
    private void Dialog_Rescan(object? sender, RoutedEventArgs e)
    {
        if (ScanCommand is not null)
        {
            if (ScanCommand.CanExecute(null))
            {
                ScanCommand.Execute(null);
            }
        }
    }
}
