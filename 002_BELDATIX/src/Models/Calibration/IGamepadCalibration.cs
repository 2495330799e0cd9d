/*
 * Contract for pushing a stored gamepad input preset into the user interface.
 */
using BELDATIX.Models.Storages.Calibration;

namespace BELDATIX.Models.Calibration;

public interface IGamepadCalibration
{
    void LoadPresetToUI(GamepadInputStoragePreset preset);
}
