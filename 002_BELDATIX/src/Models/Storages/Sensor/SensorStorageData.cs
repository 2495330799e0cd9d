/*
 * Stores a sensor's saved settings: a list of DPI levels and a list of lift-distance options, each
 * with a selected index, plus toggles for angle snapping, motion sync and angle tuning. Init
 * replaces both lists rather than adding to them, so calling it again resets everything to the
 * defaults below.
 */
using Avalonia.Media;
using CommunicationHub;
using System.Collections.ObjectModel;
using BELDATIX.Common;
using BELDATIX.Common.Device;
using BELDATIX.Common.Items;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Models.Storages.Sensor
{
    public class SensorStorageData : IStorage
    {
        public ObservableCollection<SensorLevelItem> DpiLevelItems { get; set; } = new();
        public int DpiLevelItemsSelectedIndex { get; set; }
        public ObservableCollection<SensorLiftDistanceConfig> LiftDistanceConfigs { get; set; } = new();
        public int LiftDistanceConfigsSelectedIndex { get; set; }
        public bool AngleSnapEnable { get; set; }
        public bool MotionSyncEnable { get; set; }
        public bool AngleTuneEnable { get; set; }
        public double AngleTuneAngle { get; set; }

        public void Init(DeviceInformation deviceInfo)
        {
            // Five levels, doubling from 400 to 6400, each with its own colour.
            DpiLevelItems = new ObservableCollection<SensorLevelItem>
            {
                new SensorLevelItem(1, false, 400, 400, 400, true, Color.FromRgb(255, 0, 0)),
                new SensorLevelItem(2, false, 800, 800, 800, true, Color.FromRgb(0, 0, 255)),
                new SensorLevelItem(3, false, 1600, 1600, 1600, true, Color.FromRgb(255, 255, 0)),
                new SensorLevelItem(4, false, 3200, 3200, 3200, true, Color.FromRgb(0, 255, 0)),
                new SensorLevelItem(5, false, 6400, 6400, 6400, true, Color.FromRgb(255, 255, 255))
            };
            // Selects the third level, the 1600 entry.
            DpiLevelItemsSelectedIndex = 2;
            LiftDistanceConfigs = new()
            {
                SensorLiftDistanceConfig.Lift2mm,
                SensorLiftDistanceConfig.Lift1mm
            };
            // Starts on the first lift-distance option, Lift2mm.
            LiftDistanceConfigsSelectedIndex = 0;
            // The angle starts at 0, while angle tuning itself stays off below.
            AngleTuneAngle = 0;
            AngleSnapEnable = true;
            MotionSyncEnable = true;
            AngleTuneEnable = false;
        }
    }
}
