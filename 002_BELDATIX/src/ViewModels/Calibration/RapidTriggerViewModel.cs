/*
 * Backs the rapid trigger panel of a calibration editor and mirrors the enable, sync, press and
 * release settings of a shared CalibrationEditState. On activation it loads those values from the
 * state's UI setup, registers for key presses and subscribes to key-press changes; on deactivation
 * it undoes both. Each property change hook writes the new value back to the state, but only after
 * loading has finished, and with sync on, press and release follow each other.
 */
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Models.Calibration;

namespace BELDATIX.ViewModels.Calibration;

public partial class RapidTriggerViewModel : ObservableRecipient
{
    [ObservableProperty]
    private int[] _sliderTicks = Enumerable.Range(0, 24).ToArray();

    [ObservableProperty]
    private double _minRapidTriggerValue;

    [ObservableProperty]
    private double _maxRapidTriggerValue;

    [ObservableProperty]
    private bool _isRapidTriggerEnabled;

    [ObservableProperty]
    private bool _syncRapidTriggerPressRelease;

    [ObservableProperty]
    private double _rapidTriggerPress = 0.1;

    [ObservableProperty]
    private double _rapidTriggerRelease = 2.4;

    [ObservableProperty]
    private bool _isHasKeySelected;

    /// <summary>
    /// Set only through Create; an instance built with the plain constructor has none, so
    /// activation returns early and the change hooks write nothing.
    /// </summary>
    private CalibrationEditState _editState;
    private bool _stateInitReady = false;

    public RapidTriggerViewModel()
    {
        MinRapidTriggerValue = 0.1;
        MaxRapidTriggerValue = 2.4;
    }

    protected override void OnActivated()
    {
        base.OnActivated();
        if (_editState is null) return;
        // Cleared while loading so the change hooks don't write the values just read back into the
        // edit state.
        _stateInitReady = false;
        
        // UI state
        IsHasKeySelected = _editState.SelectedKeys.Count > 0;
        IsRapidTriggerEnabled = _editState.UiSetup.IsRapidTriggerEnabled;
        SyncRapidTriggerPressRelease = _editState.UiSetup.SyncRapidTriggerPressRelease;
        RapidTriggerPress = _editState.UiSetup.RapidTriggerPress;
        RapidTriggerRelease = _editState.UiSetup.RapidTriggerRelease;

        _stateInitReady = true;
        _editState.RegisterKeyPressed();
        _editState.OnKeyPressedChanged += SelectedKeyChanged;
    }
    protected override void OnDeactivated()
    {
        if (_editState is null) return;
        _editState.UnregisterKeyPressed();
        _editState.OnKeyPressedChanged -= SelectedKeyChanged;
        base.OnDeactivated();
    }

    /// <summary>
    /// Runs on every key-press change event and keeps the selected-key flag in step with the
    /// state's selection count.
    /// </summary>
    private void SelectedKeyChanged() => IsHasKeySelected = _editState.SelectedKeys.Count > 0;
    internal static RapidTriggerViewModel Create(CalibrationEditState editState) => new RapidTriggerViewModel() { _editState = editState };
    partial void OnIsRapidTriggerEnabledChanged(bool value)
    {
        if(_stateInitReady)
            _editState?.SetIsRapidTriggerEnabled(value);
    }
    /// <summary>
    /// Turning sync on copies press into release; that assignment runs the release hook, which also
    /// pushes the new release value to the state once loading is done.
    /// </summary>
    partial void OnSyncRapidTriggerPressReleaseChanged(bool value)
    {
        // Sync value fixed
        if (value)
            RapidTriggerRelease = RapidTriggerPress;
        if (_stateInitReady)
            _editState?.SetSyncRapidTriggerPressRelease(value);
    }
    /// <summary>
    /// The inequality check stops the mirroring from looping: with sync on, setting press to 0.5
    /// sets release to 0.5, and the release hook finds press already 0.5 and stops.
    /// </summary>
    partial void OnRapidTriggerPressChanged(double value)
    {
        // Sync value changed by user
        if (SyncRapidTriggerPressRelease && RapidTriggerRelease != value)
            RapidTriggerRelease = value;
        if (_stateInitReady)
            _editState?.SetRapidTriggerPress(value);
    }
    partial void OnRapidTriggerReleaseChanged(double value)
    {
        // Sync value changed by user
        if (SyncRapidTriggerPressRelease && RapidTriggerPress != value)
            RapidTriggerPress = value;
        if (_stateInitReady)
            _editState?.SetRapidTriggerRelease(value);
    }
}
