/*
 * Builds the Navigation control's visual tree in code: a resource dictionary with light and dark
 * brush variants, styles that fix the width at 232 (48 under the :collapsed class), and a root
 * grid layering a clipped, blurred panel under two decorative borders. rootGrid takes its
 * DataContext from its first UserControl ancestor, which is this control once rootGrid is its
 * Content, so every ReflectionBinding path such as IsCollapsed or VisibleDeviceItems resolves
 * against Navigation's own properties. Helper methods build the named lists and trees, register
 * them in one NameScope and route their selection and tap events to OnSelectionChanged and
 * OnItemTapped.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using BELDATIX.Controls.Collection;
using BELDATIX.Controls.Containers;
using BELDATIX.Controls.Localizable;
using BELDATIX.Controls.Scroll;
using SvgControl = Avalonia.Svg.Svg;
using Path = Avalonia.Controls.Shapes.Path;

namespace BELDATIX.Controls.Composed;

public partial class Navigation : UserControl
{
    /// <summary>
    /// Resources are assigned before the styles and elements that reference them. Devices and
    /// paired devices each put a tree and a flat list in the same row over the same items:
    /// IsCollapsed hides the tree and shows the list. The expand and collapse toggles bind two-way
    /// to IsCollapsed and its negation, and each is shown only in its own header. The name scope is
    /// attached and completed only after every Register call.
    /// </summary>
    private void InitializeComponent()
    {
        var nameScope = new NameScope();

        ClipToBounds = false;
        UseLayoutRounding = false;

        var resources = new ResourceDictionary();
        resources.MergedDictionaries.Add(LoadSharedResources());

        var lightResources = new ResourceDictionary();
        ((IThemeVariantProvider)lightResources).Key = ThemeVariant.Light;
        lightResources.AddDeferred("NavigationOuterBorderBrush", BuildLightOuterBorderBrush);
        lightResources.AddDeferred("NavigationInnerBorderBrush", BuildLightInnerBorderBrush);
        lightResources.AddDeferred("NavigationBackgroundBrush", BuildLightBackgroundBrush);
        lightResources.AddDeferred("NavigationBrandIconBrush", BuildLightBrandIconBrush);
        lightResources.Add("NavigationBoxShadow0", BoxShadows.Parse("0 3 24 0  #0D000000"));
        lightResources.Add("NavigationBoxShadow1", BoxShadows.Parse("0 1 8 0 #26000000"));
        lightResources.AddDeferred("TreeViewSpliterBrush", BuildLightTreeViewSpliterBrush);
        lightResources.AddDeferred("NavigationDividerBrush", BuildLightDividerBrush);
        lightResources.AddDeferred("NavigationButtonHoverBackground", BuildLightButtonHoverBackground);
        lightResources.AddDeferred("ChevronStrokeBrush", BuildLightChevronStrokeBrush);
        lightResources.AddDeferred("NavigationItemTextForegroundBrush", BuildLightItemTextForegroundBrush);
        lightResources.AddDeferred("NavigationItemSelectedTextForegroundBrush", BuildLightItemSelectedTextForegroundBrush);
        lightResources.AddDeferred("NavigationItemHoverBackgroundBrush", BuildLightItemHoverBackgroundBrush);
        lightResources.AddDeferred("NavigationItemSelectedBackgroundBrush", BuildLightItemSelectedBackgroundBrush);
        resources.ThemeDictionaries.Add(ThemeVariant.Light, lightResources);

        var darkResources = new ResourceDictionary();
        ((IThemeVariantProvider)darkResources).Key = ThemeVariant.Dark;
        darkResources.AddDeferred("NavigationOuterBorderBrush", BuildDarkOuterBorderBrush);
        darkResources.AddDeferred("NavigationInnerBorderBrush", BuildDarkInnerBorderBrush);
        darkResources.AddDeferred("NavigationBackgroundBrush", BuildDarkBackgroundBrush);
        darkResources.AddDeferred("NavigationBrandIconBrush", BuildDarkBrandIconBrush);
        darkResources.Add("NavigationBoxShadow0", BoxShadows.Parse("0 3 24 -3 #21000000"));
        darkResources.Add("NavigationBoxShadow1", BoxShadows.Parse("0 1 8 0 #4D000000"));
        darkResources.AddDeferred("TreeViewSpliterBrush", BuildDarkTreeViewSpliterBrush);
        darkResources.AddDeferred("NavigationDividerBrush", BuildDarkDividerBrush);
        darkResources.AddDeferred("NavigationButtonHoverBackground", BuildDarkButtonHoverBackground);
        darkResources.AddDeferred("ChevronStrokeBrush", BuildDarkChevronStrokeBrush);
        darkResources.AddDeferred("NavigationItemTextForegroundBrush", BuildDarkItemTextForegroundBrush);
        darkResources.AddDeferred("NavigationItemSelectedTextForegroundBrush", BuildDarkItemSelectedTextForegroundBrush);
        darkResources.AddDeferred("NavigationItemHoverBackgroundBrush", BuildDarkItemHoverBackgroundBrush);
        darkResources.AddDeferred("NavigationItemSelectedBackgroundBrush", BuildDarkItemSelectedBackgroundBrush);
        resources.ThemeDictionaries.Add(ThemeVariant.Dark, darkResources);

        resources.AddDeferred("ImagePathToBitmapConverter", BuildImagePathToBitmapConverter);
        resources.AddDeferred("ChevronDown", BuildChevronDown);
        resources.AddDeferred("ChevronRight", BuildChevronRight);
        resources.Add("NavigationItemRightIconCss", "\n                .outlined { stroke: #999999; }\n                .filled { fill: #999999; }\n            ");
        resources.AddDeferred("NavigationItemTemplate", BuildNavigationItemTemplate);
        Resources = resources;

        Styles.Add(LoadSharedStyles());

        var navigationStyle = new Style(x => x.OfType<Navigation>());
        navigationStyle.Setters.Add(new Setter(Layoutable.WidthProperty, 232d));
        navigationStyle.Setters.Add(new Setter(Layoutable.MinWidthProperty, 232d));
        navigationStyle.Setters.Add(new Setter(Layoutable.MaxWidthProperty, 232d));
        var collapsedStyle = new Style(x => x.Nesting().Class(":collapsed"));
        collapsedStyle.Setters.Add(new Setter(Layoutable.WidthProperty, 48d));
        collapsedStyle.Setters.Add(new Setter(Layoutable.MinWidthProperty, 48d));
        collapsedStyle.Setters.Add(new Setter(Layoutable.MaxWidthProperty, 48d));
        navigationStyle.Children.Add(collapsedStyle);
        Styles.Add(navigationStyle);

        var treeViewStyle = new Style(x => x.OfType<TreeView>());
        treeViewStyle.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0x00FFFFFFu)));
        treeViewStyle.Setters.Add(new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate(BuildTreeViewTemplate)));
        Styles.Add(treeViewStyle);

        var treeViewItemStyle = new Style(x => x.OfType<TreeViewItem>());
        treeViewItemStyle.Setters.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("NavigationItemTextForegroundBrush")));
        treeViewItemStyle.Setters.Add(new Setter(TemplatedControl.TemplateProperty, CreateNavigationGroupTemplate()));
        var itemHoverStyle = new Style(x => x.Nesting().Class(":pointerover").Template().OfType<Border>().Name("PART_NavigationItemBackground"));
        itemHoverStyle.Setters.Add(new Setter(Border.BackgroundProperty, new DynamicResourceExtension("NavigationItemHoverBackgroundBrush")));
        treeViewItemStyle.Children.Add(itemHoverStyle);
        var itemSelectedBackgroundStyle = new Style(x => x.Nesting().Class(":selected").Template().OfType<Border>().Name("PART_NavigationItemBackground"));
        itemSelectedBackgroundStyle.Setters.Add(new Setter(Border.BackgroundProperty, new DynamicResourceExtension("NavigationItemSelectedBackgroundBrush")));
        treeViewItemStyle.Children.Add(itemSelectedBackgroundStyle);
        var itemSelectedForegroundStyle = new Style(x => x.Nesting().Class(":selected"));
        itemSelectedForegroundStyle.Setters.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("NavigationItemSelectedTextForegroundBrush")));
        treeViewItemStyle.Children.Add(itemSelectedForegroundStyle);
        Styles.Add(treeViewItemStyle);

        var chevronStyle = new Style(x => x.OfType<Path>().Name("ChevronPath").Class("expanded"));
        chevronStyle.Setters.Add(new Setter(Path.DataProperty, new DynamicResourceExtension("ChevronDown")));
        Styles.Add(chevronStyle);

        var selectedIconStyle = new Style(x => x.OfType<SvgControl>().Name("PART_NavigationItemIcon").Class("selected"));
        selectedIconStyle.Setters.Add(new Setter(SvgControl.CssProperty, new DynamicResourceExtension("IconCssThemeActive")));
        Styles.Add(selectedIconStyle);

        var rootGrid = new Grid();
        Content = rootGrid;
        rootGrid.Bind(StyledElement.DataContextProperty, new ReflectionBinding
        {
            RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(UserControl) }
        });

        var clipBorder = new Border
        {
            BorderThickness = new Thickness(0),
            CornerRadius = new CornerRadius(8),
            ClipToBounds = true
        };
        rootGrid.Children.Add(clipBorder);

        var blur = new BlurControl();
        clipBorder.Child = blur;

        var panelGrid = new Grid { RowDefinitions = new RowDefinitions("60,*") };
        blur.Content = panelGrid;
        panelGrid.Bind(Panel.BackgroundProperty, new DynamicResourceExtension("NavigationBackgroundBrush"));

        var expandedHeader = new Grid { Height = 60 };
        Grid.SetRow(expandedHeader, 0);
        expandedHeader.Bind(Visual.IsVisibleProperty, new ReflectionBinding("!IsCollapsed"));
        panelGrid.Children.Add(expandedHeader);

        var brandPanel = new StackPanel
        {
            Orientation = Orientation.Vertical,
            Margin = new Thickness(0, 22, 0, 0)
        };
        expandedHeader.Children.Add(brandPanel);

        var brandCanvas = new Canvas
        {
            Width = 137,
            Height = 16,
            VerticalAlignment = VerticalAlignment.Top
        };
        brandPanel.Children.Add(brandCanvas);

        var brandPath = new Path
        {
            Data = Geometry.Parse("m129.169 7.205 3.529-6.332h3.803l-5.682 10.062v4.521h-3.238v-4.502L121.855.873h3.826l3.488 6.332z, M117.1 3.58h-4.638v11.877h-3.217V3.58h-4.66V.873H117.1V3.58z, M95.219 15.456h3.217V.873h-3.217v14.583z, M80.85 12.768h2.59c1.255 0 1.778-.584 1.778-1.73V.873h3.216v10.729c0 2.23-1.441 3.895-4.158 3.895h-4.283c-2.716 0-4.158-1.665-4.158-3.895V.873h3.24v10.165c0 1.146.5 1.73 1.775 1.73z, M69.134 15.456H66.46c-.563 0-.731-.126-1.024-.542L59.42 6.476h-.126v8.98h-3.217V.873h2.57c.71 0 .71.08.898.332.105.19 5.704 7.898 6.268 8.791h.084V.873h3.237v14.583z, M38.702.873h10.74V3.58h-7.523v3.082h6.498v2.795h-6.498V12.6h7.48v2.856H38.702V.873z, M25.63 7.102h6.644l-.209 7.645a.552.552 0 0 1-.521.564s-4.222.248-7.67.248c-2.715.022-4.135-1.79-4.135-4.04v-6.71c0-2.249 1.42-4.062 4.136-4.042 3.761 0 7.48.147 7.48.147l-.021 2.688h-6.602c-1.254 0-1.776.583-1.776 1.727v5.647c0 1.147.522 1.751 1.776 1.73l4.387-.022.063-2.813-3.552-.145V7.102z, M13.057 15.456h-2.674c-.563 0-.73-.126-1.023-.542L3.343 6.476h-.126v8.98H0V.873h2.57c.71 0 .71.08.899.332.104.19 5.703 7.898 6.267 8.791h.084V.873h3.237v14.583z")
        };
        brandPath.Bind(Shape.FillProperty, new DynamicResourceExtension("NavigationBrandIconBrush"));
        brandCanvas.Children.Add(brandPath);

        var betaText = new TextBlock
        {
            VerticalAlignment = VerticalAlignment.Top,
            FontSize = 10,
            FontWeight = (FontWeight)450,
            LineHeight = 16,
            LetterSpacing = 1,
            HorizontalAlignment = HorizontalAlignment.Center
        };
        SetLocalizedText(betaText, "Navigation_BETA");
        betaText.Bind(Visual.IsVisibleProperty, new ReflectionBinding("IsBeta"));
        ApplyHeaderFont(betaText);
        brandPanel.Children.Add(betaText);

        var collapseToggle = new ToggleButton { Width = 228, Height = 60 };
        collapseToggle.Bind(ToggleButton.IsCheckedProperty, new ReflectionBinding("IsCollapsed") { Mode = BindingMode.TwoWay });
        collapseToggle.Bind(Visual.IsVisibleProperty, new ReflectionBinding("!IsCollapsed"));
        collapseToggle.Styles.Add(CreateToggleButtonStyle());
        expandedHeader.Children.Add(collapseToggle);

        var collapsedHeader = new Grid { Height = 60 };
        Grid.SetRow(collapsedHeader, 0);
        collapsedHeader.Bind(Visual.IsVisibleProperty, new ReflectionBinding("IsCollapsed"));
        panelGrid.Children.Add(collapsedHeader);

        var logoGrid = new Grid { RowDefinitions = new RowDefinitions("18,Auto,*") };
        collapsedHeader.Children.Add(logoGrid);

        var logoCanvas = new Canvas { Width = 24, Height = 24 };
        Grid.SetRow(logoCanvas, 1);
        logoGrid.Children.Add(logoCanvas);

        var logoPath = new Path
        {
            Data = StreamGeometry.Parse("M12.004 24C6.674 24 1.852 20.398.463 15.029a.89.89 0 0 1 .155-.764.88.88 0 0 1 .698-.344h5.99V5.767c0-.396.262-.744.641-.852.378-.11.784.05.99.388l6.005 9.802V9.169c0-.49.395-.886.881-.886H21.5C19.73 3.704 14.89.975 9.989 1.977c-4.24.866-7.479 4.34-8.06 8.646a.88.88 0 0 1-.993.758.885.885 0 0 1-.754-.997C.865 5.334 4.665 1.258 9.638.242c6.202-1.266 12.319 2.556 13.924 8.702a.888.888 0 0 1-.154.766.879.879 0 0 1-.698.344h-6.005v8.179a.879.879 0 0 1-1.631.464L9.067 8.895v5.911a.883.883 0 0 1-.881.886H2.523c1.76 4.595 6.604 7.334 11.52 6.33 4.158-.849 7.385-4.233 8.03-8.422a.883.883 0 0 1 1.007-.74c.48.075.81.528.736 1.011-.759 4.918-4.545 8.89-9.422 9.887-.801.163-1.601.242-2.39.242z")
        };
        logoPath.Bind(Shape.FillProperty, new DynamicResourceExtension("NavigationBrandIconBrush"));
        logoCanvas.Children.Add(logoPath);

        var expandToggle = new ToggleButton { Width = 44, Height = 60 };
        expandToggle.Bind(ToggleButton.IsCheckedProperty, new ReflectionBinding("!IsCollapsed") { Mode = BindingMode.TwoWay });
        expandToggle.Bind(Visual.IsVisibleProperty, new ReflectionBinding("IsCollapsed"));
        expandToggle.Styles.Add(CreateToggleButtonStyle());
        collapsedHeader.Children.Add(expandToggle);

        var contentGrid = new Grid
        {
            Name = "PART_Content",
            Margin = new Thickness(8, 0, 8, 9),
            RowDefinitions = new RowDefinitions("*,Auto")
        };
        nameScope.Register("PART_Content", contentGrid);
        Grid.SetRow(contentGrid, 1);
        panelGrid.Children.Add(contentGrid);

        var scrollView = new ScrollView { Margin = new Thickness(0, 24, 0, 24) };
        contentGrid.Children.Add(scrollView);

        var sectionsPanel = new StackPanel { Orientation = Orientation.Vertical };
        scrollView.Content = sectionsPanel;

        var profileSection = new Grid { RowDefinitions = new RowDefinitions("16,8,Auto") };
        profileSection.Bind(Visual.IsVisibleProperty, new ReflectionBinding("ShowProfile"));
        sectionsPanel.Children.Add(profileSection);

        var profileHeader = CreateHeaderText("ProfileHeaderText", new Thickness(8, 0, 8, 0));
        profileHeader.LineHeight = 16;
        Grid.SetRow(profileHeader, 0);
        profileSection.Children.Add(profileHeader);

        var profileList = CreateNavigationList(nameScope, "lvProfile", "VisibleProfileItems", new FuncDataTemplate<object>(BuildProfileItemTemplate));
        Grid.SetRow(profileList, 2);
        profileSection.Children.Add(profileList);

        var devicesSection = new Grid { RowDefinitions = new RowDefinitions("24,16,8,Auto") };
        devicesSection.Bind(Visual.IsVisibleProperty, new ReflectionBinding("ShowDevices"));
        sectionsPanel.Children.Add(devicesSection);

        var devicesHeader = CreateHeaderText("DevicesHeaderText", new Thickness(8, 0, 8, 0));
        devicesHeader.LineHeight = 16;
        Grid.SetRow(devicesHeader, 1);
        devicesSection.Children.Add(devicesHeader);

        var devicesTree = CreateNavigationTree(nameScope, "tvDevices", "VisibleDeviceItems");
        Grid.SetRow(devicesTree, 3);
        devicesSection.Children.Add(devicesTree);

        var devicesList = CreateNavigationList(nameScope, "lvDevices", "VisibleDeviceItems", new FuncDataTemplate<object>(BuildDeviceItemTemplate));
        Grid.SetRow(devicesList, 3);
        devicesList.Bind(Visual.IsVisibleProperty, new ReflectionBinding("IsCollapsed"));
        devicesSection.Children.Add(devicesList);

        var pairedDevicesSection = new Grid { RowDefinitions = new RowDefinitions("24,16,8,Auto") };
        pairedDevicesSection.Bind(Visual.IsVisibleProperty, new ReflectionBinding("ShowPairedDevices"));
        sectionsPanel.Children.Add(pairedDevicesSection);

        var pairedDevicesHeaderPanel = new StackPanel { Orientation = Orientation.Horizontal };
        Grid.SetRow(pairedDevicesHeaderPanel, 1);
        pairedDevicesSection.Children.Add(pairedDevicesHeaderPanel);

        var instantPairIcon = new SvgControl(new Uri("avares://BELDATIX.Controls/Composed/Navigation.axaml"))
        {
            Margin = new Thickness(8, 0, 8, 0),
            Path = "avares://BELDATIX.Controls/Assets/Icons/icon-instant-pair.svg",
            Width = 22,
            Height = 14,
            VerticalAlignment = VerticalAlignment.Center
        };
        instantPairIcon.Bind(SvgControl.CssProperty, new DynamicResourceExtension("IconCssThemeInactive"));
        pairedDevicesHeaderPanel.Children.Add(instantPairIcon);

        var pairedDevicesHeader = CreateHeaderText("PairedDevicesHeaderText", new Thickness(0, 2, 8, 0));
        pairedDevicesHeader.VerticalAlignment = VerticalAlignment.Center;
        pairedDevicesHeaderPanel.Children.Add(pairedDevicesHeader);

        var pairedDevicesTree = CreateNavigationTree(nameScope, "tvPairedDevices", "VisiblePairedDeviceItems");
        Grid.SetRow(pairedDevicesTree, 3);
        pairedDevicesSection.Children.Add(pairedDevicesTree);

        var pairedDevicesList = CreateNavigationList(nameScope, "lvPairedDevices", "VisiblePairedDeviceItems", new FuncDataTemplate<object>(BuildPairedDeviceItemTemplate));
        Grid.SetRow(pairedDevicesList, 3);
        pairedDevicesList.Bind(Visual.IsVisibleProperty, new ReflectionBinding("IsCollapsed"));
        pairedDevicesSection.Children.Add(pairedDevicesList);

        var appsSection = new Grid { RowDefinitions = new RowDefinitions("24,16,8,Auto") };
        appsSection.Bind(Visual.IsVisibleProperty, new ReflectionBinding("ShowApps"));
        sectionsPanel.Children.Add(appsSection);

        var appsHeader = CreateHeaderText("AppsHeaderText", new Thickness(8, 0, 8, 0));
        appsHeader.LineHeight = 16;
        Grid.SetRow(appsHeader, 1);
        appsSection.Children.Add(appsHeader);

        var appsList = CreateNavigationList(nameScope, "lvApps", "VisibleAppItems", new FuncDataTemplate<object>(BuildAppItemTemplate));
        Grid.SetRow(appsList, 3);
        appsSection.Children.Add(appsList);

        var footerPanel = new StackPanel { Orientation = Orientation.Vertical };
        Grid.SetRow(footerPanel, 1);
        contentGrid.Children.Add(footerPanel);

        var generalList = CreateNavigationList(nameScope, "lvGeneral", "VisibleGeneralItems", new FuncDataTemplate<object>(BuildGeneralItemTemplate));
        footerPanel.Children.Add(generalList);

        var soundItemGrid = new Grid();
        soundItemGrid.Bind(Visual.IsVisibleProperty, new ReflectionBinding("IsSoundItemVisible"));
        footerPanel.Children.Add(soundItemGrid);

        var soundItem = new ListItem { ShowIcon = true, IsHitTestVisible = false };
        soundItem.Bind(ListItem.TextProperty, new ReflectionBinding("SoundItemText"));
        soundItem.Bind(ListItem.IconPathProperty, new ReflectionBinding("SoundItemIconPath"));
        soundItemGrid.Children.Add(soundItem);

        var soundButton = new Button
        {
            HorizontalAlignment = HorizontalAlignment.Stretch,
            VerticalAlignment = VerticalAlignment.Stretch,
            IsHitTestVisible = true
        };
        soundButton.Styles.Add(CreateItemButtonStyle(new FuncControlTemplate(BuildSoundButtonTemplate)));
        soundButton.Flyout = CreateSoundDeviceFlyout();
        soundItemGrid.Children.Add(soundButton);

        var settingsItemGrid = new Grid();
        settingsItemGrid.Bind(Visual.IsVisibleProperty, new ReflectionBinding("IsSettingsItemVisible"));
        footerPanel.Children.Add(settingsItemGrid);

        var settingsItem = new ListItem { ShowIcon = true };
        settingsItem.Bind(ListItem.TextProperty, new ReflectionBinding("SettingsItemText"));
        settingsItem.Bind(ListItem.IconPathProperty, new ReflectionBinding("SettingsItemIconPath"));
        settingsItem.Bind(ListItem.ShowNotificationProperty, new ReflectionBinding("IsAttentionNeededForSettings"));
        settingsItemGrid.Children.Add(settingsItem);

        var settingsButton = new Button
        {
            HorizontalAlignment = HorizontalAlignment.Stretch,
            VerticalAlignment = VerticalAlignment.Stretch,
            IsHitTestVisible = true
        };
        settingsButton.Bind(Button.CommandProperty, new ReflectionBinding("SettingsClickedCommand"));
        settingsButton.Bind(Button.CommandParameterProperty, new ReflectionBinding("SettingsClickedCommandParameter"));
        settingsButton.Styles.Add(CreateItemButtonStyle(new FuncControlTemplate(BuildSettingsButtonTemplate)));
        settingsItemGrid.Children.Add(settingsButton);

        var outerBorder = new Border
        {
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(8),
            ClipToBounds = true
        };
        outerBorder.Bind(Border.BorderBrushProperty, new DynamicResourceExtension("NavigationOuterBorderBrush"));
        outerBorder.Bind(Border.BoxShadowProperty, new DynamicResourceExtension("NavigationBoxShadow0"));
        rootGrid.Children.Add(outerBorder);

        var innerBorder = new Border
        {
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(7),
            Margin = new Thickness(1)
        };
        innerBorder.Bind(Border.BorderBrushProperty, new DynamicResourceExtension("ColorShadesWhite20"));
        innerBorder.Bind(Border.BoxShadowProperty, new DynamicResourceExtension("NavigationBoxShadow1"));
        rootGrid.Children.Add(innerBorder);

        NameScope.SetNameScope(this, nameScope);
        nameScope.Complete();
    }

    private Flyout CreateSoundDeviceFlyout()
    {
        // Opens beside the footer's sound button, aligned to its right edge and bottom.
        var flyout = new Flyout { Placement = PlacementMode.RightEdgeAlignedBottom };
        flyout.FlyoutPresenterClasses.Add("TransparentFlyout");

        var overlay = new Overlay
        {
            Padding = new Thickness(12),
            MinWidth = 248
        };
        flyout.Content = overlay;

        // Rows: output title (19), gap (12), output list (*), gap (16), divider (1), gap (16),
        // input title (19), gap (12), input list (*); only even rows hold controls.
        var soundDevicesGrid = new Grid { RowDefinitions = new RowDefinitions("19,12,*,16,1,16,19,12,*") };
        overlay.Content = soundDevicesGrid;

        var outputTitle = new TextBlock();
        Grid.SetRow(outputTitle, 0);
        SetLocalizedText(outputTitle, "Navigation_OUTPUT");
        outputTitle.Classes.Add("ControlPanelSettingTitle");
        soundDevicesGrid.Children.Add(outputTitle);

        var outputList = new ListView { ItemTemplate = new FuncDataTemplate<object>(BuildOutputSoundDeviceItemTemplate) };
        Grid.SetRow(outputList, 2);
        outputList.Bind(ItemsControl.ItemsSourceProperty, new ReflectionBinding("OutputSoundDeviceItems"));
        // TwoWay so a device picked in the flyout is written back to
        // SelectedOutputSoundDeviceItem.
        outputList.Bind(SelectingItemsControl.SelectedItemProperty, new ReflectionBinding("SelectedOutputSoundDeviceItem") { Mode = BindingMode.TwoWay });
        soundDevicesGrid.Children.Add(outputList);

        var divider = new Grid { Height = 1 };
        Grid.SetRow(divider, 4);
        divider.Bind(Panel.BackgroundProperty, new DynamicResourceExtension("NavigationDividerBrush"));
        soundDevicesGrid.Children.Add(divider);

        var inputTitle = new TextBlock();
        Grid.SetRow(inputTitle, 6);
        SetLocalizedText(inputTitle, "Navigation_INPUT");
        inputTitle.Classes.Add("ControlPanelSettingTitle");
        soundDevicesGrid.Children.Add(inputTitle);

        var inputList = new ListView { ItemTemplate = new FuncDataTemplate<object>(BuildInputSoundDeviceItemTemplate) };
        Grid.SetRow(inputList, 8);
        inputList.Bind(ItemsControl.ItemsSourceProperty, new ReflectionBinding("InputSoundDeviceItems"));
        inputList.Bind(SelectingItemsControl.SelectedItemProperty, new ReflectionBinding("SelectedInputSoundDeviceItem") { Mode = BindingMode.TwoWay });
        soundDevicesGrid.Children.Add(inputList);

        return flyout;
    }

    /// <summary>
    /// Registering the list in the shared scope lets it be found by name after Complete. Handling
    /// both direct and bubbled events means the handlers also receive SelectionChanged and Tapped
    /// raised by elements inside the list.
    /// </summary>
    private ListView CreateNavigationList(NameScope nameScope, string name, string itemsPath, IDataTemplate itemTemplate)
    {
        var listView = new ListView { Name = name, ItemTemplate = itemTemplate };
        nameScope.Register(name, listView);
        listView.Bind(ItemsControl.ItemsSourceProperty, new ReflectionBinding(itemsPath));
        listView.AddHandler(SelectingItemsControl.SelectionChangedEvent, OnSelectionChanged, RoutingStrategies.Direct | RoutingStrategies.Bubble);
        listView.AddHandler(InputElement.TappedEvent, OnItemTapped, RoutingStrategies.Direct | RoutingStrategies.Bubble);
        return listView;
    }

    /// <summary>
    /// Trees take their item template from the NavigationItemTemplate resource and are hidden
    /// whenever IsCollapsed is true, leaving the matching flat list in view.
    /// </summary>
    private TreeView CreateNavigationTree(NameScope nameScope, string name, string itemsPath)
    {
        var treeView = new TreeView { Name = name };
        nameScope.Register(name, treeView);
        treeView.Bind(ItemsControl.ItemsSourceProperty, new ReflectionBinding(itemsPath));
        treeView.Bind(ItemsControl.ItemTemplateProperty, new DynamicResourceExtension("NavigationItemTemplate"));
        // Subscribes through the CLR event, so only the tree's own SelectionChanged reaches the
        // handler.
        treeView.SelectionChanged += OnSelectionChanged;
        treeView.Bind(Visual.IsVisibleProperty, new ReflectionBinding("!IsCollapsed"));
        return treeView;
    }

    private TextBlock CreateHeaderText(string textPath, Thickness margin)
    {
        var textBlock = new TextBlock
        {
            Margin = margin,
            FontSize = 12,
            FontWeight = (FontWeight)450,
            LetterSpacing = 0.4
        };
        textBlock.Bind(TextBlock.TextProperty, new ReflectionBinding(textPath));
        // Section headers disappear in the collapsed 48-wide layout.
        textBlock.Bind(Visual.IsVisibleProperty, new ReflectionBinding("!IsCollapsed"));
        ApplyHeaderFont(textBlock);
        return textBlock;
    }

    private void ApplyHeaderFont(TextBlock textBlock)
    {
        // If RBNo31 is missing or is not a FontFamily, the inherited font stays.
        if (FindStaticResource("RBNo31") is FontFamily fontFamily)
        {
            textBlock.FontFamily = fontFamily;
        }
        textBlock.Bind(TextBlock.ForegroundProperty, new DynamicResourceExtension("GlobalHeaderTextColor"));
    }

    private object? FindStaticResource(string key)
    {
        // Searches this control's resource tree first, then the application's resources; yields
        // null if neither has the key.
        return this.TryFindResource(key, out var value) ? value : Application.Current?.FindResource(key);
    }

    private static void SetLocalizedText(TextBlock textBlock, string key)
    {
        // ProvideValue is called without a service provider; a binding result keeps the text live,
        // while any other value is set once as a string.
        var value = new LocalizerExtension(key).ProvideValue(null!);
        if (value is BindingBase binding)
        {
            textBlock.Bind(TextBlock.TextProperty, binding);
        }
        else
        {
            textBlock.Text = value as string ?? value?.ToString();
        }
    }

    private static Style CreateToggleButtonStyle()
    {
        // Gives the toggle a transparent background and keeps it transparent on pointer-over, so
        // the header toggles show no fill.
        var style = new Style(x => x.OfType<ToggleButton>());
        style.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0x00FFFFFFu)));
        var pointerOverStyle = new Style(x => x.Nesting().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"));
        pointerOverStyle.Setters.Add(new Setter(ContentPresenter.BackgroundProperty, new ImmutableSolidColorBrush(0x00FFFFFFu)));
        style.Children.Add(pointerOverStyle);
        return style;
    }

    private static Style CreateItemButtonStyle(IControlTemplate template)
    {
        var style = new Style(x => x.OfType<Button>());
        style.Setters.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));
        style.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("InteractableTransparent")));
        style.Setters.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(0)));
        style.Setters.Add(new Setter(Layoutable.MarginProperty, new Thickness(0)));
        style.Setters.Add(new Setter(TemplatedControl.TemplateProperty, template));
        // Hover targets the PART_Background border inside the supplied template, so that template
        // needs a Border with this name.
        var pointerOverStyle = new Style(x => x.Nesting().Class(":pointerover").Descendant().OfType<Border>().Name("PART_Background"));
        pointerOverStyle.Setters.Add(new Setter(Border.BackgroundProperty, new DynamicResourceExtension("NavigationButtonHoverBackground")));
        style.Children.Add(pointerOverStyle);
        return style;
    }
}
