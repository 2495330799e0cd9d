using Avalonia;
using Common;

namespace BELDATIX.Common.Lights;

/// <summary>
/// Context of a lit layout element: the LED key code the light engine addresses, and the key's
/// cell in the light engine's grid (X column, Y row).
/// </summary>
public class LightKeyCode(LedKeyCode keyCode, Point position)
{
    public LedKeyCode KeyCode { get; } = keyCode;

    public Point Position { get; } = position;
}
