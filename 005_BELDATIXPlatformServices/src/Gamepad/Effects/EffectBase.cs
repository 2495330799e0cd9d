using Google.FlatBuffers;
using BELDATIX.Controls.Previews.Models;
using System.Collections.ObjectModel;

namespace BELDATIX.Platform.Services.Gamepad.Effects
{
    /// <summary>
    /// A light effect that the gamepad light engine runs once per frame to colour the preview keys.
    /// </summary>
    public abstract class EffectBase
    {
        public LightEngine.Strategy Type { get; protected set; }

        public abstract Offset<LightEngine.FramesData> Run(ObservableCollection<LightElement> keys, FlatBufferBuilder builder, double brightness = 1);

        /// <summary>
        /// Builds the preview effect for a device effect. Only the wave has a preview; any other
        /// mode gives null, and the light engine then sends no frames.
        /// </summary>
        public static EffectBase? Create(GIPLightEffect effect)
        {
            switch (effect?.Mode)
            {
                case GIPLightEffectMode.Wave:
                    return new WaveEffect
                    {
                        Colors = effect.Colors,
                        Angle = GetAngle(effect.Direction),
                        Speed = effect.Speed,
                    };
                default:
                    return null;
            }
        }

        /// <summary>
        /// The wave moves along the angle: 0 degrees to the right, 90 down, 180 left, 270 up.
        /// </summary>
        private static double GetAngle(GIPLightEffectDirection direction)
        {
            return (Direction)((int)direction - 1) switch
            {
                Direction.Right => 0,
                Direction.Down => 90,
                Direction.Left => 180,
                Direction.Up => 270,
                _ => 0,
            };
        }
    }
}
