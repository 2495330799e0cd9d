/*
 * Describes one calibration feature entry: its type, display name and icon path.
 */
namespace BELDATIX.Models.Calibration
{
    public class CalibrationFeatureItem
    {
        public CalibrationType CalibrationType { get; set; }
        public string DisplayName { get; set; } = "N/A";
        public string IconPath { get; set; } = string.Empty;
    }
}
