/*
 * Identifies each calibratable gamepad element per side: thumbsticks, motor levels and triggers.
 */
namespace BELDATIX.Models.Calibration;

public enum GamepadCalibration
{
    LeftThumbstick,
    RightThumbstick,
    LeftMainMotorLevel,
    LeftTriggerMotorLevel,
    RightMainMotorLevel,
    RightTriggerMotorLevel,
    LeftTrigger,
    RightTrigger
}
