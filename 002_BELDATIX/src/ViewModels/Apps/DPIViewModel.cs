/*
 * Shows the current DPI level and its color for one device. Create reads the selected DPI entry
 * from the device's stored sensor settings and seeds the view model, returning null when no valid
 * selection exists. While active, DPI change broadcasts update level or color, and connection
 * broadcasts toggle visibility, each only when the message's base id matches the one captured at
 * creation.
 */
using System;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Messages;
using BELDATIX.Models.Storages;
using BELDATIX.Common.Messages.General;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Apps
{
    public partial class DPIViewModel : ObservableRecipient
    {
        [ObservableProperty]
        private bool _isDisplayDPIView;

        [ObservableProperty]
        private int? _dpiLevel;

        [ObservableProperty]
        private Color? _dpiColor;

        /// <summary>
        /// Assigned only through Create; every incoming message is filtered against it.
        /// </summary>
        private ulong? _baseId;


        public DPIViewModel()
        {
            // In the designer, sample values show a visible blue indicator at 1600.
            if (Design.IsDesignMode)
            {
                IsDisplayDPIView = true;
                DpiColor = Colors.Blue;
                DpiLevel = 1600;
            }
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            WeakReferenceMessenger.Default.Register<DPIChangedMessage>(
                this,
                (_, message) =>
                {
                    if (message.BaseId == _baseId)
                    {
                        // Each field is applied only when present, so a message carrying just a
                        // color keeps the current level, and the reverse.
                        if (message.DpiLevel != null || message.DpiColor != null)
                        {
                            if (message.DpiLevel != null)
                            {
                                DpiLevel = message.DpiLevel;
                            }

                            if (message.DpiColor != null)
                            {
                                DpiColor = message.DpiColor;
                            }
                        }
                    }
                });

            WeakReferenceMessenger.Default.Register<WirelessDeviceConnectedMessage>(
                this,
                (_, message) =>
                {
                    (var baseId, var isConnected) = message.Value;
                    // The connection flag drives visibility directly: disconnecting hides the view
                    // and reconnecting shows it.
                    if (baseId == _baseId)
                    {
                        IsDisplayDPIView = isConnected;
                    }
                });
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();

            WeakReferenceMessenger.Default.Unregister<DPIChangedMessage>(this);
            WeakReferenceMessenger.Default.Unregister<WirelessDeviceConnectedMessage>(this);
        }

        public static DPIViewModel Create(DeviceInformation deviceInfo)
        {
            // Takes the first sensor storage entry found among the device's storages.
            var sensorStorageData = StorageCenter.Instance.GetDeviceStorage(deviceInfo).AllStorages.OfType<Models.Storages.Sensor.SensorStorageData>().FirstOrDefault();
            // Guards against missing data and an out-of-range selection; with 3 DPI items, index 3
            // or -1 returns null instead of throwing.
            if (sensorStorageData == null || sensorStorageData.DpiLevelItems == null ||
                sensorStorageData.DpiLevelItemsSelectedIndex < 0 || sensorStorageData.DpiLevelItemsSelectedIndex >= sensorStorageData.DpiLevelItems.Count)
            {
                return null;
            }

            var currentDpiItem = sensorStorageData.DpiLevelItems[sensorStorageData.DpiLevelItemsSelectedIndex];

            // The selected item's X becomes the DPI level, and initial visibility follows whether
            // the device is alive.
            return new DPIViewModel()
            {
                _baseId = deviceInfo.BaseId,
                IsDisplayDPIView = CommonUtils.IsDeviceAlive(deviceInfo),
                DpiLevel = currentDpiItem.X,
                DpiColor = currentDpiItem.Color
            };
        }
    }
}
