/*
 * Adds an observable integer range, from 0 to 100 by default, to the calibration element base.
 */
using BELDATIX.Controls.Previews.Models;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Controls.Previews.Models;

public partial class ThumbstickCalibrationElement : CalibrationElement
{
    [ObservableProperty] private int _minimum;
    [ObservableProperty] private int _maximum = 100;
}
