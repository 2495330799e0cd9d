namespace BELDATIX.Controls.Macros;

/// <summary>
/// Key tests and display text for macro steps.
/// </summary>
internal static class MacroUtils
{
    /// <summary>
    /// Every code from 512 up counts as a mouse button.
    /// </summary>
    public static bool IsMouseButton(KeyCode key) => (int)key >= 512;

    /// <summary>
    /// Depends on enum order: every member declared from LeftCtrl to RightWin counts.
    /// </summary>
    public static bool IsModifier(KeyCode key) => key >= KeyCode.LeftCtrl && key <= KeyCode.RightWin;

    /// <summary>
    /// Digit keys drop their first character, so D5 shows as 5.
    /// </summary>
    public static string KeyCodeToText(KeyCode key) => key switch
    {
        >= KeyCode.D1 and <= KeyCode.D0 => key.ToString().Substring(1),
        KeyCode.LeftCtrl or KeyCode.RightCtrl => "Ctrl",
        KeyCode.LeftShift or KeyCode.RightShift => "Shift",
        KeyCode.LeftAlt or KeyCode.RightAlt => "Alt",
        KeyCode.LeftWin or KeyCode.RightWin => "Win",
        _ => key.ToString(),
    };
}
