/*
 * Names the six filter shapes an equalizer band can take.
 */
namespace BELDATIX.Controls.Composed.Audio
{
    public enum EqualizerBandType { LowPass, HighPass, Bell, LowShelf, HighShelf, Notch }

}
