/*
 * Holds one nullable calibration storage preset that can be set after construction.
 */
using BELDATIX.Models.Storages.Calibration;

namespace BELDATIX.Messages.Calibration;

public class ApplyCalibrationPresetMessage
{
    public CalibrationStoragePreset? Preset { get; set; }
}
