/*
 * Keeps the thumbstick pair, vibration motor levels and trigger deadzone pair passed to the
 * constructor as three read-only properties, in the same order.
 */
using BELDATIX.Models.Storages.Calibration;

namespace BELDATIX.Messages.Calibration;
public class GamepadPreviewApplyMessage(ThumbstickPair thumbstick, VibrationMotorLevels vibrationMotors, TriggerDeadzonePair triggerDeadzones)
{
    public ThumbstickPair Thumbstick { get; } = thumbstick;

    public VibrationMotorLevels VibrationMotors { get; } = vibrationMotors;

    public TriggerDeadzonePair TriggerDeadzones { get; } = triggerDeadzones;
}
