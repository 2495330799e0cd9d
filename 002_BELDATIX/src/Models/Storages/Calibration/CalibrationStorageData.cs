/*
 * Holds a device's calibration presets and the chosen preset index, filled from the device model's
 * calibration configuration. Also defines the per-key record that keyboard presets store: a target
 * object with its type name, an actuation point and rapid trigger settings.
 */
using System.Collections.ObjectModel;
using BELDATIX.Common.Device;
using BELDATIX.Extensions;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Models.Storages.Calibration
{
    public class CalibrationStorageData : IStorage
    {
        public ObservableCollection<CalibrationStoragePresetBase> StoragePresets { get; set; } = [];
        public int SelectedIndex { get; set; }

        public void Init(DeviceInformation deviceInfo)
        {
            var caliConfig = deviceInfo.DeviceModel.GetDeviceCalibrationConfiguration();
            StoragePresets = caliConfig.CreateDefaultPresets(deviceInfo);
            // An empty preset list leaves no selection, marked by -1; otherwise the first preset
            // is selected.
            SelectedIndex = StoragePresets.Count > 0 ? 0 : -1;
        }
    }

    public class CalibrationStorageKey
    {
        public CalibrationStorageKey(object target, string targetType)
        {
            Target = target;
            TargetType = targetType;
        }

        public string? TargetType { get; set; }

        public object? Target { get; set; }

        public double ActuationPoint { get; set; } = 1.0f;

        // Rapid Trigger
        public bool IsRapidTriggerEnabled { get; set; }
        public bool SyncRapidTriggerPressRelease { get; set; }
        public double RapidTriggerPress { get; set; }
        public double RapidTriggerRelease { get; set; }
    }
}
