/*
 * Stores per-device settings: a hardware-mode flag, a polling-rate selection and a flag for
 * skipping the mode-switch message; Init only resets the polling selection to its first entry.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Common.Device;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Models.Storages.Settings
{
    public class DeviceSettingsStorageData : IStorage
    {
        public bool IsHardwareMode = false;
        public int PollingRatesSelectedIndex { get; set; }
        public bool IsDontShowModeSwitchMsg = false;

        public void Init(DeviceInformation deviceInfo)
        {
            PollingRatesSelectedIndex = 0;
        }
    }
}
