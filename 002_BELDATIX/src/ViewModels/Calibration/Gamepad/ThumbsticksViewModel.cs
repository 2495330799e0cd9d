/*
 * Keeps the left and right thumbstick deadzone, outer zone, curve shape and custom points in
 * bindable properties and turns each edit into a full input preset. Each change hook runs
 * CommitToHistory. It builds a preset from the UI and writes its thumbstick fields into
 * CurrentPreset, which sends a preview message at once. After a 50 ms pause that a newer edit
 * cancels, it sends a save message, and both messages use BaseId as the messenger token.
 * LoadPresetToUI goes the other way, setting the properties under _ignoreUiChanged so a load is
 * not sent back as an edit, and assigning CurrentPreset, including through Create, triggers that
 * load.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunicationHub;
using BELDATIX.Messages.Apps;
using BELDATIX.Messages.Calibration;
using BELDATIX.Controls.Composed.Calibration;
using System;
using System.Threading;
using System.Threading.Tasks;
using BELDATIX.Models.Calibration;
using BELDATIX.Models.Storages.Calibration;

namespace BELDATIX.ViewModels.Calibration.Gamepad;

public partial class ThumbsticksViewModel : ObservableRecipient, IGamepadCalibration
{
    /// <summary>
    /// Token on which the preview and save messages are sent, so only recipients registered with
    /// this id receive them.
    /// </summary>
    [ObservableProperty]
    private ulong _baseId;

    [ObservableProperty]
    private double _leftMin;
    /// <summary>
    /// The outer zone starts at 100 and the deadzone at 0 until a preset is loaded.
    /// </summary>
    [ObservableProperty] private double _leftMax = 100;
    [ObservableProperty]
    private SensitivityShape _leftShape;
    /// <summary>
    /// Six points, all zero until a preset supplies its own array; assigning a different array, not
    /// changing an element, is what fires the change hook.
    /// </summary>
    [ObservableProperty] private int[] _leftCustomPoints = new int[6];

    [ObservableProperty]
    private double _rightMin;
    [ObservableProperty] private double _rightMax = 100;
    [ObservableProperty]
    private SensitivityShape _rightShape;
    [ObservableProperty] private int[] _rightCustomPoints = new int[6];

    /// <summary>
    /// Preset that edits are written into in place; its vibration and trigger values are carried
    /// into every preset this class builds.
    /// </summary>
    [ObservableProperty]
    private GamepadInputStoragePreset? _currentPreset;

    /// <summary>
    /// True only while LoadPresetToUI sets properties, so their change hooks skip CommitToHistory.
    /// </summary>
    private bool _ignoreUiChanged;
    /// <summary>
    /// Source for the pending delayed save, replaced on each commit so the previous one can be
    /// cancelled.
    /// </summary>
    private CancellationTokenSource? _finalStateCts;

    [RelayCommand]
    public void SyncToRight()
    {
        // Each assignment that changes a value runs its own commit and preview, and the debounce
        // leaves only the last save message. RightCustomPoints then holds the same array instance
        // as LeftCustomPoints.
        RightMin = LeftMin;
        RightMax = LeftMax;
        RightCustomPoints = LeftCustomPoints; 
        RightShape = LeftShape;
    }

    [RelayCommand]
    public void SyncToLeft()
    {
        LeftMin = RightMin;
        LeftMax = RightMax;
        LeftCustomPoints = RightCustomPoints;
        LeftShape = RightShape;
    }

    private void CommitToHistory()
    {
        if (_ignoreUiChanged)
            return;

        // Cancel any pending history update
        _finalStateCts?.Cancel();
        _finalStateCts = new CancellationTokenSource();

        // Create preset on UI thread
        var preset = CreatePresetByUI();
        // This must follow CreatePresetByUI, because the mode mapping there reads the old modes
        // from CurrentPreset before they are overwritten here.
        UpdateCurrentPreset(preset);

        var token = _finalStateCts.Token;

        // Delay history update on background thread
        _ = Task.Run(async () =>
        {
            try
            {
                // An edit within 50 ms cancels this token, so Delay throws TaskCanceledException
                // and only the last edit of a burst is saved; three slider steps 20 ms apart send
                // one save.
                await Task.Delay(50, token);

                // Covers a cancel that arrives after the delay has already completed.
                if (!token.IsCancellationRequested)
                {
                    // WeakReferenceMessenger calls recipients on this thread-pool thread, not on
                    // the UI thread.
                    WeakReferenceMessenger.Default.Send(new OnboardProfileSaveMessage(preset), BaseId);
                }
            }
            catch (TaskCanceledException)
            {
                // Ignore cancellation
            }
        });
    }

    /// <summary>
    /// Modes not listed, Unknown among them, show as Aggressive.
    /// </summary>
    private static SensitivityShape ToSensitivityShape(ThumbstickMode mode) => mode switch
    {
        ThumbstickMode.NonLinearTwo => SensitivityShape.Smooth,
        ThumbstickMode.NonLinearThree => SensitivityShape.Aggressive,
        ThumbstickMode.Customize => SensitivityShape.Custom,
        ThumbstickMode.NonLinearFour => SensitivityShape.Normal,
        _ => SensitivityShape.Aggressive
    };

    /// <summary>
    /// Unknown shapes map to Unknown here, while unknown modes map to the second curve in
    /// ToSensitivityShape, so Unknown loaded from a device shows as that curve. A shape that still
    /// shows the current mode keeps it, so such a mode is not saved as that curve.
    /// </summary>
    private static ThumbstickMode ToThumbstickMode(SensitivityShape mode, ThumbstickMode? current) => current is { } kept && ToSensitivityShape(kept) == mode ? kept : mode switch
    {
        SensitivityShape.Smooth => ThumbstickMode.NonLinearTwo,
        SensitivityShape.Aggressive => ThumbstickMode.NonLinearThree,
        SensitivityShape.Custom => ThumbstickMode.Customize,
        SensitivityShape.Normal => ThumbstickMode.NonLinearFour,
        _ => ThumbstickMode.Unknown
    };

    public GamepadInputStoragePreset? CreatePresetByUI()
    {
        // Casting to byte drops the fraction, so a deadzone of 12.7 is stored as 12. Vibration and
        // trigger values come from CurrentPreset, or 0 and a 0–100 range without one. The custom
        // point arrays are the property arrays themselves.
        var preset = new GamepadInputStoragePreset
        {
            Thumbstick = new ThumbstickPair
            {
                Left = new Thumbstick
                {
                    Deadzone = (byte)LeftMin,
                    Outerzone = (byte)LeftMax,
                    Mode = ToThumbstickMode(LeftShape, CurrentPreset?.Thumbstick.Left.Mode),
                    CustomizePoints = LeftCustomPoints
                },
                Right = new Thumbstick
                {
                    Deadzone = (byte)RightMin,
                    Outerzone = (byte)RightMax,
                    Mode = ToThumbstickMode(RightShape, CurrentPreset?.Thumbstick.Right.Mode),
                    CustomizePoints = RightCustomPoints
                },
            },
            VibrationMotors = new VibrationMotorLevels
            {
                LeftMain = CurrentPreset?.VibrationMotors.LeftMain ?? 0,
                RightMain = CurrentPreset?.VibrationMotors.RightMain ?? 0,
                LeftTrigger = CurrentPreset?.VibrationMotors.LeftTrigger ?? 0,
                RightTrigger = CurrentPreset?.VibrationMotors.RightTrigger ?? 0
            },
            TriggerDeadzones = new TriggerDeadzonePair
            {
                Left = new TriggerDeadzone
                {
                    StartPoint = CurrentPreset?.TriggerDeadzones.Left.StartPoint ?? 0,
                    EndPoint = CurrentPreset?.TriggerDeadzones.Left.EndPoint ?? 100,
                },
                Right = new TriggerDeadzone
                {
                    StartPoint = CurrentPreset?.TriggerDeadzones.Right.StartPoint ?? 0,
                    EndPoint = CurrentPreset?.TriggerDeadzones.Right.EndPoint ?? 100,
                }
            }
        };

        return preset;
    }

    public void LoadPresetToUI(GamepadInputStoragePreset preset)
    {
        // From OnCurrentPresetChanged the argument is CurrentPreset itself, so the copy changes
        // nothing and the step only sends the preview.
        UpdateCurrentPreset(preset);

        try
        {
            // The finally clears the flag even if a setter throws, so later edits are not dropped.
            _ignoreUiChanged = true;
            LeftMin = preset.Thumbstick.Left.Deadzone;
            LeftMax = preset.Thumbstick.Left.Outerzone;
            LeftShape = ToSensitivityShape(preset.Thumbstick.Left.Mode);
            LeftCustomPoints = preset.Thumbstick.Left.CustomizePoints;

            RightMin = preset.Thumbstick.Right.Deadzone;
            RightMax = preset.Thumbstick.Right.Outerzone; ;
            RightShape = ToSensitivityShape(preset.Thumbstick.Right.Mode);
            RightCustomPoints = preset.Thumbstick.Right.CustomizePoints;
        }
        finally
        {
            _ignoreUiChanged = false;
        }
    }

    private void UpdateCurrentPreset(GamepadInputStoragePreset preset)
    {
        // Without a preset, nothing is written and no preview is sent. Fields are copied in place
        // rather than assigning CurrentPreset, which would fire OnCurrentPresetChanged and reload
        // the UI.
        if (CurrentPreset is not null)
        {
            CurrentPreset.Thumbstick.Left.Deadzone = preset.Thumbstick.Left.Deadzone;
            CurrentPreset.Thumbstick.Left.Outerzone = preset.Thumbstick.Left.Outerzone;
            CurrentPreset.Thumbstick.Left.Mode = preset.Thumbstick.Left.Mode;
            CurrentPreset.Thumbstick.Left.CustomizePoints = preset.Thumbstick.Left.CustomizePoints;

            CurrentPreset.Thumbstick.Right.Deadzone = preset.Thumbstick.Right.Deadzone;
            CurrentPreset.Thumbstick.Right.Outerzone = preset.Thumbstick.Right.Outerzone;
            CurrentPreset.Thumbstick.Right.Mode = preset.Thumbstick.Right.Mode;
            CurrentPreset.Thumbstick.Right.CustomizePoints = preset.Thumbstick.Right.CustomizePoints;

            // The vibration and trigger parts come from the argument, which CreatePresetByUI
            // filled from CurrentPreset.
            var msg = new GamepadPreviewApplyMessage(preset.Thumbstick, preset.VibrationMotors, preset.TriggerDeadzones);
            WeakReferenceMessenger.Default.Send(msg, BaseId);
        }
    }

    /// <summary>
    /// The initializer assigns BaseId before CurrentPreset, so the preview sent by the load that
    /// OnCurrentPresetChanged triggers already uses the right token.
    /// </summary>
    public static ThumbsticksViewModel Create(ulong baseId, GamepadInputStoragePreset? preset)
    {
        return new ThumbsticksViewModel
        {
            BaseId = baseId,
            CurrentPreset = preset
        };
    }

    /// <summary>
    /// The generated setters call these only when the new value differs, so setting an equal value,
    /// or the same array, commits nothing.
    /// </summary>
    partial void OnLeftMinChanged(double value) => CommitToHistory();
    partial void OnLeftMaxChanged(double value) => CommitToHistory();
    partial void OnLeftShapeChanged(SensitivityShape value) => CommitToHistory();
    partial void OnLeftCustomPointsChanged(int[] value) => CommitToHistory();

    partial void OnRightMinChanged(double value) => CommitToHistory();
    partial void OnRightMaxChanged(double value) => CommitToHistory();
    partial void OnRightShapeChanged(SensitivityShape value) => CommitToHistory();
    partial void OnRightCustomPointsChanged(int[] value) => CommitToHistory();

    partial void OnCurrentPresetChanged(GamepadInputStoragePreset? value)
    {
        // A null preset leaves the current UI values as they are.
        if (value is not null)
            LoadPresetToUI(value);
    }
}
