/*
 * Edits one gamepad calibration preset, covering thumbsticks, triggers and vibration, and reports
 * the result through the weak-reference messenger on the channel keyed by BaseId. Create builds
 * three feature items. Assigning them selects the first item, and that selection swaps
 * CurrentContentView to a sub-view model built on the same CurrentPreset object. Between
 * activation and deactivation, a header view model holds a deep clone for history and hardware
 * saves, and the view model listens for OnboardProfileSaveMessage on BaseId. Reset and history
 * restores copy values into the existing preset in place, then refresh the sub-view and recompute
 * IsResetEnabled against the default constants.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Avalonia.Controls;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Assets.Languages;
using BELDATIX.Extensions;
using BELDATIX.Messages;
using BELDATIX.Messages.Apps;
using BELDATIX.Messages.Calibration;
using BELDATIX.Models.Calibration;
using BELDATIX.Models.Storages.Calibration;
using BELDATIX.ViewModels.Apps;

namespace BELDATIX.ViewModels.Calibration.Gamepad
{
    public partial class CalibrationEditViewModel : ObservableRecipient
    {
        /// <summary>
        /// These defaults serve both as the values CreateDefaultPreset writes and as the values
        /// IsPresetAtDefault compares against, so changing one here changes both the reset target
        /// and the reset-button check.
        /// </summary>
        private const byte DefaultThumbstickDeadzone = 0;
        private const byte DefaultThumbstickOuterzone = 100;
        private const ThumbstickMode DefaultThumbstickMode = ThumbstickMode.Normal;
        private const byte DefaultTriggerStartPoint = 0;
        private const byte DefaultTriggerEndPoint = 100;
        private const byte DefaultVibrationStrength = 100;

        /// <summary>
        /// Returns a new array on each call so the two sticks of a default preset never share one
        /// array. IsThumbstickAtDefault does not compare these points, so a stick that differs only
        /// in its custom points still counts as default.
        /// </summary>
        private static int[] GetDefaultThumbstickCustomPoints()
        {
            return new[] { 10, 10, 20, 80, 95, 100 };
        }

        /// <summary>
        /// Channel token for every Send here and for the OnboardProfileSaveMessage registration, so
        /// only recipients registered with the same id receive these messages.
        /// </summary>
        [ObservableProperty]
        private ulong _baseId;

        /// <summary>
        /// Holds the sub-view model for the selected feature. OnCurrentCalibrationItemChanged
        /// replaces it, and callers test it for IGamepadCalibration to push preset values back into
        /// its UI.
        /// </summary>
        [ObservableProperty]
        private object? _currentContentView;

        [ObservableProperty]
        private CalibrationFeatureItem? _currentCalibrationItem;

        [ObservableProperty]
        private GamepadInputStoragePreset? _currentPreset;

        [ObservableProperty]
        private CalibrationHardwareManager? _hardwareManager;

        /// <summary>
        /// Written only through the UI-thread post in UpdateResetEnabled.
        /// </summary>
        [ObservableProperty]
        private bool _isResetEnabled;

        /// <summary>
        /// Exists only from OnActivated until OnDeactivated; outside that window it is null.
        /// </summary>
        private OnboardProfileSaveViewModel? _onboardProfileViewModel;
        /// <summary>
        /// Set once a hardware write has been requested and then carried in both the Save and the
        /// Cancel messages; nothing in this class sets it back to false.
        /// </summary>
        private bool _savingToHardware;

        [RelayCommand]
        private void Save()
        {
            // Sends the live CurrentPreset object, which the sub-views have been editing in place,
            // not a copy.
            WeakReferenceMessenger.Default.Send(new GamepadPresetApplyMessage(CurrentPreset, _savingToHardware), BaseId);
        }

        [RelayCommand]
        private void Cancel()
        {
            // Sends the same message type as Save, but with a null preset instead of the edited
            // one.
            WeakReferenceMessenger.Default.Send(new GamepadPresetApplyMessage(null, _savingToHardware), BaseId);
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            // The header receives a deep clone, so its history starts from a snapshot that later
            // in-place edits of CurrentPreset do not change. CurrentPreset must already be set, as
            // Create does, or the null-forgiving dereference throws.
            _onboardProfileViewModel = OnboardProfileSaveViewModel.Create(CurrentPreset!.DeepClone());
            // When the header restores a history entry, its values are copied into the current
            // preset, the open sub-view reloads them and the reset button is recomputed. The event
            // is ignored if the restored state is not a gamepad preset or no preset is loaded.
            _onboardProfileViewModel.OnHistoryRestored += current =>
            {
                if (current is GamepadInputStoragePreset preset && CurrentPreset != null)
                {
                    ApplyPresetToCurrent(preset);
                    if (CurrentContentView is IGamepadCalibration calibrationView)
                    {
                        calibrationView.LoadPresetToUI(CurrentPreset);
                    }
                    UpdateResetEnabled(CurrentPreset);
                }
            };
            // The hardware write uses the header's current state, not CurrentPreset, and happens
            // only when a hardware manager was supplied and that state is a gamepad preset.
            _onboardProfileViewModel.OnSaveRequested += () =>
            {
                if (HardwareManager != null)
                {
                    var preset = _onboardProfileViewModel.GetCurrentState() as GamepadInputStoragePreset;
                    if (preset != null)
                    {
                        HardwareManager.SetPresetToHardware(preset, 1u);
                        _savingToHardware = true;
                    }
                }
            };
            // Places the header view model in the shell header, stretched across its width.
            WeakReferenceMessenger.Default.Send(new NavigateShellHeaderMessage
            {
                ViewModel = _onboardProfileViewModel,
                Alignment = Avalonia.Layout.HorizontalAlignment.Stretch,
            });

            // ResetCalibration sends this message on the same BaseId, so a reset passes through
            // here and is recorded in the header history via Execute. The reset state is
            // recomputed even when the message carries no data.
            WeakReferenceMessenger.Default.Register<OnboardProfileSaveMessage, ulong>(this, BaseId, (r, m) =>
            {
                if (_onboardProfileViewModel != null && m.RestoredData != null)
                {
                    _onboardProfileViewModel.Execute(m.RestoredData);
                }
                UpdateResetEnabled(CurrentPreset);
            });

            // Sets the initial reset-button state for the preset that was passed in.
            UpdateResetEnabled(CurrentPreset);
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();

            // The header is cleared and dropped before the shell is told to show no header. The
            // registration made in OnActivated is then removed, so reactivating does not register
            // a second handler.
            _onboardProfileViewModel?.Clear();
            _onboardProfileViewModel = null;
            WeakReferenceMessenger.Default.Send(new NavigateShellHeaderMessage
            {
                ViewModel = null,
            });
            WeakReferenceMessenger.Default.Unregister<OnboardProfileSaveMessage, ulong>(this, BaseId);
        }

        /// <summary>
        /// Does nothing without a preset. Otherwise it records the defaults in the header history,
        /// copies them into the current preset, refreshes the open sub-view and recomputes the
        /// reset button.
        /// </summary>
        [RelayCommand]
        public void ResetCalibration()
        {
            if (CurrentPreset == null)
                return;

            var defaultPreset = CreateDefaultPreset();

            // The messenger invokes the handler synchronously, so its UpdateResetEnabled call
            // still sees the old values. The call after ApplyPresetToCurrent posts the correct
            // state later, and that later post wins.
            WeakReferenceMessenger.Default.Send(new OnboardProfileSaveMessage(defaultPreset), BaseId);

            ApplyPresetToCurrent(defaultPreset);

            if (CurrentContentView is IGamepadCalibration calibrationView)
            {
                calibrationView.LoadPresetToUI(CurrentPreset);
            }

            UpdateResetEnabled(CurrentPreset);
        }

        /// <summary>
        /// The enabled value is computed on the calling thread at call time and only the assignment
        /// is posted to the UI thread. For example, a left-stick deadzone of 5 makes
        /// IsPresetAtDefault false, so the button is enabled.
        /// </summary>
        private void UpdateResetEnabled(GamepadInputStoragePreset? preset)
        {
            bool enabled = preset != null && !IsPresetAtDefault(preset);
            Avalonia.Threading.Dispatcher.UIThread.Post(() => IsResetEnabled = enabled);
        }

        /// <summary>
        /// Copies the values member by member into the existing object, so sub-view models created
        /// with CurrentPreset keep working on the same instance. The arrays are cloned so the
        /// target never shares them with the source. The preset's name and any member not listed
        /// are left unchanged.
        /// </summary>
        private void ApplyPresetToCurrent(GamepadInputStoragePreset source)
        {
            if (CurrentPreset == null) return;

            CurrentPreset.Thumbstick.Left.Deadzone = source.Thumbstick.Left.Deadzone;
            CurrentPreset.Thumbstick.Left.Outerzone = source.Thumbstick.Left.Outerzone;
            CurrentPreset.Thumbstick.Left.Mode = source.Thumbstick.Left.Mode;
            CurrentPreset.Thumbstick.Left.CustomizePoints = (int[])source.Thumbstick.Left.CustomizePoints.Clone();
            CurrentPreset.Thumbstick.Right.Deadzone = source.Thumbstick.Right.Deadzone;
            CurrentPreset.Thumbstick.Right.Outerzone = source.Thumbstick.Right.Outerzone;
            CurrentPreset.Thumbstick.Right.Mode = source.Thumbstick.Right.Mode;
            CurrentPreset.Thumbstick.Right.CustomizePoints = (int[])source.Thumbstick.Right.CustomizePoints.Clone();

            CurrentPreset.TriggerDeadzones.Left.StartPoint = source.TriggerDeadzones.Left.StartPoint;
            CurrentPreset.TriggerDeadzones.Left.EndPoint = source.TriggerDeadzones.Left.EndPoint;
            CurrentPreset.TriggerDeadzones.Right.StartPoint = source.TriggerDeadzones.Right.StartPoint;
            CurrentPreset.TriggerDeadzones.Right.EndPoint = source.TriggerDeadzones.Right.EndPoint;

            CurrentPreset.VibrationMotors.LeftMain = source.VibrationMotors.LeftMain;
            CurrentPreset.VibrationMotors.RightMain = source.VibrationMotors.RightMain;
            CurrentPreset.VibrationMotors.LeftTrigger = source.VibrationMotors.LeftTrigger;
            CurrentPreset.VibrationMotors.RightTrigger = source.VibrationMotors.RightTrigger;
        }

        /// <summary>
        /// Builds new objects on every call, so the returned preset shares no state with the
        /// defaults used elsewhere.
        /// </summary>
        private static GamepadInputStoragePreset CreateDefaultPreset()
        {
            return new GamepadInputStoragePreset
            {
                Thumbstick = new ThumbstickPair
                {
                    Left = new Thumbstick
                    {
                        Deadzone = DefaultThumbstickDeadzone,
                        Outerzone = DefaultThumbstickOuterzone,
                        Mode = DefaultThumbstickMode,
                        CustomizePoints = GetDefaultThumbstickCustomPoints()
                    },
                    Right = new Thumbstick
                    {
                        Deadzone = DefaultThumbstickDeadzone,
                        Outerzone = DefaultThumbstickOuterzone,
                        Mode = DefaultThumbstickMode,
                        CustomizePoints = GetDefaultThumbstickCustomPoints()
                    }
                },
                TriggerDeadzones = new TriggerDeadzonePair
                {
                    Left = new TriggerDeadzone
                    {
                        StartPoint = DefaultTriggerStartPoint,
                        EndPoint = DefaultTriggerEndPoint
                    },
                    Right = new TriggerDeadzone
                    {
                        StartPoint = DefaultTriggerStartPoint,
                        EndPoint = DefaultTriggerEndPoint
                    }
                },
                VibrationMotors = new VibrationMotorLevels
                {
                    LeftMain = DefaultVibrationStrength,
                    RightMain = DefaultVibrationStrength,
                    LeftTrigger = DefaultVibrationStrength,
                    RightTrigger = DefaultVibrationStrength
                }
            };
        }

        /// <summary>
        /// Short-circuits on the first group that differs. A right trigger with EndPoint 90
        /// therefore makes the result false without checking vibration.
        /// </summary>
        private static bool IsPresetAtDefault(GamepadInputStoragePreset preset)
        {
            return IsThumbstickAtDefault(preset.Thumbstick.Left) &&
                IsThumbstickAtDefault(preset.Thumbstick.Right) &&
                IsTriggerAtDefault(preset.TriggerDeadzones.Left) &&
                IsTriggerAtDefault(preset.TriggerDeadzones.Right) &&
                IsVibrationAtDefault(preset.VibrationMotors);
        }

        /// <summary>
        /// Compares deadzone, outer zone and mode only; custom points are ignored.
        /// </summary>
        private static bool IsThumbstickAtDefault(Thumbstick stick)
        {
            return stick.Deadzone == DefaultThumbstickDeadzone &&
                stick.Outerzone == DefaultThumbstickOuterzone &&
                stick.Mode == DefaultThumbstickMode;
        }

        private static bool IsTriggerAtDefault(TriggerDeadzone trigger)
        {
            return trigger.StartPoint == DefaultTriggerStartPoint &&
                trigger.EndPoint == DefaultTriggerEndPoint;
        }

        private static bool IsVibrationAtDefault(VibrationMotorLevels motors)
        {
            return motors.LeftMain == DefaultVibrationStrength &&
                motors.RightMain == DefaultVibrationStrength &&
                motors.LeftTrigger == DefaultVibrationStrength &&
                motors.RightTrigger == DefaultVibrationStrength;
        }

        /// <summary>
        /// Assigning a new collection triggers OnCalibrationItemsChanged, which selects its first
        /// item.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<CalibrationFeatureItem> _calibrationItems = new ObservableCollection<CalibrationFeatureItem>();

        /// <summary>
        /// Only fills sample data when the designer is running. At runtime the constructor leaves
        /// everything unset and Create supplies the values.
        /// </summary>
        public CalibrationEditViewModel()
        {
            if (Design.IsDesignMode)
            {
                BaseId = 7799076;
                CurrentPreset = new GamepadInputStoragePreset
                {
                    Name = "First-Person Shooter",
                };
                CalibrationItems = new ObservableCollection<CalibrationFeatureItem>()
                {
                    new CalibrationFeatureItem()
                    {
                        CalibrationType = CalibrationType.Thumbsticks,
                        DisplayName = Resources.ThumbsticksSubtitle,
                        IconPath = "avares://BELDATIX/Assets/Icons/icon-calibration-thumbsticks.svg"
                    },
                    new CalibrationFeatureItem()
                    {
                        CalibrationType = CalibrationType.Triggers,
                        DisplayName = Resources.TriggersSubtitle,
                        IconPath = "avares://BELDATIX/Assets/Icons/icon-calibration-triggers.svg"
                    },
                    new CalibrationFeatureItem()
                    {
                        CalibrationType = CalibrationType.Vibration,
                        DisplayName = Resources.VibrationSubtitle,
                        IconPath = "avares://BELDATIX/Assets/Icons/icon-calibration-vibration.svg"
                    }
                };
                // Re-selects the item already chosen by the CalibrationItems change hook, so the
                // property does not change again.
                CurrentCalibrationItem = CalibrationItems.FirstOrDefault();
            }
        }

        /// <summary>
        /// Order in the initializer matters. BaseId and CurrentPreset are assigned before
        /// CalibrationItems, so the selection triggered by that assignment finds a preset and the
        /// right channel id when it builds the first sub-view. HardwareManager is assigned last.
        /// </summary>
        internal static CalibrationEditViewModel Create(ulong baseId, GamepadInputStoragePreset preset, CalibrationHardwareManager? hardwareManager)
        {
            var calibrationItems = new ObservableCollection<CalibrationFeatureItem>()
            {
                new CalibrationFeatureItem()
                {
                    CalibrationType = CalibrationType.Thumbsticks,
                    DisplayName = Resources.ThumbsticksSubtitle,
                    IconPath = "avares://BELDATIX/Assets/Icons/icon-calibration-thumbsticks.svg"
                },
                new CalibrationFeatureItem()
                {
                    CalibrationType = CalibrationType.Triggers,
                    DisplayName = Resources.TriggersSubtitle,
                    IconPath = "avares://BELDATIX/Assets/Icons/icon-calibration-triggers.svg"
                },
                new CalibrationFeatureItem()
                {
                    CalibrationType = CalibrationType.Vibration,
                    DisplayName = Resources.VibrationSubtitle,
                    IconPath = "avares://BELDATIX/Assets/Icons/icon-calibration-vibration.svg"
                }
            };

            return new CalibrationEditViewModel()
            {
                BaseId = baseId,
                CurrentPreset = preset,
                CalibrationItems = calibrationItems,
                HardwareManager = hardwareManager,
            };
        }

        /// <summary>
        /// An empty collection leaves the current selection and content view as they were.
        /// </summary>
        partial void OnCalibrationItemsChanged(ObservableCollection<CalibrationFeatureItem> value)
        {
            if (value.Count > 0)
            {
                CurrentCalibrationItem = value.FirstOrDefault();
            }
        }

        /// <summary>
        /// Each selection sends a display message for the matching gamepad element and creates a
        /// new sub-view model over the shared preset. A null item or a missing preset leaves the
        /// content view unchanged, while an unlisted calibration type clears it.
        /// </summary>
        partial void OnCurrentCalibrationItemChanged(CalibrationFeatureItem? value)
        {
            if (value != null && CurrentPreset != null)
            {
                switch (value.CalibrationType)
                {
                    case CalibrationType.Thumbsticks:
                        WeakReferenceMessenger.Default.Send(
                            new GamepadDisplayElementMessage(DisplayType.Thumbstick),
                            BaseId);
                        CurrentContentView = ThumbsticksViewModel.Create(BaseId, CurrentPreset);
                        break;
                    case CalibrationType.Triggers:
                        WeakReferenceMessenger.Default.Send(
                            new GamepadDisplayElementMessage(DisplayType.TriggerDeadzone),
                            BaseId);
                        CurrentContentView = TriggersViewModel.Create(BaseId, CurrentPreset);
                        break;
                    case CalibrationType.Vibration:
                        WeakReferenceMessenger.Default.Send(
                            new GamepadDisplayElementMessage(DisplayType.VibrationMotor),
                            BaseId);
                        CurrentContentView = VibrationViewModel.Create(BaseId, CurrentPreset);
                        break;
                    default:
                        CurrentContentView = null;
                        break;
                }
            }
        }
    }
}
