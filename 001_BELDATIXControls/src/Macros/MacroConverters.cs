/*
 * Supplies binding converters that tell mouse buttons from keyboard keys and pick an SVG asset URI
 * for a mouse button; both classifying converters share the single list of mouse codes in
 * KeyIsMouse.
 */
using Avalonia.Data.Converters;

namespace BELDATIX.Controls.Macros;
internal static class MacroConverters
{
    public static readonly IValueConverter IsMouse =
        new FuncValueConverter<KeyCode, bool>(key => KeyIsMouse(key));

    /// <summary>
    /// The exact complement of IsMouse, so any code not in the mouse list, including ones added
    /// later, counts as keyboard.
    /// </summary>
    public static readonly IValueConverter IsKeyboard =
        new FuncValueConverter<KeyCode, bool>(key => KeyIsMouse(key) == false);

    public static readonly IValueConverter MouseIcon =
        new FuncValueConverter<KeyCode, string>(
            v =>
            {
                // Codes without their own icon, keyboard keys among them, fall back to the
                // left-button image.
                return v switch
                {
                    KeyCode.MouseLeft => "avares://BELDATIX.Controls/Assets/Icons/Macro/icon-mouse-left.svg",
                    KeyCode.MouseRight => "avares://BELDATIX.Controls/Assets/Icons/Macro/icon-mouse-right.svg",
                    KeyCode.MouseWheel => "avares://BELDATIX.Controls/Assets/Icons/Macro/icon-mouse-wheel.svg",
                    KeyCode.MouseWheelUp => "avares://BELDATIX.Controls/Assets/Icons/Macro/icon-mouse-wheel-up.svg",
                    KeyCode.MouseWheelDown => "avares://BELDATIX.Controls/Assets/Icons/Macro/icon-mouse-wheel-down.svg",
                    KeyCode.MouseBackward => "avares://BELDATIX.Controls/Assets/Icons/Macro/icon-mouse-button4.svg",
                    KeyCode.MouseForward => "avares://BELDATIX.Controls/Assets/Icons/Macro/icon-mouse-button5.svg",
                    KeyCode.MouseDPI => "avares://BELDATIX.Controls/Assets/Icons/Macro/icon-mouse-dpi.svg",
                    _ => "avares://BELDATIX.Controls/Assets/Icons/Macro/icon-mouse-left.svg",
                };
            });

    /// <summary>
    /// True only for the eight listed mouse codes; adding a mouse code here also changes
    /// IsKeyboard, while MouseIcon needs its own case.
    /// </summary>
    private static bool KeyIsMouse(KeyCode key)
    {
        return key == KeyCode.MouseLeft ||
               key == KeyCode.MouseRight ||
               key == KeyCode.MouseWheel ||
               key == KeyCode.MouseWheelUp ||
               key == KeyCode.MouseWheelDown ||
               key == KeyCode.MouseForward ||
               key == KeyCode.MouseBackward ||
               key == KeyCode.MouseDPI;
    }
}
