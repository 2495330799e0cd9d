/*
 * Holds a gamepad input storage preset and the SavingToHardware flag, both read-only after
 * construction.
 */
using BELDATIX.Models.Storages.Calibration;

namespace BELDATIX.Messages.Calibration;

public class GamepadPresetApplyMessage(GamepadInputStoragePreset preset, bool savingToHardware)
{
    public GamepadInputStoragePreset Preset { get; } = preset;

    public bool SavingToHardware { get; } = savingToHardware;
}
