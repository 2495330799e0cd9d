/*
 * Describes the Clutch Talon gamepad to the rest of the app through the configuration interfaces
 * it implements. It supplies a firmware threshold, seven calibration presets, the calibration and
 * key-mapping elements drawn over front and back images, settings panel layout, and the view
 * models for the device overview and preview. Element positions are written in design coordinates:
 * each x is shifted by a shared offset, and every coordinate and size is multiplied by a shared
 * scale factor. Every member builds new objects on each call, and the class keeps no instance
 * state.
 */
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Controls.Commons;
using BELDATIX.Models;
using BELDATIX.Models.Calibration;
using BELDATIX.Models.General;
using BELDATIX.Models.Storages.Calibration;
using BELDATIX.ViewModels.Calibration.ClutchTalon;
using BELDATIX.Commons;
using BELDATIX.ViewModels.Calibration.Gamepad;
using BELDATIX.ViewModels.Settings;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media.Imaging;
using System.Collections.ObjectModel;
using CommunicationHub;
using BELDATIX.Common.Keys;
using BELDATIX.Common.Device;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Configurations.Gamepads
{
    /// <summary>
    /// Configuration for the ClutchTalon Gamepad.
    /// Features dual thumbsticks, triggers, and 2 paddle buttons.
    /// </summary>
    internal class ClutchTalonConfiguration : IKeyConfiguration, ICalibrationConfiguration, ISettingConfiguration, IGeneralConfiguration
    {
        #region Private Constants
        /// <summary>
        /// Multiplier applied to every design coordinate and size in the calibration and key
        /// layouts. The Scale property of each calibration element carries the same value.
        /// </summary>
        private static readonly double _scaleRatio = 3.0;
        /// <summary>
        /// Horizontal shift subtracted from every design x before scaling: (1009.90 - 1803.00 / 3)
        /// / 2 = (1009.90 - 601) / 2 = 204.45. For example, the left thumbstick's x of 302.20
        /// becomes (302.20 - 204.45) * 3 = 293.25.
        /// </summary>
        private static readonly double _centerOffsetX = (1009.90 - 1803.00 / _scaleRatio) / 2;
        #endregion

        #region IGeneralConfiguration.cs

        /// <summary>
        /// Gets the minimum required firmware version.
        /// </summary>
        /// <param name="isDongle">Whether the device is a dongle</param>
        /// <returns>The minimum required firmware version</returns>
        public uint MinimumRequiredFirmwareVersion(bool isDongle) => isDongle ? 16708U : 24900U;

        #endregion

        #region ICalibrationConfiguration.cs

        /// <summary>
        /// Creates a comprehensive collection of default calibration presets for Clutch Talon.
        /// </summary>
        /// <param name="deviceInfo">The device information</param>
        /// <returns>Collection of default calibration presets</returns>
        public ObservableCollection<CalibrationStoragePresetBase> CreateDefaultPresets(DeviceInformation deviceInfo)
        {
            // Builds seven presets in a fixed order, from First-Person Shooter to Performance, and
            // that order is the order of the returned collection. Each preset is a new instance,
            // so editing one returned collection leaves later calls unaffected.
            return new ObservableCollection<CalibrationStoragePresetBase>
            {
                CreateFirstPersonShooterPreset(),
                CreateRolePlayingGamePreset(),
                CreateRacingPreset(),
                CreateFightingGamePreset(),
                CreatePlatformerPreset(),
                CreateCompetitivePreset(),
                CreatePerformancePreset()
            };
        }

        /// <summary>
        /// Gets the calibration key layout for Clutch Talon Gamepad.
        /// Dual thumbsticks, triggers for input configuration and haptic feedback.
        /// </summary>
        /// <param name="countryCode">The country code</param>
        /// <returns>Collection of calibration elements including thumbsticks, triggers, and motor controls</returns>
        public ObservableCollection<CalibrationElement> GetCalibrationKeyLayout(CountryCode countryCode)
        {
            // Lays out eight calibration elements: two thumbsticks, four vibration motor circles
            // and two triggers. Each CornerRadius is half its square Size (54 for 108, 49 for 98),
            // so those elements draw round. The triggers mirror each other with Rotation 20 and
            // -20; their x is (215.51 - 204.45) * 3 = 33.18 on the left and (769.41 - 204.45) * 3
            // = 1694.88 on the right.
            return new ObservableCollection<CalibrationElement>
            {
                new ThumbstickCalibrationElement
                {
                    // Left thumbstick: x is (302.20 - 204.45) * 3 = 293.25, y is 81.24 * 3 =
                    // 243.72, and both sides are 108 * 3 = 324.
                    StartPosition = new Point((302.20 - _centerOffsetX) * _scaleRatio, 81.24 * _scaleRatio),
                    Size = new Size(108 * _scaleRatio, 108 * _scaleRatio),
                    CornerRadius = 54 * _scaleRatio,
                    Scale = _scaleRatio,
                    Context = GamepadCalibration.LeftThumbstick
                },
                new ThumbstickCalibrationElement
                {
                    StartPosition = new Point((528.50 - _centerOffsetX) * _scaleRatio, 176 * _scaleRatio),
                    Size = new Size(108 * _scaleRatio, 108 * _scaleRatio),
                    CornerRadius = 54 * _scaleRatio,
                    Scale = _scaleRatio,
                    Context = GamepadCalibration.RightThumbstick
                },

                new VibrationCalibrationElement
                {
                    StartPosition = new Point((303.96 - _centerOffsetX) * _scaleRatio, 1.44 * _scaleRatio),
                    Size = new Size(98 * _scaleRatio, 98 * _scaleRatio),
                    CornerRadius = 49 * _scaleRatio,
                    Scale = _scaleRatio,
                    Context = GamepadCalibration.LeftTriggerMotorLevel
                },
                new VibrationCalibrationElement
                {
                    StartPosition = new Point((628.96 - _centerOffsetX) * _scaleRatio, 1.44 * _scaleRatio),
                    Size = new Size(98 * _scaleRatio, 98 * _scaleRatio),
                    CornerRadius = 49 * _scaleRatio,
                    Scale = _scaleRatio,
                    Context = GamepadCalibration.RightTriggerMotorLevel
                },
                new VibrationCalibrationElement
                {
                    StartPosition = new Point((227.96 - _centerOffsetX) * _scaleRatio, 244.44 * _scaleRatio),
                    Size = new Size(98 * _scaleRatio, 98 * _scaleRatio),
                    CornerRadius = 49 * _scaleRatio,
                    Scale = _scaleRatio,
                    Context = GamepadCalibration.LeftMainMotorLevel
                },
                new VibrationCalibrationElement
                {
                    StartPosition = new Point((693.96 - _centerOffsetX) * _scaleRatio, 244.44 * _scaleRatio),
                    Size = new Size(98 * _scaleRatio, 98 * _scaleRatio),
                    CornerRadius = 49 * _scaleRatio,
                    Scale = _scaleRatio,
                    Context = GamepadCalibration.RightMainMotorLevel
                },
                new TriggerCalibrationElement
                {
                    StartPosition = new Point((215.51 - _centerOffsetX) * _scaleRatio, 0 * _scaleRatio),
                    Size = new Size(24 * _scaleRatio, 218 * _scaleRatio),
                    Scale = _scaleRatio,
                    Rotation = 20,
                    Context = GamepadCalibration.LeftTrigger
                },
                new TriggerCalibrationElement
                {
                    StartPosition = new Point((769.41 - _centerOffsetX) * _scaleRatio, 0 * _scaleRatio),
                    Size = new Size(24 * _scaleRatio, 218 * _scaleRatio),
                    Scale = _scaleRatio,
                    Rotation = -20,
                    Context = GamepadCalibration.RightTrigger
                }
            };
        }

        /// <summary>
        /// Gets the calibration layout image for the gamepad.
        /// </summary>
        /// <param name="countryCode">The country code</param>
        /// <param name="skuColor">The SKU color</param>
        /// <returns>The calibration layout image</returns>
        public Bitmap GetCalibrationLayoutImage(CountryCode countryCode, SKUColor skuColor)
        {
            // Returns the same front image for every country code and colour. The calibration
            // elements above are positioned over this image.
            return Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Gamepads/ClutchTalon/Front.png"));
        }

        /// <summary>
        /// Creates the child view models for the general device configuration.
        /// </summary>
        /// <param name="calibrationStorage">The calibration storage data</param>
        /// <param name="deviceInfo">The device information</param>
        /// <returns>The device overview children containing preview and control view models</returns>
        public DeviceOverviewChilds CreateChildViewModels(CalibrationStorageData calibrationStorage, DeviceInformation deviceInfo)
        {
            // One hardware manager, keyed by the device's BaseId, is created per call. It is
            // passed to both the preview and the control view model, so the two work against the
            // same instance.
            var hardwareManager = new CalibrationHardwareManager(deviceInfo.BaseId);
            var previewViewModel = CalibrationPreviewViewModel.Create(deviceInfo, hardwareManager);
            var controlViewModel = CalibrationControlViewModel.Create(deviceInfo, calibrationStorage, hardwareManager);
            return new DeviceOverviewChilds(previewViewModel, controlViewModel);
        }

        /// <summary>
        /// Gets the key layout for the Clutch Talon gamepad.
        /// Clutch Talon has dual thumbsticks, dual triggers, and two paddle buttons.
        /// Paddle buttons are positioned on both sides of the back of the controller.
        /// </summary>
        /// <param name="countryCode">The country code</param>
        /// <returns>Collection of key elements for Clutch Talon gamepad</returns>
        public ObservableCollection<KeyElement> GetKeyLayout(CountryCode countryCode)
        {
            // Two paddle keys, P2 and P3, share one size: 130.70 by 113.45 design units, or 392.1
            // by 340.35 after scaling. They share one row at y 193.87 * 3 = 581.61. Their x values
            // are (353.65 - 204.45) * 3 = 447.6 and (526 - 204.45) * 3 = 964.65.
            return new ObservableCollection<KeyElement>
            {
                CommonUtils.CreateKeyElement(new Point((353.65 - _centerOffsetX) * _scaleRatio, 193.87 * _scaleRatio), new Size(130.70 * _scaleRatio, 113.45 * _scaleRatio), CommonUtils.CreateKeyAssignment(GamePadSourceKeyCode.P2, false), "avares://BELDATIX/Assets/Icons/icon-button-rightpaddle.svg"),
                CommonUtils.CreateKeyElement(new Point((526d - _centerOffsetX) * _scaleRatio, 193.87 * _scaleRatio), new Size(130.70 * _scaleRatio, 113.45 * _scaleRatio), CommonUtils.CreateKeyAssignment(GamePadSourceKeyCode.P3, false), "avares://BELDATIX/Assets/Icons/icon-button-leftpaddle.svg"),
            };
        }

        /// <summary>
        /// Gets the key layout image for the Clutch Talon gamepad.
        /// </summary>
        /// <param name="countryCode">The country code</param>
        /// <param name="skuColor">The SKU color</param>
        /// <returns>The key layout image</returns>
        public Bitmap GetKeyLayoutImage(CountryCode countryCode, SKUColor skuColor)
        {
            // The key layout is drawn over the back image, which also does not depend on country
            // code or colour.
            return Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Gamepads/ClutchTalon/Back.png"));
        }

        /// <summary>
        /// Gets the supported key action types for the Clutch Talon gamepad.
        /// Clutch Talon supports Key Mapping for its two paddle buttons.
        /// </summary>
        /// <returns>Collection of supported key action types</returns>
        public ObservableCollection<KeyActionType> GetSupportedKeyActionTypes()
        {
            // A single action type, DeviceSpecific, is offered.
            return new ObservableCollection<KeyActionType>
            {
                KeyActionType.DeviceSpecific
            };
        }

        #region Preset Creation Methods

        /// <summary>
        /// Creates the First-Person Shooter preset
        /// </summary>
        private GamepadInputStoragePreset CreateFirstPersonShooterPreset()
        {
            // All four motors are at 0, and both sticks use NonLinearTwo curves. The right-stick
            // deadzone (3) is smaller than the left (5), and both trigger start points are 1.
            return new GamepadInputStoragePreset
            {
                Name = "First-Person Shooter",
                Thumbstick = new ThumbstickPair
                {
                    Left = new Thumbstick { Deadzone = 5, Outerzone = 100, Mode = ThumbstickMode.NonLinearTwo },
                    Right = new Thumbstick { Deadzone = 3, Outerzone = 100, Mode = ThumbstickMode.NonLinearTwo }
                },
                TriggerDeadzones = new TriggerDeadzonePair
                {
                    Left = new TriggerDeadzone { StartPoint = 1, EndPoint = 100 },
                    Right = new TriggerDeadzone { StartPoint = 1, EndPoint = 100 }
                },
                VibrationMotors = new VibrationMotorLevels
                {
                    LeftMain = 0,
                    RightMain = 0,
                    LeftTrigger = 0,
                    RightTrigger = 0
                }
            };
        }

        /// <summary>
        /// Creates the Role-Playing Game preset
        /// </summary>
        private GamepadInputStoragePreset CreateRolePlayingGamePreset()
        {
            // Matching stick deadzones of 10 with NonLinearThree curves. Trigger start points are
            // 5 and all four motors are at 90.
            return new GamepadInputStoragePreset
            {
                Name = "Role-Playing Game",
                Thumbstick = new ThumbstickPair
                {
                    Left = new Thumbstick { Deadzone = 10, Outerzone = 100, Mode = ThumbstickMode.NonLinearThree },
                    Right = new Thumbstick { Deadzone = 10, Outerzone = 100, Mode = ThumbstickMode.NonLinearThree }
                },
                TriggerDeadzones = new TriggerDeadzonePair
                {
                    Left = new TriggerDeadzone { StartPoint = 5, EndPoint = 100 },
                    Right = new TriggerDeadzone { StartPoint = 5, EndPoint = 100 }
                },
                VibrationMotors = new VibrationMotorLevels
                {
                    LeftMain = 90,
                    RightMain = 90,
                    LeftTrigger = 90,
                    RightTrigger = 90
                }
            };
        }

        /// <summary>
        /// Creates the Racing preset
        /// </summary>
        private GamepadInputStoragePreset CreateRacingPreset()
        {
            // The sticks differ: the left uses NonLinearFour with deadzone 3, and the right uses
            // NonLinearThree with deadzone 10. Motors run at the full 100, and trigger start
            // points are 3.
            return new GamepadInputStoragePreset
            {
                Name = "Racing",
                Thumbstick = new ThumbstickPair
                {
                    Left = new Thumbstick { Deadzone = 3, Outerzone = 100, Mode = ThumbstickMode.NonLinearFour },
                    Right = new Thumbstick { Deadzone = 10, Outerzone = 100, Mode = ThumbstickMode.NonLinearThree }
                },
                TriggerDeadzones = new TriggerDeadzonePair
                {
                    Left = new TriggerDeadzone { StartPoint = 3, EndPoint = 100 },
                    Right = new TriggerDeadzone { StartPoint = 3, EndPoint = 100 }
                },
                VibrationMotors = new VibrationMotorLevels
                {
                    LeftMain = 100,
                    RightMain = 100,
                    LeftTrigger = 100,
                    RightTrigger = 100
                }
            };
        }

        /// <summary>
        /// Creates the Fighting Game preset
        /// </summary>
        private GamepadInputStoragePreset CreateFightingGamePreset()
        {
            // Both sticks use NonLinearFour with deadzone 8. Trigger start points are 5 and every
            // motor is at 50.
            return new GamepadInputStoragePreset
            {
                Name = "Fighting Game",
                Thumbstick = new ThumbstickPair
                {
                    Left = new Thumbstick { Deadzone = 8, Outerzone = 100, Mode = ThumbstickMode.NonLinearFour },
                    Right = new Thumbstick { Deadzone = 8, Outerzone = 100, Mode = ThumbstickMode.NonLinearFour }
                },
                TriggerDeadzones = new TriggerDeadzonePair
                {
                    Left = new TriggerDeadzone { StartPoint = 5, EndPoint = 100 },
                    Right = new TriggerDeadzone { StartPoint = 5, EndPoint = 100 }
                },
                VibrationMotors = new VibrationMotorLevels
                {
                    LeftMain = 50,
                    RightMain = 50,
                    LeftTrigger = 50,
                    RightTrigger = 50
                }
            };
        }

        /// <summary>
        /// Creates the Platformer preset
        /// </summary>
        private GamepadInputStoragePreset CreatePlatformerPreset()
        {
            // Left stick NonLinearTwo at deadzone 5, right stick NonLinearThree at 12, which is
            // the largest deadzone among the seven presets. Trigger start points are 5 and the
            // motors are at 70.
            return new GamepadInputStoragePreset
            {
                Name = "Platformer",
                Thumbstick = new ThumbstickPair
                {
                    Left = new Thumbstick { Deadzone = 5, Outerzone = 100, Mode = ThumbstickMode.NonLinearTwo },
                    Right = new Thumbstick { Deadzone = 12, Outerzone = 100, Mode = ThumbstickMode.NonLinearThree }
                },
                TriggerDeadzones = new TriggerDeadzonePair
                {
                    Left = new TriggerDeadzone { StartPoint = 5, EndPoint = 100 },
                    Right = new TriggerDeadzone { StartPoint = 5, EndPoint = 100 }
                },
                VibrationMotors = new VibrationMotorLevels
                {
                    LeftMain = 70,
                    RightMain = 70,
                    LeftTrigger = 70,
                    RightTrigger = 70
                }
            };
        }

        /// <summary>
        /// Creates the Competitive preset
        /// </summary>
        private GamepadInputStoragePreset CreateCompetitivePreset()
        {
            // Smallest deadzones of all presets, 2 on each stick, with trigger start 0 and motors
            // off. Apart from its name, it differs from Performance only in these deadzones.
            return new GamepadInputStoragePreset
            {
                Name = "Competitive",
                Thumbstick = new ThumbstickPair
                {
                    Left = new Thumbstick { Deadzone = 2, Outerzone = 100, Mode = ThumbstickMode.NonLinearTwo },
                    Right = new Thumbstick { Deadzone = 2, Outerzone = 100, Mode = ThumbstickMode.NonLinearTwo }
                },
                TriggerDeadzones = new TriggerDeadzonePair
                {
                    Left = new TriggerDeadzone { StartPoint = 0, EndPoint = 100 },
                    Right = new TriggerDeadzone { StartPoint = 0, EndPoint = 100 }
                },
                VibrationMotors = new VibrationMotorLevels
                {
                    LeftMain = 0,
                    RightMain = 0,
                    LeftTrigger = 0,
                    RightTrigger = 0
                }
            };
        }

        /// <summary>
        /// Creates the Performance preset
        /// </summary>
        private GamepadInputStoragePreset CreatePerformancePreset()
        {
            // Same as Competitive except for deadzone 3 on both sticks. Every preset keeps
            // Outerzone and trigger EndPoint at 100, so the presets differ only in deadzones,
            // curves, trigger start points and motor levels.
            return new GamepadInputStoragePreset
            {
                Name = "Performance",
                Thumbstick = new ThumbstickPair
                {
                    Left = new Thumbstick { Deadzone = 3, Outerzone = 100, Mode = ThumbstickMode.NonLinearTwo },
                    Right = new Thumbstick { Deadzone = 3, Outerzone = 100, Mode = ThumbstickMode.NonLinearTwo }
                },
                TriggerDeadzones = new TriggerDeadzonePair
                {
                    Left = new TriggerDeadzone { StartPoint = 0, EndPoint = 100 },
                    Right = new TriggerDeadzone { StartPoint = 0, EndPoint = 100 }
                },
                VibrationMotors = new VibrationMotorLevels
                {
                    LeftMain = 0,
                    RightMain = 0,
                    LeftTrigger = 0,
                    RightTrigger = 0
                }
            };
        }
        #endregion

        #endregion

        #region ISettingConfiguration.cs

        /// <summary>
        /// Gets the panel pairs for Settings mapping.
        /// </summary>
        public Dictionary<PlaceHolder, PanelInformation> PanelPairs => new()
        {
            { PlaceHolder.UpperLeft, new PanelInformation { Panel = Panel.Device, PanelSize = new Size(266, 266) } },
            { PlaceHolder.Middle, new PanelInformation { Panel = Panel.GamepadControlMode, PanelSize = new Size(330, 266) } }
        };

        /// <summary>
        /// Gets the device panel information.
        /// </summary>
        public DevicePanelInformation DevicePanelInformation => new()
        {
            IsShowHear360 = false,
            IsShowWindowsSoundDevice = false,
            RowDefinitions = new ObservableCollection<RowDefinition>
            {
                new RowDefinition(new GridLength(19, GridUnitType.Pixel)),
                new RowDefinition(new GridLength(9, GridUnitType.Pixel)),
                new RowDefinition(new GridLength(20, GridUnitType.Pixel)),
                new RowDefinition(new GridLength(8, GridUnitType.Pixel)),
                new RowDefinition(new GridLength(172, GridUnitType.Pixel)),
                new RowDefinition(new GridLength(8, GridUnitType.Pixel)),
                new RowDefinition(new GridLength(20, GridUnitType.Pixel)),
            }
        };

        /// <summary>
        /// Gets the preview view model for the device.
        /// </summary>
        /// <param name="deviceInfo">The device information</param>
        /// <returns>The preview view model</returns>
        public CommunityToolkit.Mvvm.ComponentModel.ObservableRecipient GetPreviewViewModel(DeviceInformation deviceInfo)
        {

            // A new hardware manager is built on each call, as in CreateChildViewModels, but here
            // only a preview view model is attached to it.
            var hardwareManager = new CalibrationHardwareManager(deviceInfo.BaseId);
            // The returned task is not awaited. The preview view model below is therefore created
            // without waiting for this hardware read, called with argument 1, to finish.
            hardwareManager.GetPresetFromHardwareAsync(1);
            return CalibrationPreviewViewModel.Create(deviceInfo, hardwareManager);
        }

        #endregion

        #region IVirtualDemoConfiguration.cs
        /// <summary>
        /// Gets the virtual demo image for the given height.
        /// </summary>
        /// <param name="height">The height</param>
        /// <returns>The virtual demo image</returns>
        public Bitmap GetVirtualDemoImage(int height) => CommonUtils.DecodeBitmapFromAsset(new Uri($"avares://BELDATIX.Assets/Gamepads/ClutchTalon/RGB.png"), height);
        #endregion
    }
}
