/*
 * Selects which calibration views to show: all of them or one kind.
 */
namespace BELDATIX.Messages.Calibration;

public enum DisplayType
{
    All,
    Thumbstick,
    VibrationMotor,
    TriggerDeadzone,
}
