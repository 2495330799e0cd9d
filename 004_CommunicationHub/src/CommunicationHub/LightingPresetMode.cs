namespace CommunicationHub;

/// <summary>
/// Byte preset effect modes 0 to 9, with TurnOff 0 and None 255 for no mode.
/// </summary>
public enum LightingPresetMode : byte
{
    TurnOff = 0,
    Solid = 1,
    Breath = 2,
    Wave = 3,
    ColorCycle = 4,
    Confetti = 5,
    FrameLight = 6,
    VUMeter = 7,
    MirrorWave = 8,
    Alternating = 9,
    None = 255
}
