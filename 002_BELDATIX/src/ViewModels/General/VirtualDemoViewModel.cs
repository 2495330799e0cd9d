/*
 * Builds a catalog of virtual demo devices, grouped by product category, with a featured row and a
 * category filter. Loading starts from the constructor on a background task. It asks the
 * CommunicationHubManager for virtual devices, groups them, and posts the finished collections to
 * the UI thread in one batch. The category filter then toggles item visibility without reloading.
 * Language changes are applied only while the view model is active. If the hub service restarts
 * and no devices were loaded yet, loading runs again.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunicationHub;
using BELDATIX.Assets.Languages;
using BELDATIX.Common.Device;
using BELDATIX.Commons;
using BELDATIX.Extensions;
using Serilog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Threading;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages.Services;
using Splat;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.General;

public partial class VirtualDemoViewModel : ObservableRecipient
{
    public string FilterTitle => Resources.Filter;
    // Image Data
    [ObservableProperty] private bool _isInitialized;
    /// <summary>
    /// Stays null until loading finishes; language refresh checks for null because of this.
    /// </summary>
    [ObservableProperty] private VirtualItemsViewModel? _featuredProducts;
    [ObservableProperty] private ObservableCollection<VirtualItemsViewModel> _categoriesProducts = new();
    /// <summary>
    /// An empty collection here is what the service-restart handler treats as "not loaded yet", so
    /// a failed load gets retried on the next restart.
    /// </summary>
    [ObservableProperty] private ObservableCollection<DeviceInformation> _virtualDevicesInfo = new();

    // Categories Filter
    [ObservableProperty] private ObservableCollection<CategoryItem> _categories = new();
    /// <summary>
    /// Selected filter categories; an empty list means no filter and every group is shown.
    /// </summary>
    private List<ProductCategory> _currentSelectedCateories = new();

    public VirtualDemoViewModel()
    {
        // Loading runs off the UI thread after a 150 ms wait, so the constructor returns before
        // any device query happens.
        Task.Run(async () =>
        {
            await Task.Delay(150);
            await InitVirtualDevicesAsync();
        });

        // This registration is made on WeakReferenceMessenger.Default, which is also
        // ObservableRecipient's default Messenger. base.OnDeactivated unregisters this recipient
        // from it, which removes this handler too.
        RegisterServiceRestartNotification();
    }
    // === EVENTS === //
    [RelayCommand]
    private void SelectCategory(ProductCategory category)
    {
        // Toggles the category. For example, selecting Mouse and then Keyboard shows both groups.
        // Deselecting both empties the list, which falls into the reset branch.
        if (_currentSelectedCateories.Contains(category))
            _currentSelectedCateories.Remove(category);
        else
            _currentSelectedCateories.Add(category);

        if (_currentSelectedCateories.Count == 0)
        {
            foreach (var item in CategoriesProducts)
                item.IsVisibility = true;

            foreach (var item in Categories)
                item.IsSelected = false;
        }
        else
        {
            foreach (var item in CategoriesProducts)
                item.IsVisibility = _currentSelectedCateories.Contains(item.Category);

            foreach (var item in Categories)
                item.IsSelected = _currentSelectedCateories.Contains(item.Category);
        }
    }

    private void LocalizationManager_LanguageChanged()
    {
        // Changes are posted to the UI thread, so bound properties update there whatever thread
        // raises LanguageChanged.
        Dispatcher.UIThread.Post(() =>
        {
            OnPropertyChanged(nameof(FilterTitle));
            if(FeaturedProducts != null)
                FeaturedProducts.Title = Resources.FeaturedProductsTitle;
            foreach (var item in Categories)
                item.Name = GetCategoryDisplayName(item.Category);
            foreach (var item in CategoriesProducts)
                item.Title = GetCategoryDisplayName(item.Category).ToUpper();
        });
    }     
    // === EVENTS === //

    // === COVERAGE METHODS === //

    protected override void OnActivated()
    {
        base.OnActivated();
        // Refreshes texts right away, so a language switch made while inactive is shown before
        // subscribing.
        LocalizationManager_LanguageChanged();
        LocalizationManager.LanguageChanged += LocalizationManager_LanguageChanged;
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        LocalizationManager.LanguageChanged -= LocalizationManager_LanguageChanged;
    }
    // === COVERAGE METHODS === //

    // === PRIVATE METHODS === //
    private List<DeviceInformation> GetVirtualDevices()
    {
        var products = new List<Products>();
        // Duplicate enum values are skipped by the Contains check. Unknown, products without front
        // support, and unlaunched products are excluded too.
        foreach (Products prod in Enum.GetValues(typeof(Products)))
        {
            if (!prod.IsFrontSupported()
                || prod == Products.Unknown
                || products.Contains(prod)
                || !VirtualProductResources.IsProductLaunched(prod))
                continue;

            products.Add(prod);
        }
        var deviceList =  new List<DeviceInformation>();
        var virtualDeviceList = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>().GetVirtualDeviceList(products);
        if (virtualDeviceList is not null)
        {
            for (var i = 0; i < virtualDeviceList.Value.ResponseLength; i++)
            {
                var devInfo = virtualDeviceList.Value.Response(i);
                // Entries that are null or have a DeviceId that doesn't parse as ulong are dropped
                // silently.
                if (devInfo is not null && ulong.TryParse(devInfo.Value.DeviceId, out var devId))
                {
                    var item = new DeviceInformation(devId, devInfo.Value);
                    deviceList.Add(item);
                }
            }
        }

        var testItem = new DeviceInformation(43215717836080179, 1008, 2241, ProductCategory.Gamepad, Products.ClutchTachi, CountryCode.Unknown, SKUColor.BlackBlack , new List<BELDATIX.Common.Device.Enums.ConfigFeature>{BELDATIX.Common.Device.Enums.ConfigFeature.Lights, BELDATIX.Common.Device.Enums.ConfigFeature.Settings, BELDATIX.Common.Device.Enums.ConfigFeature.Calibration, BELDATIX.Common.Device.Enums.ConfigFeature.Buttons},isVirtualDevice: true);
        // DistinctBy keeps the first device for each display name. After the descending sort, that
        // is the one with the highest DeviceModel value.
        var deviceListFiltered = deviceList.OrderByDescending(x => x.DeviceModel).DistinctBy(x => x.DeviceModel.GetDisplayName()).ToList();
        deviceListFiltered.Add(testItem);
        return deviceListFiltered;
    }
    
    private string GetCategoryDisplayName(ProductCategory category)
    {
        switch (category)
        {
            case ProductCategory.Keyboard:
                return Resources.Keyboards;
            case ProductCategory.Mouse:
                return Resources.Mice;
            case ProductCategory.Headset:
                return Resources.Headsets;
            case ProductCategory.Microphone:
                return Resources.Microphones;
            case ProductCategory.Gamepad:
                return Resources.Gamepads;
            default:
                // Categories without a localized resource fall back to the uppercased enum name.
                return category.ToString().ToUpper();
        }
    }

    private async Task InitVirtualDevicesAsync()
    {
        try
        {
            var virtualDevices = GetVirtualDevices();
            // Groups are sorted by category enum value. The query is lazy, and it is enumerated
            // three times over the same device list.
            var groupedByCategory = virtualDevices.GroupBy(x => x.Category).OrderBy(g => g.Key);
            // A set of device models flagged as new, passed to each item group so it can mark
            // them.
            var newProductsHashSet = groupedByCategory 
                .SelectMany(category => category
                    .Select(x => x.DeviceModel)
                    .Where(x => VirtualProductResources.IsNewProduct(x))).ToHashSet();
            // Featured products
            var featuredDevices = VirtualProductResources.FeaturedTarget
                .SelectMany(targetModel => virtualDevices.Where(x => x.DeviceModel == targetModel));
            
            var featuredProducts = VirtualItemsViewModel.Create(
                Resources.FeaturedProductsTitle,
                featuredDevices,
                newProductsHashSet,
                ProductCategory.Unknown);
            var categoriesProducts = groupedByCategory
                .Select(category => VirtualItemsViewModel.Create(
                    GetCategoryDisplayName(category.Key).ToUpper(),
                    category,
                    newProductsHashSet,
                    category.Key));
            var virtualDevicesInfo = new ObservableCollection<DeviceInformation>(virtualDevices);
            // Materializing here runs VirtualItemsViewModel.Create once per category, before
            // anything reaches the UI thread.
            var categoriesProductsObservable = new ObservableCollection<VirtualItemsViewModel>(categoriesProducts);
            var filterdCategories = groupedByCategory.Select(category => new CategoryItem
            {
                Name = GetCategoryDisplayName(category.Key),
                Category = category.Key,
                IconPath = category.Key.GetSvgPath()
            });
            var filteredCategoriesObservable = new ObservableCollection<CategoryItem>(filterdCategories);
            await Task.Delay(50);
            // All collections are assigned together on the UI thread. IsInitialized is set last,
            // after the data is in place.
            Dispatcher.UIThread.Post(() =>
            {
                FeaturedProducts = featuredProducts;
                CategoriesProducts = categoriesProductsObservable;
                VirtualDevicesInfo = virtualDevicesInfo;
                Categories = filteredCategoriesObservable;
                IsInitialized = true;
            });
        }
        catch (Exception e)
        {
            Log.Error(e, "Failed to load virtual devices.");
            // IsInitialized becomes true even on failure, and the collections keep their previous
            // values.
            Dispatcher.UIThread.Post(() => { IsInitialized = true; });
        }
    }

    private void RegisterServiceRestartNotification()
    {
        WeakReferenceMessenger.Default.Register<ManagerConnectionStateChangedMessage>(this, (r, m) =>
        {
            var (manager, isRestart) = m.Value;
            // Reloads only for a restart of the hub manager, and only while no devices are loaded.
            if (manager is CommunicationHubManager && isRestart && VirtualDevicesInfo.Count == 0)
                InitVirtualDevicesAsync(); // fire & forget
        });
    }
    // === PRIVATE METHODS === //
}

// CATEGORY FILTER //
public partial class CategoryItem : ObservableRecipient
{
    /// <summary>
    /// Localized display name, rewritten on each language change.
    /// </summary>
    [ObservableProperty] private string _name;
    [ObservableProperty] private bool _isSelected;
    /// <summary>
    /// The key that SelectCategory compares against the selected list to set IsSelected.
    /// </summary>
    [ObservableProperty] private ProductCategory _category;
    [ObservableProperty] private string _iconPath;
}
// CATEGORY FILTER //
