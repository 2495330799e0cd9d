/*
 * Byte stick selector: Unknown 0, left 1, right 2.
 */
namespace CommunicationHub;

public enum ThumbstickTarget : byte
{
    Unknown = 0,
    Left = 1,
    Right = 2
}
