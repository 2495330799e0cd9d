namespace CommunicationHub;

/// <summary>
/// Byte SOCD modes 0 to 4, with AbsolutePriority implicitly 3; Undefined is 255.
/// </summary>
public enum SOCDBehaviour : byte
{
    Disable = 0,
    LastInputPriority = 1,
    Neutral = 2,
    AbsolutePriority,
    FirstInputPriority = 4,
    Undefined = 255,
}
