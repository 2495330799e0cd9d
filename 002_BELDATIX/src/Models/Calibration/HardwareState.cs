/*
 * Bundles thumbstick, vibration motor and trigger deadzone values into one value-compared record.
 */
using BELDATIX.Models.Storages.Calibration;

namespace BELDATIX.Models.Calibration
{
    public record HardwareState(
        ThumbstickPair Thumbstick,
        VibrationMotorLevels VibrationMotors,
        TriggerDeadzonePair TriggerDeadzones
    );
}
