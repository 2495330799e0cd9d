/*
 * Byte effect strategies; NONE is 0, then implicit values 1 through ImagePlayer at 12.
 */
namespace LightEngine;

public enum Strategy : byte
{
    NONE = 0,
    Breathing,
    Solid,
    Alternating,
    Confetti,
    SpectrumWave,
    Sun,
    Swipe,
    Explosion,
    Flame,
    Twilight,
    Wave,
    ImagePlayer    
}
