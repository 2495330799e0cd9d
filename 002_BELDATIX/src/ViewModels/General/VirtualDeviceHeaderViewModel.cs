/*
 * Holds the header state of a virtual device page: the device, its product, the SKU options, the
 * selected option and the buy-now label. Create turns SKU colours into options and sets a starting
 * selection. After that, each change of selection is broadcast on the default weak reference
 * messenger, and so is a back request. While the view model is active it refreshes the buy-now
 * text on every language change, and BuyNow opens a product page through the operating system
 * shell.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Assets.Languages;
using BELDATIX.Commons;
using BELDATIX.Devices;
using BELDATIX.Messages.General;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;

namespace BELDATIX.ViewModels.General
{
    public partial class VirtualDeviceHeaderViewModel : ObservableRecipient
    {
        [ObservableProperty]
        private Device _currentDevice;

        [ObservableProperty]
        private CommunicationHub.Products _product;

        [ObservableProperty]
        private SKUOption _selectedSku;

        [ObservableProperty]
        private ObservableCollection<SKUOption> _supportedSKUs;

        [ObservableProperty]
        private bool _isBuyNowButtonVisible;

        [ObservableProperty]
        private string _buyNowText;

        protected override void OnActivated()
        {
            base.OnActivated();
            // OnDeactivated removes this handler again; without that, the event would still point
            // at this instance after deactivation.
            LocalizationManager.LanguageChanged += LocalizationManager_LanguageChanged;
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            LocalizationManager.LanguageChanged -= LocalizationManager_LanguageChanged;
        }

        private void LocalizationManager_LanguageChanged()
        {
            // BuyNowText is assigned only here, so it is filled in when the language changes.
            BuyNowText = Resources.BuyNow;
        }

        [RelayCommand]
        public void Back()
        {
            WeakReferenceMessenger.Default.Send(new VirtualDeviceBackRequestedMessage());
        }

        [RelayCommand]
        public void BuyNow(CommunicationHub.Products product)
        {
            // A product with no entry in ProductLinks falls back to the general shop link.
            var link = VirtualProductResources.ProductLinks.TryGetValue(product, out var url)
                ? url
                : "https://shop.example/collections/all";

            // UseShellExecute set to true makes the shell open the URL in the default browser
            // instead of running it as an executable.
            Process.Start(new ProcessStartInfo
            {
                FileName = link,
                UseShellExecute = true
            });
        }

        partial void OnSelectedSkuChanged(SKUOption oldValue, SKUOption newValue)
        {
            // Create's first assignment has a null old value, so setting the initial selection
            // sends no message; only later user changes are reported.
            if (oldValue == null || newValue == null) return;
            WeakReferenceMessenger.Default.Send(new VirtualDeviceSkuChangedMessage(CurrentDevice, newValue.SKU));
        }

        public static VirtualDeviceHeaderViewModel Create(Device device,
                                                          CommunicationHub.Products product,
                                                          ReadOnlyCollection<CommunicationHub.SKUColor> skuColors,
                                                          int defaultIndex)
        {
            var skuOptions = new ObservableCollection<SKUOption>(skuColors.Select(x => VirtualProductResources.GetSKUOption(x)));
            // A defaultIndex outside the range falls back to 0, so 5 with three options selects
            // the first option; skuColors must therefore hold at least one entry.
            return new VirtualDeviceHeaderViewModel
            {
                CurrentDevice = device,
                Product = product,
                SupportedSKUs = skuOptions,
                SelectedSku = skuOptions[defaultIndex >= 0 && defaultIndex < skuOptions.Count ? defaultIndex : 0]
            };
        }
    }
}
