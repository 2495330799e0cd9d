/*
 * Builds the tiles for a product list and turns a tile selection into a navigation request. Create
 * maps each DeviceInformation to a ProductItem with a display name, a demo image, a "new" flag and
 * a tile size. The size comes from the device's own category. The list's category only decides
 * whether every tile is enlarged. Selecting a tile sends NavigationShellVirtualProductMessage
 * carrying that tile's DeviceInformation, and the navigation shell acts on it.
 */
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Common.Device;
using BELDATIX.Controls.Commons;
using BELDATIX.Extensions;
using BELDATIX.Messages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.General
{
    public partial class VirtualItemsViewModel : ObservableRecipient
    {
        [ObservableProperty]
        private string _title = "Title";

        [ObservableProperty]
        private ObservableCollection<ProductItem> _products = new();

        [ObservableProperty]
        private bool _isVisibility = true;

        [ObservableProperty]
        private ProductCategory _category = ProductCategory.Unknown;

        public VirtualItemsViewModel()
        {
            // Only the designer sees these two sample tiles; at run time Products keeps its empty
            // initial collection until Create replaces it.
            if (Avalonia.Controls.Design.IsDesignMode)
            {
                Products = new ObservableCollection<ProductItem>
                {
                    new()
                    {
                        Name = "Product 1",
                        Image = Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/KEY_104_US.png")),
                        IsNew = true
                    },
                    new()
                    {
                        Name = "Product 2",
                        Image = Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Headsets/Cloud3/BlackBlack.png")),
                        IsNew = false
                    }
                };
            }
        }

        /// <summary>
        /// Opening a tile asks the navigation shell to show that product's virtual device page.
        /// </summary>
        [RelayCommand]
        private void SelectProduct(ProductItem product)
        {
            // The tile's DeviceInformation is the only data passed on, so the receiver must
            // resolve everything else from it.
            WeakReferenceMessenger.Default.Send(new NavigationShellVirtualProductMessage { DeviceInfo = product.DeviceInformation });
        }

        /// <summary>
        /// Products is built before Category is assigned, so InitProducts receives the category as
        /// a parameter and does not read the property.
        /// </summary>
        public static VirtualItemsViewModel Create(string title, IEnumerable<DeviceInformation> devicesInfo, HashSet<Products> newProducts, ProductCategory category)
        {
            return new VirtualItemsViewModel
            {
                Title = title,
                Products = InitProducts(devicesInfo, newProducts, category),
                Category = category
            };
        }

        private static ObservableCollection<ProductItem> InitProducts(IEnumerable<DeviceInformation> devicesInfo, HashSet<Products> newProducts, ProductCategory category)
        {
            // The ObservableCollection constructor enumerates the Select once, so every
            // ProductItem is built here and not on each later enumeration.
            return new ObservableCollection<ProductItem>(devicesInfo.Select(device =>
            {
                var config = device.DeviceModel.GetGeneralConfiguration();
                // The size uses the device's own category, while the category parameter only
                // controls the scaling below.
                var (baseWidth, baseHeight) = GetProductItemSize(device.Category);

                double width = baseWidth;
                double height = baseHeight;

                // With Unknown, for example a mixed list, a keyboard tile of 300 by 156 becomes
                // 330 by 171.6.
                if (category == ProductCategory.Unknown)
                {
                    // Scale width and height
                    width *= 1.1;
                    height *= 1.1;
                }

                // The image is requested at the truncated integer height, so 171.6 asks for 171
                // and 156 asks for 156; IsNew is true when newProducts contains the device's
                // model.
                return new ProductItem
                {
                    DeviceInformation = device,
                    Name = device.DeviceModel.GetDisplayName(),
                    Image = config.GetVirtualDemoImage((int)height),
                    IsNew = newProducts.Contains(device.DeviceModel),
                    Width = width,
                    Height = height
                };
            }));
        }

        /// <summary>
        /// Every category shares the height 156; Keyboard, Dongle3in1 and any unlisted category all
        /// get the default 300 width.
        /// </summary>
        private static (double Width, double Height) GetProductItemSize(ProductCategory category) => category switch
        {
            ProductCategory.Keyboard => (300, 156),
            ProductCategory.Headset => (186, 156),
            ProductCategory.Mouse => (203, 156),
            ProductCategory.MousePad => (153, 156),
            ProductCategory.Dongle3in1 => (300, 156),
            _ => (300, 156)
        };
    }
}
