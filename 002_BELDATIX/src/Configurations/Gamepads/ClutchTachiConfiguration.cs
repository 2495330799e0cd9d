using BELDATIX.Controls.Previews.Models;
using BELDATIX.Controls.Commons;
using BELDATIX.Models.General;
using BELDATIX.Models.Storages.Calibration;
using BELDATIX.ViewModels.Calibration.ClutchTachi;
using BELDATIX.Commons;
using Avalonia;
using Avalonia.Media.Imaging;
using System.Collections.ObjectModel;
using Common;
using CommunicationHub;
using BELDATIX.Common.Keys;
using BELDATIX.Common.Lights;
using BELDATIX.Models.Keys;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Configurations.Gamepads
{
    /// <summary>
    /// Configuration for the Clutch Tachi one-handed gamepad: a stick whose four directions are
    /// analog keys, the A/B/X/Y buttons, two bumpers and two triggers, each lit by its own LED.
    /// Remapping, calibration and presets are read from and written to the device through the GIP
    /// service by the Clutch Tachi view models, so no calibration presets are stored here.
    /// </summary>
    internal class ClutchTachiConfiguration : ILightConfiguration, IKeyConfiguration, ICalibrationConfiguration, IGeneralConfiguration
    {
        #region Private Constants

        /// <summary>
        /// The twelve keys in preview order: three rows of four on the front image, each with its
        /// own LED (CustomLed1 to CustomLed12, lit position X 0 to 11).
        /// </summary>
        private static readonly GamePadDestinationKeyCode[] _keys =
        [
            GamePadDestinationKeyCode.LeftBumper, GamePadDestinationKeyCode.DPadUp, GamePadDestinationKeyCode.RightBumper, GamePadDestinationKeyCode.Y,
            GamePadDestinationKeyCode.DPadLeft, GamePadDestinationKeyCode.DPadDown, GamePadDestinationKeyCode.DPadRight, GamePadDestinationKeyCode.X,
            GamePadDestinationKeyCode.LeftTrigger, GamePadDestinationKeyCode.A, GamePadDestinationKeyCode.B, GamePadDestinationKeyCode.RightTrigger,
        ];

        private const double KEY_SIZE = 120;
        private const double KEY_PITCH = 150;
        private const double ORIGIN_X = 300;
        private const double ORIGIN_Y = 200;

        private static Point KeyPosition(int index) =>
            new(ORIGIN_X + index % 4 * KEY_PITCH, ORIGIN_Y + index / 4 * KEY_PITCH);

        #endregion

        #region IGeneralConfiguration

        public Bitmap GetVirtualDemoImage(int height) =>
            CommonUtils.DecodeBitmapFromAsset(new Uri("avares://BELDATIX.Assets/Gamepads/ClutchTachi/RGB.png"), height);

        #endregion

        #region ILightConfiguration

        public bool EnableBlurKeys => false;

        public Bitmap GetLightLayoutImage(CountryCode countryCode, SKUColor skuColor) =>
            Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Gamepads/ClutchTachi/Front.png"));

        public ObservableCollection<LightElement> GetLightKeyLayout(CountryCode countryCode)
        {
            var result = new ObservableCollection<LightElement>();
            for (var i = 0; i < _keys.Length; i++)
            {
                result.Add(new LightElement
                {
                    StartPosition = KeyPosition(i),
                    Size = new Size(KEY_SIZE, KEY_SIZE),
                    Context = new LightKeyCode((LedKeyCode)((int)LedKeyCode.CustomLed1 + i), new Point(i, 0))
                });
            }
            return result;
        }

        /// <summary>
        /// The effects the Clutch Tachi lighting page offers.
        /// </summary>
        public ObservableCollection<EffectType> GetSupportSWEffects() =>
            [EffectType.Solid, EffectType.Breathing, EffectType.Wave, EffectType.SpectrumWave];

        #endregion

        #region IKeyConfiguration

        public Bitmap GetKeyLayoutImage(CountryCode countryCode, SKUColor skuColor) =>
            Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Gamepads/ClutchTachi/Front.png"));

        public ObservableCollection<KeyElement> GetKeyLayout(CountryCode countryCode)
        {
            var result = new ObservableCollection<KeyElement>();
            for (var i = 0; i < _keys.Length; i++)
            {
                result.Add(CommonUtils.CreateKeyElement(KeyPosition(i), new Size(KEY_SIZE, KEY_SIZE),
                    CommonUtils.CreateKeyAssignment(_keys[i])));
            }
            return result;
        }

        /// <summary>
        /// Remapping goes through the Clutch Tachi's own assignment page.
        /// </summary>
        public ObservableCollection<KeyActionType> GetSupportedKeyActionTypes() => [KeyActionType.DeviceSpecific];

        #endregion

        #region ICalibrationConfiguration

        public Bitmap GetCalibrationLayoutImage(CountryCode countryCode, SKUColor skuColor) =>
            Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Gamepads/ClutchTachi/Front.png"));

        /// <summary>
        /// Every key is an analog key with its own actuation point and rapid trigger.
        /// </summary>
        public ObservableCollection<CalibrationElement> GetCalibrationKeyLayout(CountryCode countryCode)
        {
            var result = new ObservableCollection<CalibrationElement>();
            for (var i = 0; i < _keys.Length; i++)
            {
                result.Add(CommonUtils.CreateCalibrationElement(KeyPosition(i), new Size(KEY_SIZE, KEY_SIZE),
                    new UnifiedKey(_keys[i]), cornerRadius: KEY_SIZE / 2));
            }
            return result;
        }

        public ObservableCollection<CalibrationStoragePresetBase> CreateDefaultPresets(DeviceInformation deviceInfo) => [];

        public DeviceOverviewChilds CreateChildViewModels(CalibrationStorageData calibrationStorage, DeviceInformation deviceInfo) =>
            new(CalibrationPreviewViewModel.Create(deviceInfo), CalibrationsControlViewModel.Create(deviceInfo));

        #endregion
    }
}
