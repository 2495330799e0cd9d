/*
 * Holds one device's saved state: identity fields plus a list of per-feature storages, one built
 * from each supported feature of the device. Init fills a new record straight at version 2, while
 * the UpgradeVersion methods bring older saved records up one version at a time.
 */
using System.Collections.ObjectModel;
using System.Linq;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Common;
using BELDATIX.Common.Device;
using BELDATIX.Common.Device.Enums;
using BELDATIX.Extensions;

namespace BELDATIX.Models.Storages
{
    public class DeviceStorageData
    {
        public ObservableCollection<IStorage> AllStorages { get; set; } = new();
        public bool IsVirtualDevice { get; set; }
        public string? DeviceId { get; set; }
        public string? DeviceDisplayName { get; set; }
        public int? Version { get; set; }
        public Products DeviceModel { get; set; }

        public void Init(BELDATIX.Common.Device.DeviceInformation deviceInfo)
        {
            IsVirtualDevice = deviceInfo.IsVirtualDevice;
            DeviceId = deviceInfo.DeviceId;
            DeviceDisplayName = deviceInfo.DeviceModel.GetDisplayName();
            // Each feature supplies its own storage object, which is initialised from the same
            // device information before it is added.
            foreach (var configFeature in deviceInfo.SupportedFeatures)
            {
                var feature = configFeature.GetStorageData();
                feature.Init(deviceInfo);
                AllStorages.Add(feature);
            }

            Version = 2;
            DeviceModel = deviceInfo.DeviceModel;
        }

        internal void UpgradeVersion0To1(BELDATIX.Common.Device.DeviceInformation deviceInfo)
        {
            DeviceModel = deviceInfo.DeviceModel;
            Version = 1;
        }

        internal void UpgradeVersion1To2(BELDATIX.Common.Device.DeviceInformation deviceInfo)
        {
            // Only storages whose runtime type is missing get added, so settings already saved for
            // a feature survive the upgrade.
            EnsureFeatureStorages(deviceInfo);
            Version = 2;
        }

        private void EnsureFeatureStorages(BELDATIX.Common.Device.DeviceInformation deviceInfo)
        {
            foreach (var configFeature in deviceInfo.SupportedFeatures)
            {
                var storage = configFeature.GetStorageData();
                var storageType = storage.GetType();
                // Matching is by exact runtime type, so when two features produce the same storage
                // type, only the first one is added here.
                if (AllStorages.Any(existing => existing.GetType() == storageType))
                {
                    continue;
                }
                storage.Init(deviceInfo);
                AllStorages.Add(storage);
            }
        }
    }
}
