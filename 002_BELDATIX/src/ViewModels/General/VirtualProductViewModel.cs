/*
 * Shows the virtual device page for one DeviceInformation. On activation it sends a DeviceMessage
 * request on the channel keyed by DeviceInfo.BaseId and uses the Device it gets back, if a
 * receiver replies with one. Otherwise it waits, then builds a new Device on the UI thread.
 * ApplyDevice then publishes the device to the header and exposes its content view model.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Common.Device;
using BELDATIX.Devices;
using BELDATIX.Messages;
using BELDATIX.Messages.General;
using System;
using System.Threading.Tasks;
using Avalonia.Threading;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.General
{
    public partial class VirtualProductViewModel : ObservableRecipient
    {
        [ObservableProperty]
        private DeviceInformation _deviceInfo;

        [ObservableProperty]
        private Device _virtualDevice;

        [ObservableProperty]
        private object _contentViewModel;

        protected override void OnActivated()
        {
            base.OnActivated();
            // Create sets DeviceInfo, and it must be set before activation, or no device is ever
            // loaded.
            if (DeviceInfo == null) return;
            var response = WeakReferenceMessenger.Default.Send(new DeviceMessage(), DeviceInfo.BaseId);
            if (response.HasReceivedResponse && response.Response != null)
            {
                ApplyDevice(response.Response);
            }
            else
            {
                // This call is not awaited: OnActivated returns at once and the device appears
                // after the delay.
                InitializeDeviceOnUIThreadAsync(DeviceInfo);
            }
        }

        private async Task InitializeDeviceOnUIThreadAsync(DeviceInformation info)
        {
            try
            {
                await Task.Delay(500);
                // An activation in the meantime may have built the device already: it is taken then.
                var device = await Dispatcher.UIThread.InvokeAsync(() => WeakReferenceMessenger.Default.Send(new DeviceMessage(), info.BaseId) is { HasReceivedResponse: true } existing
                    ? existing.Response : new Device(info), DispatcherPriority.Background);
                // Any exception raised while building or applying the device is caught below and
                // ignored, so the page then stays without content.
                ApplyDevice(device);
            }
            catch (Exception)
            {
            }
        }

        private void ApplyDevice(Device device)
        {
            VirtualDevice = device;
            // VirtualDevice is assigned before the header message goes out, and ContentViewModel
            // is assigned only after it.
            WeakReferenceMessenger.Default.Send(new VirtualDeviceHeaderInitMessage { Device = VirtualDevice });
            ContentViewModel = VirtualDevice.ContentViewModel;
        }

        public static VirtualProductViewModel Create(DeviceInformation info)
        {
            return new VirtualProductViewModel
            {
                DeviceInfo = info
            };
        }
    }
}
