/*
 * Byte direction codes for presets: Unknown 0, then six directions 1 to 6.
 */
namespace CommunicationHub;

public enum LightingPresetDirection : byte
{
    Unknown = 0,
    Left = 1,
    Right = 2,
    Up = 3,
    Down = 4,
    CenterOut = 5,
    CenterIn = 6,
}
