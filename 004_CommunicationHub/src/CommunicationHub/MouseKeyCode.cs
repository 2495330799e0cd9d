namespace CommunicationHub;

/// <summary>
/// Byte button codes; each button is a distinct single bit, 1 through 32.
/// </summary>
public enum MouseKeyCode : byte
{
    Unknown = 0,
    LeftButton = 1,
    RightButton = 2,
    MiddleButton = 4,
    BackButton = 8,
    ForwardButton = 16,
    DpiButton = 32
}
