/*
 * Turns an Avalonia PhysicalKey into a short display label such as "5", "NP7", "F3", "L-CTRL" or
 * an arrow glyph. Digits, numpad digits, letters and function keys are handled first as ranges,
 * then a macOS check covers the Meta keys, then a fixed table covers the rest. Any key not covered
 * yields an empty string.
 */
using System;
using Avalonia.Input;

namespace BELDATIX.Controls.Commons;

public static class PhysicalKeyExtensions
{
    public static string GetName(this PhysicalKey key)
    {
        #region A-Z 0-9

        // Relies on Digit0 through Digit9 being consecutive enum values: the offset from Digit0 is
        // added to '0', so Digit5 gives '5' and the label "5".
        if (key >= PhysicalKey.Digit0 && key <= PhysicalKey.Digit9)
            return ((char)('0' + (key - PhysicalKey.Digit0))).ToString();

        // Uses the same offset trick with an "NP" prefix, so NumPad7 becomes "NP7" and stays
        // distinct from the top-row 7.
        if (key >= PhysicalKey.NumPad0 && key <= PhysicalKey.NumPad9)
            return "NP" + (char)('0' + (key - PhysicalKey.NumPad0));

        // Letter and function-key names equal their labels, so ToString gives them directly; A
        // prints as "A".
        if (key >= PhysicalKey.A && key <= PhysicalKey.Z)
            return key.ToString();

        if (key >= PhysicalKey.F1 && key <= PhysicalKey.F24)
            return key.ToString();

        #endregion

        // Checked before the table because the table also lists MetaLeft and MetaRight as "L-WIN"
        // and "R-WIN". On macOS these cases return first; on other systems the table's labels
        // apply.
        if (OperatingSystem.IsMacOS())
        {
            switch (key)
            {
                case PhysicalKey.MetaLeft: return "L-⌘";
                case PhysicalKey.MetaRight: return "R-⌘";
            }
        }

        // The discard arm returns an empty string for any unmatched key, so callers get a blank
        // label rather than an exception.
        return key switch
        {
            PhysicalKey.Backquote => "`",
            PhysicalKey.Backslash => "\\",
            PhysicalKey.BracketLeft => "{",
            PhysicalKey.BracketRight => "}",
            PhysicalKey.Comma => ",",
            PhysicalKey.Equal => "=",
            PhysicalKey.IntlBackslash => "\\",
            PhysicalKey.IntlRo => "/",
            PhysicalKey.IntlYen => "¥",
            PhysicalKey.Minus => "-",
            PhysicalKey.Period => ".",
            PhysicalKey.Quote => "'",
            PhysicalKey.Semicolon => ";",
            PhysicalKey.Slash => "/",

            PhysicalKey.AltLeft => "L-ALT",
            PhysicalKey.AltRight => "R-ALT",
            PhysicalKey.ControlLeft => "L-CTRL",
            PhysicalKey.ControlRight => "R-CTRL",
            PhysicalKey.ShiftLeft => "L-SFT",
            PhysicalKey.ShiftRight => "R-SFT",
            PhysicalKey.MetaLeft => "L-WIN",
            PhysicalKey.MetaRight => "R-WIN",
            PhysicalKey.Backspace => "⌫",
            PhysicalKey.CapsLock => "⇪",
            PhysicalKey.ContextMenu => "MENU",
            PhysicalKey.Enter => "↵",
            PhysicalKey.Space => "SPACE",
            PhysicalKey.Tab => "TAB",
            PhysicalKey.Delete => "DEL",
            PhysicalKey.End => "END",
            PhysicalKey.Home => "HOME",
            PhysicalKey.Insert => "INS",
            PhysicalKey.PageDown => "PG DN",
            PhysicalKey.PageUp => "PG UP",
            PhysicalKey.ArrowDown => "↓",
            PhysicalKey.ArrowLeft => "←",
            PhysicalKey.ArrowRight => "→",
            PhysicalKey.ArrowUp => "↑",
            PhysicalKey.NumLock => "LOCK",
            PhysicalKey.NumPadAdd => "NP+",
            PhysicalKey.NumPadClear => "LOCK",
            PhysicalKey.NumPadComma => "NP,",
            PhysicalKey.NumPadDecimal => "NP.",
            PhysicalKey.NumPadDivide => "NP/",
            PhysicalKey.NumPadEnter => "NP↵",
            PhysicalKey.NumPadEqual => "NP=",
            PhysicalKey.NumPadMultiply => "NP*",
            PhysicalKey.NumPadSubtract => "NP-",
            PhysicalKey.Escape => "ESC",
            PhysicalKey.PrintScreen => "PRINT",
            PhysicalKey.ScrollLock => "SCRLK",
            PhysicalKey.Pause => "PAUSE",
            _ => "",
        };
    }
}
