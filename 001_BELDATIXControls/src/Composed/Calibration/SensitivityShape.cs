/*
 * Lists four sensitivity shapes. Smooth comes first, so it is the default value.
 */
namespace BELDATIX.Controls.Composed.Calibration;

public enum SensitivityShape
{
    Smooth,
    Aggressive,
    Normal,
    Custom,
}
