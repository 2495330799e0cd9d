namespace CommunicationHub;

/// <summary>
/// Byte tag naming one of five key code wrapper kinds, numbered 1 to 5; NONE is 0, the default, and
/// means no wrapper is selected.
/// </summary>
public enum SourceKeyCodeUnion : byte
{
    NONE = 0,                     // NONE
    KeyboardKeyCodeWrapper = 1,                     // KeyboardKeyCodeWrapper
    MouseKeyCodeWrapper = 2,                       // MouseKeyCodeWrapper
    MouseWheelCodeWrapper = 3,    // MouseWheelCodeWrapper
    MediaDACKeyCodeWrapper = 4,                      // MediaDACKeyCodeWrapper
    GamePadKeyCodeWrapper = 5,  // GamePadKeyCodeWrapper
}
