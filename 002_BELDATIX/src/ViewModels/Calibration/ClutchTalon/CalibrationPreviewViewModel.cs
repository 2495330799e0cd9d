/*
 * Keeps the calibration preview for one device in step with its thumbstick, vibration motor and
 * trigger deadzone settings. Assigning PreviewConfig rebuilds three lookups that map each
 * GamepadCalibration key to its layout element. Load and RefreshPreview then write the calibration
 * values into those elements. Once activated, messenger handlers registered under the BaseId token
 * push new values or switch which category of elements is visible. Create builds a runtime
 * instance for a connected device and assigns BaseId, PreviewConfig and HardwareManager in that
 * order. The layout lookups therefore exist before the first Load runs.
 */
using Avalonia.Controls;
using Avalonia.Media.Imaging;
using Avalonia.Collections;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Common.Device;
using BELDATIX.Configurations;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using BELDATIX.Messages.Calibration;
using BELDATIX.Models.Calibration;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Calibration.ClutchTalon
{
    public partial class CalibrationPreviewViewModel : PreviewViewModelBase
    {
        /// <summary>Target device base id. レポートの対象BaseId（自機以外のメッセージを無視する）。</summary>
        [ObservableProperty] private ulong _baseId;
        /// <summary>
        /// Assigning a new config triggers OnPreviewConfigChanged, which rebuilds the element
        /// lookups. Changing only the Image of the current config does not trigger it.
        /// </summary>
        [ObservableProperty] private CalibrationPreviewConfig _previewConfig;
        /// <summary>
        /// Supplies CurrentState for Load. Assigning a non-null manager loads its state into the
        /// preview immediately.
        /// </summary>
        [ObservableProperty] private CalibrationHardwareManager? _hardwareManager;
        /// <summary>
        /// The star row takes whatever height is left after the fixed rows. In an 800 pixel grid,
        /// the image row gets 800 - 32 - 360 = 408 pixels.
        /// </summary>
        [ObservableProperty] public ObservableCollection<RowDefinition> _previewRowDefinitions =
        [
            new RowDefinition(new GridLength(32, GridUnitType.Pixel)),  // タイトル
            new RowDefinition(new GridLength(1, GridUnitType.Star)),    // プレビュー画像
            new RowDefinition(new GridLength(360, GridUnitType.Pixel)), // 定数と入力列
        ];

        /// <summary>
        /// Filled only by OnPreviewConfigChanged, with one element per key. If a layout has two
        /// elements with the same key, the later one replaces the earlier.
        /// </summary>
        private Dictionary<GamepadCalibration, ThumbstickCalibrationElement> _thumbstickElements = new Dictionary<GamepadCalibration, ThumbstickCalibrationElement>();
        private Dictionary<GamepadCalibration, VibrationCalibrationElement> _vibrationElements = new Dictionary<GamepadCalibration, VibrationCalibrationElement>();
        private Dictionary<GamepadCalibration, TriggerCalibrationElement> _triggerElements = new Dictionary<GamepadCalibration, TriggerCalibrationElement>();
        /// <summary>
        /// Only the designer builds a sample ClutchTalon layout, with Unknown country and colour.
        /// At runtime PreviewConfig stays null until it is assigned, for example by Create.
        /// </summary>
        public CalibrationPreviewViewModel()
        {
            if (Avalonia.Controls.Design.IsDesignMode)
            {
                var config = DeviceModelExtension.GetDeviceCalibrationConfiguration(CommunicationHub.Products.ClutchTalon);

                var key = config.GetCalibrationKeyLayout(CommunicationHub.CountryCode.Unknown);
                var image = config.GetCalibrationLayoutImage(CommunicationHub.CountryCode.Unknown, CommunicationHub.SKUColor.Unknown);

                PreviewConfig = new CalibrationPreviewConfig
                {
                    Image = image,
                    KeyLayouts = key
                };
            }
        }

        /// <summary>
        /// The current state is loaded first, so the preview is filled before any message arrives.
        /// Handlers are registered with BaseId as the token, so messages sent for another device's
        /// id do not reach this instance.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            Load(HardwareManager);
            // HID受信・アプリ内の通知をPreview要素に反映する（BaseIdで自機に絞り込み）
            WeakReferenceMessenger.Default.Register<GamepadPreviewApplyMessage, ulong>(this, BaseId, (_, message) =>
            {
                RefreshPreview(message.Thumbstick, message.VibrationMotors, message.TriggerDeadzones);
            });
            WeakReferenceMessenger.Default.Register<GamepadDisplayElementMessage, ulong>(this, BaseId, (_, message) =>
            {
                // Each specific DisplayType shows its own category and hides the other two, while
                // All shows every category. Any other value leaves visibility as it was.
                switch (message.Dispay)
                {
                    case DisplayType.All:
                        SetThumbstickElementsDisplay(true);
                        SetVibrationElementsDisplay(true);
                        SetTriggerElementsDisplay(true);
                        break;
                    case DisplayType.Thumbstick:
                        SetThumbstickElementsDisplay(true);
                        SetVibrationElementsDisplay(false);
                        SetTriggerElementsDisplay(false);
                        break;
                    case DisplayType.VibrationMotor:
                        SetThumbstickElementsDisplay(false);
                        SetVibrationElementsDisplay(true);
                        SetTriggerElementsDisplay(false);
                        break;
                    case DisplayType.TriggerDeadzone:
                        SetThumbstickElementsDisplay(false);
                        SetVibrationElementsDisplay(false);
                        SetTriggerElementsDisplay(true);
                        break;
                    default:
                        break;
                }
            });
        }

        /// <summary>
        /// Both message types are unregistered with the BaseId token, the same token used to
        /// register them.
        /// </summary>
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            Load(HardwareManager);
            WeakReferenceMessenger.Default.Unregister<GamepadPreviewApplyMessage, ulong>(this, BaseId);
            WeakReferenceMessenger.Default.Unregister<GamepadDisplayElementMessage, ulong>(this, BaseId);
        }
        /// <summary>
        /// Applies the same visibility to every thumbstick element. With an empty lookup nothing
        /// changes.
        /// </summary>
        private void SetThumbstickElementsDisplay(bool display)
        {
            foreach (var (key, value) in _thumbstickElements)
            {
                value.IsVisible = display;
            }
        }
        private void SetVibrationElementsDisplay(bool display)
        {
            foreach (var (key, value) in _vibrationElements)
            {
                value.IsVisible = display;
            }
        }
        private void SetTriggerElementsDisplay(bool display)
        {
            foreach (var (key, value) in _triggerElements)
            {
                value.IsVisible = display;
            }
        }
        /// <summary>
        /// With a null manager nothing happens, and the elements keep their current values.
        /// </summary>
        private void Load(CalibrationHardwareManager? hardwareManager)
        {
            if (hardwareManager == null)
            {
                return;
            }

            var current = hardwareManager.CurrentState;
            RefreshPreview(current.Thumbstick, current.VibrationMotors, current.TriggerDeadzones);
        }
        /// <summary>
        /// Returns early if the pair, the config or the thumbstick lookup is missing. Otherwise
        /// each side is written only if its key is in the layout. Deadzone becomes the element
        /// Minimum and Outerzone becomes its Maximum.
        /// </summary>
        private void UpdateThumbstickStatus(Models.Storages.Calibration.ThumbstickPair thumbstick)
        {
            if (thumbstick == null || PreviewConfig == null || _thumbstickElements.Count == 0)
            {
                return;
            }

            if (_thumbstickElements.TryGetValue(GamepadCalibration.LeftThumbstick, out var leftThumbstick))
            {
                leftThumbstick.Minimum = (int)thumbstick.Left.Deadzone;
                leftThumbstick.Maximum = (int)thumbstick.Left.Outerzone;
            }
            if (_thumbstickElements.TryGetValue(GamepadCalibration.RightThumbstick, out var rightThumbstick))
            {
                rightThumbstick.Minimum = (int)thumbstick.Right.Deadzone;
                rightThumbstick.Maximum = (int)thumbstick.Right.Outerzone;
            }
        }
        /// <summary>
        /// Each of the four motor levels goes only to the element registered under its own key. A
        /// layout without, say, trigger motors updates only the main motors.
        /// </summary>
        private void UpdateVibrationLevel(Models.Storages.Calibration.VibrationMotorLevels vibrationMotors)
        {
            if (vibrationMotors == null || PreviewConfig == null || _vibrationElements.Count == 0)
            {
                return;
            }

            if (_vibrationElements.TryGetValue(GamepadCalibration.LeftMainMotorLevel, out var leftMain))
            {
                leftMain.VibrationStrength = (int)vibrationMotors.LeftMain;
            }
            if (_vibrationElements.TryGetValue(GamepadCalibration.LeftTriggerMotorLevel, out var leftTrigger))
            {
                leftTrigger.VibrationStrength = (int)vibrationMotors.LeftTrigger;
            }
            if (_vibrationElements.TryGetValue(GamepadCalibration.RightMainMotorLevel, out var rightMain))
            {
                rightMain.VibrationStrength = (int)vibrationMotors.RightMain;
            }
            if (_vibrationElements.TryGetValue(GamepadCalibration.RightTriggerMotorLevel, out var rightTrigger))
            {
                rightTrigger.VibrationStrength = (int)vibrationMotors.RightTrigger;
            }
        }
        /// <summary>
        /// The start point becomes the element Minimum and the end point becomes its Maximum. Each
        /// side is skipped if its key is not in the layout.
        /// </summary>
        private void UpdateTriggerDeadzone(Models.Storages.Calibration.TriggerDeadzonePair triggerDeadzones)
        {
            if (triggerDeadzones == null || PreviewConfig == null || _triggerElements.Count == 0)
            {
                return;
            }

            if (_triggerElements.TryGetValue(GamepadCalibration.LeftTrigger, out var leftTrigger))
            {
                leftTrigger.Minimum = (int)triggerDeadzones.Left.StartPoint;
                leftTrigger.Maximum = (int)triggerDeadzones.Left.EndPoint;
            }
            if (_triggerElements.TryGetValue(GamepadCalibration.RightTrigger, out var rightTrigger))
            {
                rightTrigger.Minimum = (int)triggerDeadzones.Right.StartPoint;
                rightTrigger.Maximum = (int)triggerDeadzones.Right.EndPoint;
            }
        }

        /// <summary>
        /// The lookups are cleared before the null check. This way elements from a previous layout
        /// are dropped even when the new config or its KeyLayouts is null.
        /// </summary>
        partial void OnPreviewConfigChanged(CalibrationPreviewConfig value)
        {
            _thumbstickElements.Clear();
            _vibrationElements.Clear();
            _triggerElements.Clear();
            if (value?.KeyLayouts is null) return;

            foreach (var element in value.KeyLayouts)
            {
                // An element counts only if its type matches and its Context is a
                // GamepadCalibration. All other layout elements are left out of every lookup and
                // are not touched by updates or visibility changes.
                if (element is ThumbstickCalibrationElement thumbstick &&
                    thumbstick.Context is GamepadCalibration thumbstickCalibration)
                {
                    _thumbstickElements[thumbstickCalibration] = thumbstick;
                }
                else if (element is VibrationCalibrationElement vibration &&
                         vibration.Context is GamepadCalibration vibrationCalibration)
                {
                    _vibrationElements[vibrationCalibration] = vibration;
                }
                else if (element is TriggerCalibrationElement trigger &&
                         trigger.Context is GamepadCalibration triggerCalibration)
                {
                    _triggerElements[triggerCalibration] = trigger;
                }
            }
        }
        /// <summary>
        /// Assigning null is ignored, so the preview keeps the values it already shows.
        /// </summary>
        partial void OnHardwareManagerChanged(CalibrationHardwareManager? value)
        {
            if (value is not null) Load(HardwareManager);
        }

        /// <summary>
        /// Each category is checked separately. A null thumbstick pair, for example, still lets
        /// vibration and trigger values through.
        /// </summary>
        private void RefreshPreview(Models.Storages.Calibration.ThumbstickPair thumbstick, Models.Storages.Calibration.VibrationMotorLevels vibrationMotors, Models.Storages.Calibration.TriggerDeadzonePair triggerDeadzones)
        {
            UpdateThumbstickStatus(thumbstick);
            UpdateVibrationLevel(vibrationMotors);
            UpdateTriggerDeadzone(triggerDeadzones);
        }

        /// <summary>
        /// Only the image on the existing config is replaced, so key layouts and lookups stay as
        /// they are. If PreviewConfig is null, the new image is discarded.
        /// </summary>
        public override void UpdatePreviewImage(CommunicationHub.SKUColor skuColor, DeviceInformation deviceInfo)
        {
            var config = DeviceModelExtension.GetDeviceCalibrationConfiguration(deviceInfo.DeviceModel);

            var image = config.GetCalibrationLayoutImage(deviceInfo.CountryCode, skuColor);
            if (PreviewConfig is not null) PreviewConfig.Image = image;
        }

        // 接続デバイス情報から生成するファクトリ（マルチデバイスNavigation用）
        internal static CalibrationPreviewViewModel Create(DeviceInformation deviceInfo, CalibrationHardwareManager hardwareManager)
        {
            // Layout and image both come from the device's country code, and the image also uses
            // the device's SKU colour.
            var config = DeviceModelExtension.GetDeviceCalibrationConfiguration(deviceInfo.DeviceModel);

            var key = config.GetCalibrationKeyLayout(deviceInfo.CountryCode);
            var image = config.GetCalibrationLayoutImage(deviceInfo.CountryCode, deviceInfo.SKUColor);

            var previewConfig = new CalibrationPreviewConfig
            {
                Image = image,
                KeyLayouts = key
            };

            // The initializer order matters. PreviewConfig fills the lookups before
            // HardwareManager calls Load, so the first values land on existing elements.
            return new CalibrationPreviewViewModel
            {
                BaseId = deviceInfo.BaseId,
                PreviewConfig = previewConfig,
                HardwareManager = hardwareManager,
            };
        }
    }
}
