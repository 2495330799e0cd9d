/*
 * Names the six directions in which a lighting effect can move.
 */
namespace BELDATIX.Platform.Services.Gamepad.Effects
{
    internal enum Direction
    {
        Left, // (0)
        Right, // (1)
        Up, // (2)
        Down, // (3)
        CenterOut, // (4)
        CenterIn, // (5)
    }
}
