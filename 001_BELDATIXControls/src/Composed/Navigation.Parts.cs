/*
 * Wires the navigation pane's layout code to its behaviour and resources. After
 * InitializeComponent, the constructor looks up the named lists and trees. Changes to the source
 * item properties, to their collections or to an item's IsVisible all end in UpdateVisibleItems,
 * which rebuilds the five Visible* lists. The remaining members are factories the layout calls for
 * light and dark brushes, shared resources, geometries and control templates.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Styling;
using BELDATIX.Controls.Collection;
using BELDATIX.Controls.Composed.Models;

namespace BELDATIX.Controls.Composed;

/// <summary>
/// The parts of the navigation pane that its layout code (InitializeComponent) refers to: the
/// theme brushes, the item and button templates, the named lists, and the upkeep of the visible
/// item lists.
/// </summary>
public partial class Navigation
{
    private bool _ignoreSelectionChangeEvent;

    /// <summary>
    /// Assigned in the constructor from the controls the layout code names.
    /// </summary>
    private ListView lvProfile = null!;
    private TreeView tvDevices = null!;
    private ListView lvDevices = null!;
    private TreeView tvPairedDevices = null!;
    private ListView lvPairedDevices = null!;
    private ListView lvApps = null!;
    private ListView lvGeneral = null!;

    public Navigation()
    {
        // Must run before the lookups below, because the layout code is what registers these names
        // in the scope.
        InitializeComponent();

        // Get fails if the layout code registers no control under the name, so each name here must
        // match it.
        lvProfile = this.Get<ListView>("lvProfile");
        tvDevices = this.Get<TreeView>("tvDevices");
        lvDevices = this.Get<ListView>("lvDevices");
        tvPairedDevices = this.Get<TreeView>("tvPairedDevices");
        lvPairedDevices = this.Get<ListView>("lvPairedDevices");
        lvApps = this.Get<ListView>("lvApps");
        lvGeneral = this.Get<ListView>("lvGeneral");
    }

    #region Visible items

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        if (change.Property == IsCollapsedProperty)
        {
            // Lets styles target the collapsed state through the :collapsed pseudo-class.
            PseudoClasses.Set(":collapsed", IsCollapsed);
        }
        else if (change.Property == GeneralItemsProperty || change.Property == ProfileItemsProperty ||
                 change.Property == DeviceItemsProperty || change.Property == PairedDeviceItemsProperty ||
                 change.Property == AppItemsProperty)
        {
            // The handler is moved from the replaced collection to the new one, so edits to a list
            // that is no longer shown stop refreshing the pane. A source that is not an
            // ObservableCollection<INavigationItem> gets no handler and is only reread when the
            // property itself changes.
            if (change.OldValue is ObservableCollection<INavigationItem> oldItems)
                TryUnsubscribeNavItemsChanged(oldItems, OnNavigationItemsChanged);
            if (change.NewValue is ObservableCollection<INavigationItem> newItems)
                TrySubscribeNavItemsChanged(newItems, OnNavigationItemsChanged);
            // Runs for each source property change, so the Visible* lists follow the new sources
            // at once.
            UpdateVisibleItems();
        }
    }

    /// <summary>
    /// Collection edits move the item-level subscriptions with the items. Added items then report
    /// IsVisible changes, and removed ones stop doing so.
    /// </summary>
    private void OnNavigationItemsChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // OldItems and NewItems can be null, depending on the kind of change, so each is checked
        // before use.
        if (e.OldItems != null)
            foreach (INavigationItem item in e.OldItems)
                TryUnsubscribeNavItemChanged(item);
        if (e.NewItems != null)
            foreach (INavigationItem item in e.NewItems)
                TrySubscribeNavItemChanged(item);
        UpdateVisibleItems();
    }

    private void OnNavigationItemPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Other property changes on an item leave the visible lists as they are.
        if (e.PropertyName == nameof(INavigationItem.IsVisible))
            UpdateVisibleItems();
    }

    /// <summary>
    /// Each Visible* list holds the items of its source list whose IsVisible is true.
    /// </summary>
    private void UpdateVisibleItems()
    {
        // All five pairs are recomputed on any change, whichever source triggered it; each result
        // is assigned back to its Visible* property.
        VisibleGeneralItems = CompareAndUpdateVisibleItems(GeneralItems, VisibleGeneralItems);
        VisibleProfileItems = CompareAndUpdateVisibleItems(ProfileItems, VisibleProfileItems);
        VisibleDeviceItems = CompareAndUpdateVisibleItems(DeviceItems, VisibleDeviceItems);
        VisiblePairedDeviceItems = CompareAndUpdateVisibleItems(PairedDeviceItems, VisiblePairedDeviceItems);
        VisibleAppItems = CompareAndUpdateVisibleItems(AppItems, VisibleAppItems);
    }

    #endregion

    #region Handlers

    /// <summary>
    /// A tap on an entry whose sub item is selected selects the entry itself again.
    /// </summary>
    private void OnItemTapped(object? sender, TappedEventArgs e)
    {
        // Only a ListView with an INavigationItem selected counts, so a tap on empty space or in a
        // tree leaves SelectedItem unchanged.
        if (sender is ListView { SelectedItem: INavigationItem item })
        {
            SelectedItem = item;
        }
    }

    /// <summary>
    /// The button opens its own flyout; the click stops here so it does not reach the row below
    /// it and change the selection.
    /// </summary>
    private void OnDeviceClicked(object? sender, RoutedEventArgs e)
    {
        // Marking the event handled stops it bubbling to the row.
        e.Handled = true;
    }

    #endregion

    #region Resources

    /// <summary>
    /// Loaded from the library's own avares resources; the cast fails if the file's root is not a
    /// ResourceDictionary.
    /// </summary>
    private static ResourceDictionary LoadSharedResources() =>
        (ResourceDictionary)AvaloniaXamlLoader.Load(new Uri("avares://BELDATIX.Controls/Resources/SharedResources.axaml"));

    /// <summary>
    /// Same as above, but the root of this file must be an IStyle.
    /// </summary>
    private static IStyle LoadSharedStyles() =>
        (IStyle)AvaloniaXamlLoader.Load(new Uri("avares://BELDATIX.Controls/Styles/Styles.axaml"));

    /// <summary>
    /// Each call parses the string and returns a new brush; Color.Parse throws on text it cannot
    /// read.
    /// </summary>
    private static SolidColorBrush Brush(string color) => new(Color.Parse(color));

    /// <summary>
    /// Light-theme brushes; each has a Dark counterpart below under the same name, so the layout
    /// can pick the set by theme variant.
    /// </summary>
    private static object BuildLightOuterBorderBrush(IServiceProvider? _) => Brush("#1A000000");
    private static object BuildLightInnerBorderBrush(IServiceProvider? _) => Brush("#CCFFFFFF");
    private static object BuildLightBackgroundBrush(IServiceProvider? _) => Brush("#F2FFFFFF");
    private static object BuildLightBrandIconBrush(IServiceProvider? _) => Brush("#E6000000");
    private static object BuildLightTreeViewSpliterBrush(IServiceProvider? _) => Brush("#1A000000");
    private static object BuildLightDividerBrush(IServiceProvider? _) => Brush("#1A000000");
    private static object BuildLightButtonHoverBackground(IServiceProvider? _) => Brush("#0D000000");
    private static object BuildLightChevronStrokeBrush(IServiceProvider? _) => Brush("#99000000");
    private static object BuildLightItemTextForegroundBrush(IServiceProvider? _) => Brush("#E6000000");
    private static object BuildLightItemSelectedTextForegroundBrush(IServiceProvider? _) => Brush("#FF000000");
    private static object BuildLightItemHoverBackgroundBrush(IServiceProvider? _) => Brush("#0D000000");
    private static object BuildLightItemSelectedBackgroundBrush(IServiceProvider? _) => Brush("#1A000000");

    /// <summary>
    /// Dark-theme brushes, pairing one-to-one with the light set above.
    /// </summary>
    private static object BuildDarkOuterBorderBrush(IServiceProvider? _) => Brush("#33000000");
    private static object BuildDarkInnerBorderBrush(IServiceProvider? _) => Brush("#1AFFFFFF");
    private static object BuildDarkBackgroundBrush(IServiceProvider? _) => Brush("#F2262626");
    private static object BuildDarkBrandIconBrush(IServiceProvider? _) => Brush("#E6FFFFFF");
    private static object BuildDarkTreeViewSpliterBrush(IServiceProvider? _) => Brush("#1AFFFFFF");
    private static object BuildDarkDividerBrush(IServiceProvider? _) => Brush("#1AFFFFFF");
    private static object BuildDarkButtonHoverBackground(IServiceProvider? _) => Brush("#0DFFFFFF");
    private static object BuildDarkChevronStrokeBrush(IServiceProvider? _) => Brush("#99FFFFFF");
    private static object BuildDarkItemTextForegroundBrush(IServiceProvider? _) => Brush("#E6FFFFFF");
    private static object BuildDarkItemSelectedTextForegroundBrush(IServiceProvider? _) => Brush("#FFFFFFFF");
    private static object BuildDarkItemHoverBackgroundBrush(IServiceProvider? _) => Brush("#0DFFFFFF");
    private static object BuildDarkItemSelectedBackgroundBrush(IServiceProvider? _) => Brush("#1AFFFFFF");

    /// <summary>
    /// Each request builds its own converter instance.
    /// </summary>
    private static object BuildImagePathToBitmapConverter(IServiceProvider? _) => new Converters.ImagePathToBitmapConverter();

    /// <summary>
    /// Path data for the chevron icon, parsed into geometry on each request.
    /// </summary>
    private static object BuildChevronDown(IServiceProvider? _) => StreamGeometry.Parse("M6 8.625 1.5 4.312M6 8.625l4.5-4.313");

    private static object BuildChevronRight(IServiceProvider? _) => StreamGeometry.Parse("M8.532 6 4.22 1.5M8.532 6 4.22 10.5");

    /// <summary>
    /// Passes TreeViewItem as the type argument, while the profile template below calls the same
    /// factory with no argument.
    /// </summary>
    private object BuildNavigationItemTemplate(IServiceProvider? _) => CreateNavigationItemTemplate(typeof(TreeViewItem));

    #endregion

    #region Templates

    private static Control BuildTreeViewTemplate(TemplatedControl _, INameScope nameScope)
    {
        // The PART_ItemsPresenter name is the one Avalonia's ItemsControl looks for to host its
        // items.
        var presenter = new ItemsPresenter { Name = "PART_ItemsPresenter" }.RegisterInNameScope(nameScope);
        // The template binding lets an ItemsPanel set on the tree reach the presenter.
        presenter.Bind(ItemsPresenter.ItemsPanelProperty, new TemplateBinding(ItemsControl.ItemsPanelProperty));
        return presenter;
    }

    /// <summary>
    /// Builds the template and applies it to the item at once; the null-forgiving operator assumes
    /// Build returns a control.
    /// </summary>
    private Control BuildProfileItemTemplate(object item, INameScope _) => CreateNavigationItemTemplate().Build(item)!;

    /// <summary>
    /// The device and paired-device templates differ only in the name passed to CreateDeviceEntry.
    /// </summary>
    private Control BuildDeviceItemTemplate(object _, INameScope __) => CreateDeviceEntry("mlDevices");

    private Control BuildPairedDeviceItemTemplate(object _, INameScope __) => CreateDeviceEntry("mlPairedDevices");

    private static Control BuildAppItemTemplate(object _, INameScope __) => CreateListItem();

    private static Control BuildGeneralItemTemplate(object _, INameScope __) => CreateSecondaryListItem();

    /// <summary>
    /// The output and input sound device templates build the same item.
    /// </summary>
    private static Control BuildOutputSoundDeviceItemTemplate(object _, INameScope __) => CreateItem();

    private static Control BuildInputSoundDeviceItemTemplate(object _, INameScope __) => CreateItem();

    /// <summary>
    /// The footer buttons lie over their list items; only the background, named PART_Background
    /// for the hover style, is drawn.
    /// </summary>
    private static Control BuildItemButtonTemplate(TemplatedControl owner, INameScope nameScope)
    {
        // The name is registered in the template's scope so that hover styles can select
        // PART_Background.
        var background = new Border { Name = "PART_Background", CornerRadius = new CornerRadius(4) }.RegisterInNameScope(nameScope);
        // The background follows the button's own Background property.
        background.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty));
        return background;
    }

    /// <summary>
    /// Sound buttons reuse the item button template, background only.
    /// </summary>
    private static Control BuildSoundButtonTemplate(TemplatedControl owner, INameScope nameScope) =>
        BuildItemButtonTemplate(owner, nameScope);

    /// <summary>
    /// Settings buttons reuse the item button template too.
    /// </summary>
    private static Control BuildSettingsButtonTemplate(TemplatedControl owner, INameScope nameScope) =>
        BuildItemButtonTemplate(owner, nameScope);

    #endregion
}
