/*
 * Abstract base for preview view models; each one redraws its preview image for a given SKU color
 * and device.
 */
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Common.Device;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels
{
    public abstract class PreviewViewModelBase : ObservableRecipient
    {
        public abstract void UpdatePreviewImage(SKUColor skuColor, DeviceInformation deviceInfo);
    }
}
