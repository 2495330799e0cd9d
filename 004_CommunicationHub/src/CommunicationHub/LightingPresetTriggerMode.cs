namespace CommunicationHub;

/// <summary>
/// Byte trigger modes: TurnOff 0, effects from 128 up, None 255.
/// </summary>
public enum LightingPresetTriggerMode : byte
{
    TurnOff = 0,
    Fade = 128,
    Explosion = 129,
    SelviTecFlame = 130,
    None = 255,
}
