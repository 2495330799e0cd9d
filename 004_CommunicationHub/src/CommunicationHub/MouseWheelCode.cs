namespace CommunicationHub;

/// <summary>
/// Byte wheel codes; ScrollDown is 0xFF, which reads as -1 as a signed byte.
/// </summary>
public enum MouseWheelCode : byte
{
    Unknown = 0,
    ScrollUp = 1,
    ScrollDown = 0xFF,
}
