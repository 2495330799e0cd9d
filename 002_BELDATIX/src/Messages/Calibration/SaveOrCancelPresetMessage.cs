/*
 * Holds a nullable preset and an IsSaveClick flag, reachable only within this assembly.
 */
using BELDATIX.Models.Storages.Calibration;

namespace BELDATIX.Messages.Calibration;

internal class SaveOrCancelPresetMessage
{
    internal CalibrationStoragePreset? Preset { get; set; }

    internal bool IsSaveClick { get; set; }
}
