/*
 * Keeps an actuation point within 0.3 to 4.0 and a 0-to-1 progress value mapped to each other, so
 * either one can drive the other. Only an instance made by Create has an edit state; without one,
 * activation and deactivation do nothing beyond the base class. Activation loads the stored point,
 * registers for key presses and tracks whether any key is selected. Deactivation undoes both.
 * After loading, each change to the point is sent back to the edit state.
 */
using System.Linq;

using CommunityToolkit.Mvvm.ComponentModel;

using BELDATIX.Models.Calibration;

namespace BELDATIX.ViewModels.Calibration;

public partial class ActuationPointViewModel : ObservableRecipient
{
    [ObservableProperty]
    private string[] _markLabels = ["0.0", "0.5", "1.0", "1.5", "2.0", "2.5", "3.0", "3.5", "4.0"];

    /// <summary>
    /// Holds the 41 values 0 through 40 in steps of 1.
    /// </summary>
    [ObservableProperty]
    private double[] _marks = Enumerable.Range(0, 41).Select(i => 1.0 * i).ToArray();

    [ObservableProperty]
    private double[] _sliderTicks = Enumerable.Range(0, 41).Select(i => 1.0 * i).ToArray();

    [ObservableProperty]
    private double _minActuationPointValue = 0.3;

    [ObservableProperty]
    private double _maxActuationPointValue = 4f;

    [ObservableProperty]
    private double _actuationPointValue = 1f;

    [ObservableProperty]
    private double _imageProgerssValue;

    [ObservableProperty]
    private bool _isHasKeySelected;

    private CalibrationEditState _editState;

    private bool _stateInitReady;

    public ActuationPointViewModel()
    {
        MinActuationPointValue = 0.3;
        MaxActuationPointValue = 4f;
    }

    internal static ActuationPointViewModel Create(CalibrationEditState editState)
    {
        return new ActuationPointViewModel
        {
            _editState = editState
        };
    }

    protected override void OnActivated()
    {
        base.OnActivated();
        if (_editState == null)
        {
            return;
        }

        // The flag is cleared while the stored point is assigned, so loading it does not call
        // SetActuationPoint with the value it just read.
        _stateInitReady = false;
        IsHasKeySelected = _editState.SelectedKeys.Count > 0;
        ActuationPointValue = _editState.UiSetup.ActuationPoint;
        _stateInitReady = true;
        // Registration and the event subscription are paired with the unregister and unsubscribe
        // in OnDeactivated.
        _editState.RegisterKeyPressed();
        _editState.OnKeyPressedChanged += SelectedKeyChanged;
    }

    protected override void OnDeactivated()
    {
        if (_editState == null)
        {
            return;
        }

        _editState.UnregisterKeyPressed();
        _editState.OnKeyPressedChanged -= SelectedKeyChanged;
        base.OnDeactivated();
    }

    private void SelectedKeyChanged()
    {
        IsHasKeySelected = _editState.SelectedKeys.Count > 0;
    }

    partial void OnActuationPointValueChanged(double value)
    {
        // Normalizes over the 3.7 span; for example, 1.0 gives (1.0 - 0.3) / 3.7, about 0.189.
        ImageProgerssValue = (value - MinActuationPointValue) / (MaxActuationPointValue - MinActuationPointValue);
        if (_stateInitReady)
        {
            _editState?.SetActuationPoint(value);
        }
    }

    partial void OnImageProgerssValueChanged(double value)
    {
        // Inverse of the mapping above; for example, 0.5 gives 0.3 + 0.5 * 3.7 = 2.15.
        var target = MinActuationPointValue + (value * (MaxActuationPointValue - MinActuationPointValue));
        // Stops the two change handlers from setting each other again once the values agree.
        if (ActuationPointValue != target)
        {
            ActuationPointValue = target;
        }
    }
}
