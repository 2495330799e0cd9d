using CommunicationHub;
using BELDATIX.Common.ClutchTachi;
using System.Collections.Generic;

namespace BELDATIX.Platform.Services.Gamepad
{
    /// <summary>
    /// The settings of the active profile of a gamepad, as last reported by the device. The Is...Updated
    /// flags tell the receivers of a ValueChangedMessage&lt;GIPDeviceProfile&gt; which part changed.
    /// </summary>
    public class GIPDeviceProfile
    {
        /// <summary>
        /// The three presets of the device: 1 rapid trigger, 2 normal, 3 custom.
        /// </summary>
        public const byte PROFILE_ID_RT = 1;
        public const byte PROFILE_ID_NORMAL = 2;
        public const byte PROFILE_ID_CUSTOM = 3;

        public byte ProfileId { get; set; }
        /// <summary>
        /// Firmware version, shown as one hexadecimal digit per version part.
        /// </summary>
        public ushort Version { get; set; }
        public byte Brightness { get; set; } = 100;
        public GIPSOCDStatus SOCDStatus { get; set; }
        public GIPLightEffect LightEffect { get; set; } = new();

        /// <summary>
        /// Source key to destination key; a key mapped to itself is not remapped.
        /// </summary>
        public Dictionary<GamePadDestinationKeyCode, GamePadDestinationKeyCode?> RemappableButtonConfig { get; } = new();
        public Dictionary<GamePadDestinationKeyCode, CalibrationKey> RapidTriggerConfig { get; } = new();

        public bool IsBasicInfoUpdated { get; set; }
        public bool IsBrightnessUpdated { get; set; }
        public bool IsLightEffectUpdated { get; set; }
        public bool IsRemappableButtonUpdated { get; set; }
        public bool IsRapidTriggerConfigUpdated { get; set; }
    }
}
