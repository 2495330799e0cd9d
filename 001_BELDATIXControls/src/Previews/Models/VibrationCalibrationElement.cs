/*
 * Adds one observable integer strength, starting at zero, to the calibration element.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Controls.Previews.Models;

public partial class VibrationCalibrationElement : CalibrationElement
{
    [ObservableProperty] private int _vibrationStrength;
}
