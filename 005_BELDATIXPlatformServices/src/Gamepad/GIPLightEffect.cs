using Avalonia.Media;

namespace BELDATIX.Platform.Services.Gamepad
{
    /// <summary>
    /// One lighting effect of a gamepad profile, as it is sent to and read back from the device.
    /// Colors holds the three user colours (Color1 to Color3 of <see cref="GIPLightColorType"/>).
    /// </summary>
    public class GIPLightEffect
    {
        public GIPLightEffectMode Mode { get; set; }
        /// <summary>
        /// Device speed byte; the effects use 8 (fastest) to 124 (slowest).
        /// </summary>
        public byte Speed { get; set; }
        public GIPLightColorType ColorType { get; set; }
        public GIPLightEffectDirection Direction { get; set; }
        public Color[] Colors { get; } = new Color[3];
    }
}
