/*
 * Lets a user edit a gamepad preset's four vibration motor levels through two switches and three
 * strength values, and reports edits as messages addressed with BaseId as the token. Assigning
 * CurrentPreset loads its motor levels into the UI properties. Each later UI change rebuilds a
 * preset from the UI, sends it at once as a preview, and sends it for saving after a 50 ms
 * debounce. A loading flag stops the property writes made during a load from counting as user
 * edits.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Messages.Apps;
using BELDATIX.Messages.Calibration;
using BELDATIX.Models.Calibration;
using BELDATIX.Models.Storages.Calibration;

namespace BELDATIX.ViewModels.Calibration.Gamepad;

public partial class VibrationViewModel : ObservableRecipient, IGamepadCalibration
{
    /// <summary>
    /// Passed as the messenger token on every message sent here, so only recipients registered
    /// under the same id receive them.
    /// </summary>
    [ObservableProperty]
    private ulong _baseId;

    [ObservableProperty]
    private GamepadInputStoragePreset? _currentPreset;

    [ObservableProperty]
    private bool _vibrationEnabled;

    [ObservableProperty]
    private bool _separateGripsTriggersEnabled;

    [ObservableProperty]
    private byte _gripsStrength;

    [ObservableProperty]
    private byte _triggersStrength;

    /// <summary>
    /// The single level applied to all four motors when separate grips and triggers mode is off.
    /// </summary>
    [ObservableProperty]
    private byte _allStrength;

    /// <summary>
    /// Set only while LoadPresetToUI writes the UI properties, so their change handlers reach
    /// CommitToHistory without starting a save.
    /// </summary>
    private bool _isLoadingPreset = false;
    /// <summary>
    /// Holds the pending delayed save. Cancelling and replacing it on each edit means only the last
    /// edit in a burst under 50 ms apart is saved.
    /// </summary>
    private CancellationTokenSource? _finalStateCts;

    public void LoadPresetToUI(GamepadInputStoragePreset preset)
    {
        // Runs before the loading flag is set and sends a preview message whenever a preset is
        // already held.
        UpdateCurrentPreset(preset);
        try
        {
            _isLoadingPreset = true;

            VibrationEnabled = IsEnabledVibrationMotors(preset.VibrationMotors);
            // Must follow the VibrationEnabled assignment, because IsEnabledSeparateGripsTriggers
            // reads that property rather than its argument.
            SeparateGripsTriggersEnabled = IsEnabledSeparateGripsTriggers(preset.VibrationMotors);

            // Example: left and right main 60 and both triggers 30 give grips 60, triggers 30 and
            // all 60.
            GripsStrength = Math.Max(preset.VibrationMotors.LeftMain, preset.VibrationMotors.RightMain);
            TriggersStrength = Math.Max(preset.VibrationMotors.LeftTrigger, preset.VibrationMotors.RightTrigger);
            AllStrength = Math.Max(Math.Max(preset.VibrationMotors.LeftMain, preset.VibrationMotors.RightMain), Math.Max(preset.VibrationMotors.LeftTrigger, preset.VibrationMotors.RightTrigger));
        }
        finally
        {
            _isLoadingPreset = false;
        }
    }

    private bool IsEnabledVibrationMotors(VibrationMotorLevels vibrationMotors)
    {
        return vibrationMotors.LeftMain > 0 || vibrationMotors.LeftTrigger > 0 || vibrationMotors.RightMain > 0 || vibrationMotors.RightTrigger > 0;
    }

    private bool IsEnabledSeparateGripsTriggers(VibrationMotorLevels vibrationMotors)
    {
        // Separate mode is inferred when either side's trigger level differs from its main level.
        // With four equal levels, or with vibration off, this gives false.
        return VibrationEnabled && (vibrationMotors.LeftTrigger != vibrationMotors.LeftMain || vibrationMotors.RightTrigger != vibrationMotors.RightMain);
    }

    private void UpdateCurrentPreset(GamepadInputStoragePreset preset)
    {
        // With no preset held, nothing is copied and no preview is sent, though CommitToHistory
        // still schedules the save.
        if (CurrentPreset != null)
        {
            CurrentPreset.VibrationMotors.LeftMain = preset.VibrationMotors.LeftMain;
            CurrentPreset.VibrationMotors.LeftTrigger = preset.VibrationMotors.LeftTrigger;
            CurrentPreset.VibrationMotors.RightMain = preset.VibrationMotors.RightMain;
            CurrentPreset.VibrationMotors.RightTrigger = preset.VibrationMotors.RightTrigger;

            var setVibrationMessage = new GamepadPreviewApplyMessage(preset.Thumbstick, preset.VibrationMotors, preset.TriggerDeadzones);
            WeakReferenceMessenger.Default.Send(setVibrationMessage, BaseId);
        }
    }

    private void CommitToHistory()
    {
        if (_isLoadingPreset)
        {
            return;
        }

        // Cancels any earlier save still waiting out its delay.
        _finalStateCts?.Cancel();
        _finalStateCts = new CancellationTokenSource();

        var preset = CreatePresetByUI();
        UpdateCurrentPreset(preset);

        var token = _finalStateCts.Token;
        Task.Run(async () =>
        {
            try
            {
                // If cancelled during the wait, the delay throws TaskCanceledException, which is
                // swallowed below. The check after it covers a cancel that lands just as the delay
                // completes.
                await Task.Delay(50, token);
                if (!token.IsCancellationRequested)
                {
                    // Sent from a thread-pool thread, not the thread that changed the property.
                    WeakReferenceMessenger.Default.Send(new OnboardProfileSaveMessage(preset), BaseId);
                }
            }
            catch (TaskCanceledException)
            {
            }
        });
    }

    public GamepadInputStoragePreset CreatePresetByUI()
    {
        var vibrationMotors = new VibrationMotorLevels();
        // Off zeroes all motors. Separate mode gives both mains GripsStrength and both triggers
        // TriggersStrength. Otherwise all four motors get AllStrength.
        if (!VibrationEnabled)
        {
            vibrationMotors.LeftMain = 0;
            vibrationMotors.RightMain = 0;
            vibrationMotors.LeftTrigger = 0;
            vibrationMotors.RightTrigger = 0;
        }
        else if (SeparateGripsTriggersEnabled)
        {
            vibrationMotors.LeftMain = GripsStrength;
            vibrationMotors.RightMain = GripsStrength;
            vibrationMotors.LeftTrigger = TriggersStrength;
            vibrationMotors.RightTrigger = TriggersStrength;
        }
        else
        {
            vibrationMotors.LeftMain = AllStrength;
            vibrationMotors.RightMain = AllStrength;
            vibrationMotors.LeftTrigger = AllStrength;
            vibrationMotors.RightTrigger = AllStrength;
        }

        // Thumbstick and trigger deadzone settings are carried over from CurrentPreset, with the
        // literal fallbacks used when no preset is held.
        return new GamepadInputStoragePreset
        {
            Thumbstick = new ThumbstickPair
            {
                Left = new Thumbstick
                {
                    Deadzone = CurrentPreset?.Thumbstick.Left.Deadzone ?? 0,
                    Outerzone = CurrentPreset?.Thumbstick.Left.Outerzone ?? 100,
                    Mode = CurrentPreset?.Thumbstick.Left.Mode ?? global::CommunicationHub.ThumbstickMode.Normal,
                    CustomizePoints = CurrentPreset?.Thumbstick.Left.CustomizePoints ?? new int[] { 10, 10, 20, 80, 95, 100 },
                },
                Right = new Thumbstick
                {
                    Deadzone = CurrentPreset?.Thumbstick.Right.Deadzone ?? 0,
                    Outerzone = CurrentPreset?.Thumbstick.Right.Outerzone ?? 100,
                    Mode = CurrentPreset?.Thumbstick.Right.Mode ?? global::CommunicationHub.ThumbstickMode.Normal,
                    CustomizePoints = CurrentPreset?.Thumbstick.Right.CustomizePoints ?? new int[] { 10, 10, 20, 80, 95, 100 },
                },
            },
            VibrationMotors = vibrationMotors,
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
                },
            },
        };
    }

    public static VibrationViewModel Create(ulong baseId, GamepadInputStoragePreset preset)
    {
        // BaseId is assigned before CurrentPreset, so the load and preview triggered by setting
        // CurrentPreset already use the right token.
        return new VibrationViewModel
        {
            BaseId = baseId,
            CurrentPreset = preset,
        };
    }

    partial void OnCurrentPresetChanged(GamepadInputStoragePreset? value)
    {
        if (value != null)
        {
            // A null preset leaves the UI values as they were.
            LoadPresetToUI(value);
        }
    }

    /// <summary>
    /// Each of the five UI property handlers funnels into CommitToHistory.
    /// </summary>
    partial void OnVibrationEnabledChanged(bool value) => CommitToHistory();

    partial void OnSeparateGripsTriggersEnabledChanged(bool value) => CommitToHistory();

    partial void OnGripsStrengthChanged(byte value) => CommitToHistory();

    partial void OnTriggersStrengthChanged(byte value) => CommitToHistory();

    partial void OnAllStrengthChanged(byte value) => CommitToHistory();
}
