namespace CommunicationHub;

/// <summary>
/// Byte press state: 0 is released, and 128, with only the top bit set, is pressed.
/// </summary>
public enum PressAction : byte
{
    Released = 0,
    Pressed = 128,
}
