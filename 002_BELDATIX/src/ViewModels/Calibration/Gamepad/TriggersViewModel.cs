/*
 * Holds the start and end points of the left and right triggers for a gamepad calibration view and
 * keeps them in step with a stored preset. Each user edit of the four values builds a new preset
 * from the UI and sends it as a save message on the BaseId channel. It then copies the trigger
 * values into CurrentPreset and sends a preview message. Loading a preset writes the values under
 * a guard flag, so a load does not echo back as a save. Assigning CurrentPreset loads that preset
 * into the UI.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Messages.Apps;
using BELDATIX.Messages.Calibration;
using BELDATIX.Models.Calibration;
using BELDATIX.Models.Storages.Calibration;

namespace BELDATIX.ViewModels.Calibration.Gamepad;

public partial class TriggersViewModel : ObservableRecipient, IGamepadCalibration
{
    // ── Observable Properties ──

    [ObservableProperty]
    private ulong _baseId;

    [ObservableProperty]
    private double _leftMin;

    [ObservableProperty]
    private double _leftMax = 100;

    [ObservableProperty]
    private double _rightMin;

    [ObservableProperty]
    private double _rightMax = 100;

    [ObservableProperty]
    private GamepadInputStoragePreset? _currentPreset;

    /// <summary>
    /// True only while LoadPresetToUI writes the four values; CommitToHistory returns early while
    /// it is set.
    /// </summary>
    private bool _ignoreUiChanged;

    // ── Partial property change callbacks ──

    partial void OnLeftMinChanged(double value)
    {
        // The generated setter calls this only when the value actually changes, so assigning an
        // equal value commits nothing.
        CommitToHistory();
    }

    partial void OnLeftMaxChanged(double value)
    {
        CommitToHistory();
    }

    partial void OnRightMinChanged(double value)
    {
        CommitToHistory();
    }

    partial void OnRightMaxChanged(double value)
    {
        CommitToHistory();
    }

    partial void OnCurrentPresetChanged(GamepadInputStoragePreset? value)
    {
        // A null preset leaves the four trigger values as they were.
        if (value is not null)
            LoadPresetToUI(value);
    }

    // ── Commands ──

    [RelayCommand]
    public void SyncToRight()
    {
        // Each assignment fires its own change callback, so one sync can send up to two saves and
        // two previews, one per value that differs.
        RightMin = LeftMin;
        RightMax = LeftMax;
    }

    [RelayCommand]
    public void SyncToLeft()
    {
        LeftMin = RightMin;
        LeftMax = RightMax;
    }

    // ── Public Methods ──

    public void LoadPresetToUI(GamepadInputStoragePreset preset)
    {
        // This runs before the guard is set, so CurrentPreset receives the trigger values and a
        // preview is sent even though no save follows.
        UpdateCurrentPreset(preset);
        try
        {
            _ignoreUiChanged = true;
            LeftMin = preset.TriggerDeadzones.Left.StartPoint;
            LeftMax = preset.TriggerDeadzones.Left.EndPoint;
            RightMin = preset.TriggerDeadzones.Right.StartPoint;
            RightMax = preset.TriggerDeadzones.Right.EndPoint;
        }
        finally
        {
            // Cleared in finally so a throwing setter cannot leave later edits silently ignored.
            _ignoreUiChanged = false;
        }
    }

    private void CommitToHistory()
    {
        if (_ignoreUiChanged) return;
        // The new preset reflects all four current values, not just the one that changed.
        var preset = CreatePresetByUI();
        // BaseId is the messenger token, so only recipients registered with that token receive the
        // save.
        WeakReferenceMessenger.Default.Send(
            new OnboardProfileSaveMessage(preset), BaseId);
        UpdateCurrentPreset(preset);
    }

    private void UpdateCurrentPreset(GamepadInputStoragePreset preset)
    {
        // While CurrentPreset is null, nothing is copied and no preview is sent.
        if (CurrentPreset is { } target)
        {
            target.TriggerDeadzones.Left.StartPoint = preset.TriggerDeadzones.Left.StartPoint;
            target.TriggerDeadzones.Left.EndPoint = preset.TriggerDeadzones.Left.EndPoint;
            target.TriggerDeadzones.Right.StartPoint = preset.TriggerDeadzones.Right.StartPoint;
            target.TriggerDeadzones.Right.EndPoint = preset.TriggerDeadzones.Right.EndPoint;
            // The preview takes thumbstick and vibration values from the argument, which
            // CreatePresetByUI copied from CurrentPreset.
            var message = new GamepadPreviewApplyMessage(
                preset.Thumbstick, preset.VibrationMotors, preset.TriggerDeadzones);
            WeakReferenceMessenger.Default.Send(message, BaseId);
        }
    }

    public GamepadInputStoragePreset CreatePresetByUI()
    {
        // Thumbstick and vibration values come from CurrentPreset, with fixed defaults when it is
        // null. The trigger doubles are cast to byte, which drops the fraction, so 12.7 is stored
        // as 12.
        var preset = new GamepadInputStoragePreset
        {
            Thumbstick = new ThumbstickPair
            {
                Left = new Thumbstick
                {
                    Deadzone = CurrentPreset?.Thumbstick.Left.Deadzone ?? 0,
                    Outerzone = CurrentPreset?.Thumbstick.Left.Outerzone ?? 100,
                    Mode = CurrentPreset?.Thumbstick.Left.Mode ?? CommunicationHub.ThumbstickMode.Normal,
                    CustomizePoints = CurrentPreset?.Thumbstick.Left.CustomizePoints ?? [10, 10, 20, 80, 95, 100]
                },
                Right = new Thumbstick
                {
                    Deadzone = CurrentPreset?.Thumbstick.Right.Deadzone ?? 0,
                    Outerzone = CurrentPreset?.Thumbstick.Right.Outerzone ?? 100,
                    Mode = CurrentPreset?.Thumbstick.Right.Mode ?? CommunicationHub.ThumbstickMode.Normal,
                    CustomizePoints = CurrentPreset?.Thumbstick.Right.CustomizePoints ?? [10, 10, 20, 80, 95, 100]
                }
            },
            VibrationMotors = new VibrationMotorLevels
            {
                LeftMain = CurrentPreset?.VibrationMotors.LeftMain ?? 0,
                RightMain = CurrentPreset?.VibrationMotors.RightMain ?? 0,
                LeftTrigger = CurrentPreset?.VibrationMotors.LeftTrigger ?? 0,
                RightTrigger = CurrentPreset?.VibrationMotors.RightTrigger ?? 0,
            },
            TriggerDeadzones = new TriggerDeadzonePair
            {
                Left = new TriggerDeadzone { StartPoint = (byte)LeftMin, EndPoint = (byte)LeftMax },
                Right = new TriggerDeadzone { StartPoint = (byte)RightMin, EndPoint = (byte)RightMax }
            }
        };
        return preset;
    }

    // ── Factory ──

    public static TriggersViewModel Create(ulong baseId, GamepadInputStoragePreset preset) =>
        new()
        {
            BaseId = baseId,
            CurrentPreset = preset
        };
}
