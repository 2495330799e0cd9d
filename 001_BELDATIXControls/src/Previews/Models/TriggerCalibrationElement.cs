/*
 * Adds an observable integer range (0 to 100 by default), a lock level that starts equal to that
 * maximum, and a rotation to the calibration element.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Controls.Previews.Models;

public partial class TriggerCalibrationElement : CalibrationElement
{
    [ObservableProperty] private int _minimum;
    [ObservableProperty] private int _maximum = 100;
    [ObservableProperty] private int _triggerLockLevel = 100;
    [ObservableProperty] private double _rotation;
}
