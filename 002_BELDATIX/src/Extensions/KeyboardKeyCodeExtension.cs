/*
 * Produces key-cap text and icon paths for keyboard key codes. GetIconPath returns an SVG path for
 * the four arrows, Noconvert and Convert, and null for any other key. ToNormalString and
 * ToShortString share one label table and differ only on five wide keys, where ToShortString
 * breaks the label over two lines with "\n". Keys missing from both label tables fall back to the
 * upper-cased enum name. Labels are not unique: the top-row and keypad digits, and several
 * symbols, give the same text.
 */
using BELDATIX.Controls.Previews.Models;

namespace BELDATIX.Extensions;

internal static class KeyboardKeyCodeExtension
{
    /// <summary>
    /// Returns null for every key other than these six. The arrow keys also have glyph labels in
    /// ToNormalString, so a caller can show either form.
    /// </summary>
    internal static string GetIconPath(this CommunicationHub.KeyboardKeyCode value)
    {
        return value switch
        {
            CommunicationHub.KeyboardKeyCode.Left => "avares://BELDATIX/Assets/Icons/icon-key-left.svg",
            CommunicationHub.KeyboardKeyCode.Up => "avares://BELDATIX/Assets/Icons/icon-key-up.svg",
            CommunicationHub.KeyboardKeyCode.Right => "avares://BELDATIX/Assets/Icons/icon-key-right.svg",
            CommunicationHub.KeyboardKeyCode.Down => "avares://BELDATIX/Assets/Icons/icon-key-down.svg",
            CommunicationHub.KeyboardKeyCode.Noconvert => "avares://BELDATIX/Assets/Icons/icon-key-nonconvert.svg",
            CommunicationHub.KeyboardKeyCode.Convert => "avares://BELDATIX/Assets/Icons/icon-key-convert.svg",
            _ => null
        };
    }
    /// <summary>
    /// Single-line labels. A key with no arm falls back to its enum name in upper case; for example
    /// Noconvert gives "NOCONVERT". string.ToUpper uses the current culture, so letters such as i
    /// can upper-case differently under some cultures. Different keys can share a label: E0 and Kp0
    /// both give "0", and Equal, like Kpplus, gives "+", so a label cannot be mapped back to one
    /// key.
    /// </summary>
    internal static string ToNormalString(this CommunicationHub.KeyboardKeyCode value)
    {
        return value switch
        {
            CommunicationHub.KeyboardKeyCode.Scrolllock => "SCRLK",
            CommunicationHub.KeyboardKeyCode.Sysrq => "PRNT",
            CommunicationHub.KeyboardKeyCode.Leftshift => "L-SHIFT",
            CommunicationHub.KeyboardKeyCode.Leftctrl => "L-CTRL",
            CommunicationHub.KeyboardKeyCode.Leftalt => "L-ALT",
            CommunicationHub.KeyboardKeyCode.Leftmeta => "WIN",
            CommunicationHub.KeyboardKeyCode.Rightshift => "R-SHIFT",
            CommunicationHub.KeyboardKeyCode.Rightctrl => "R-CTRL",
            CommunicationHub.KeyboardKeyCode.Space => "SPACE",
            CommunicationHub.KeyboardKeyCode.Rightalt => "R-ALT",
            CommunicationHub.KeyboardKeyCode.Compose => "MENU",
            CommunicationHub.KeyboardKeyCode.Left => "◀",
            CommunicationHub.KeyboardKeyCode.Down => "▼",
            CommunicationHub.KeyboardKeyCode.Right => "▶",
            CommunicationHub.KeyboardKeyCode.Up => "▲",
            CommunicationHub.KeyboardKeyCode.Backspace => "BACKSPACE",
            CommunicationHub.KeyboardKeyCode.Backslash => @"\",
            CommunicationHub.KeyboardKeyCode.Minus => "-",
            CommunicationHub.KeyboardKeyCode.Equal => "+",
            CommunicationHub.KeyboardKeyCode.Grave => "`",
            CommunicationHub.KeyboardKeyCode.Semicolon => ";",
            CommunicationHub.KeyboardKeyCode.Apostrophe => "'",
            CommunicationHub.KeyboardKeyCode.Comma => ",",
            CommunicationHub.KeyboardKeyCode.Dot => ".",
            CommunicationHub.KeyboardKeyCode.Slash => "/",
            CommunicationHub.KeyboardKeyCode.E0 => "0",
            CommunicationHub.KeyboardKeyCode.E1 => "1",
            CommunicationHub.KeyboardKeyCode.E2 => "2",
            CommunicationHub.KeyboardKeyCode.E3 => "3",
            CommunicationHub.KeyboardKeyCode.E4 => "4",
            CommunicationHub.KeyboardKeyCode.E5 => "5",
            CommunicationHub.KeyboardKeyCode.E6 => "6",
            CommunicationHub.KeyboardKeyCode.E7 => "7",
            CommunicationHub.KeyboardKeyCode.E8 => "8",
            CommunicationHub.KeyboardKeyCode.E9 => "9",
            CommunicationHub.KeyboardKeyCode.Leftbrace => "[",
            CommunicationHub.KeyboardKeyCode.Rightbrace => "]",
            CommunicationHub.KeyboardKeyCode.Insert => "INS",
            CommunicationHub.KeyboardKeyCode.Home => "HOME",
            CommunicationHub.KeyboardKeyCode.Pageup => "PG UP",
            CommunicationHub.KeyboardKeyCode.Delete => "DEL",
            CommunicationHub.KeyboardKeyCode.Pagedown => "PG DN",
            CommunicationHub.KeyboardKeyCode.Kpplus => "+",
            CommunicationHub.KeyboardKeyCode.Kpminus => "-",
            CommunicationHub.KeyboardKeyCode.Kpasterisk => "*",
            CommunicationHub.KeyboardKeyCode.Kpslash => "/",
            CommunicationHub.KeyboardKeyCode.Numlock => "NUM",
            CommunicationHub.KeyboardKeyCode.Kpenter => "ENT",
            CommunicationHub.KeyboardKeyCode.Kpdot => ".",
            CommunicationHub.KeyboardKeyCode.Kp0 => "0",
            CommunicationHub.KeyboardKeyCode.Kp1 => "1",
            CommunicationHub.KeyboardKeyCode.Kp2 => "2",
            CommunicationHub.KeyboardKeyCode.Kp3 => "3",
            CommunicationHub.KeyboardKeyCode.Kp4 => "4",
            CommunicationHub.KeyboardKeyCode.Kp5 => "5",
            CommunicationHub.KeyboardKeyCode.Kp6 => "6",
            CommunicationHub.KeyboardKeyCode.Kp7 => "7",
            CommunicationHub.KeyboardKeyCode.Kp8 => "8",
            CommunicationHub.KeyboardKeyCode.Kp9 => "9",
            _ => value.ToString().ToUpper()
        };
    }
    /// <summary>
    /// Same labels and fallback as ToNormalString except for five keys. Leftshift, Leftctrl,
    /// Rightshift and Rightctrl split after the hyphen, so Leftshift gives "L-\nSHIFT". Backspace
    /// becomes the abbreviated "BCK\nSPCE". The "\n" lets the text wrap onto two lines on a narrow
    /// key cap. A change to a label should be made in both tables to keep them in step.
    /// </summary>
    internal static string ToShortString(this CommunicationHub.KeyboardKeyCode value)
    {
        // Leftalt, Rightalt and Space keep their one-line text here; only the four Shift and Ctrl
        // keys and Backspace carry a line break.
        return value switch
        {
            CommunicationHub.KeyboardKeyCode.Scrolllock => "SCRLK",
            CommunicationHub.KeyboardKeyCode.Sysrq => "PRNT",
            CommunicationHub.KeyboardKeyCode.Leftshift => "L-\nSHIFT",
            CommunicationHub.KeyboardKeyCode.Leftctrl => "L-\nCTRL",
            CommunicationHub.KeyboardKeyCode.Leftalt => "L-ALT",
            CommunicationHub.KeyboardKeyCode.Leftmeta => "WIN",
            CommunicationHub.KeyboardKeyCode.Rightshift => "R-\nSHIFT",
            CommunicationHub.KeyboardKeyCode.Rightctrl => "R-\nCTRL",
            CommunicationHub.KeyboardKeyCode.Rightalt => "R-ALT",
            CommunicationHub.KeyboardKeyCode.Space => "SPACE",
            CommunicationHub.KeyboardKeyCode.Compose => "MENU",
            CommunicationHub.KeyboardKeyCode.Left => "◀",
            CommunicationHub.KeyboardKeyCode.Down => "▼",
            CommunicationHub.KeyboardKeyCode.Right => "▶",
            CommunicationHub.KeyboardKeyCode.Up => "▲",
            CommunicationHub.KeyboardKeyCode.Backspace => "BCK\nSPCE",
            CommunicationHub.KeyboardKeyCode.Backslash => @"\",
            CommunicationHub.KeyboardKeyCode.Minus => "-",
            CommunicationHub.KeyboardKeyCode.Equal => "+",
            CommunicationHub.KeyboardKeyCode.Grave => "`",
            CommunicationHub.KeyboardKeyCode.Semicolon => ";",
            CommunicationHub.KeyboardKeyCode.Apostrophe => "'",
            CommunicationHub.KeyboardKeyCode.Comma => ",",
            CommunicationHub.KeyboardKeyCode.Dot => ".",
            CommunicationHub.KeyboardKeyCode.Slash => "/",
            CommunicationHub.KeyboardKeyCode.E0 => "0",
            CommunicationHub.KeyboardKeyCode.E1 => "1",
            CommunicationHub.KeyboardKeyCode.E2 => "2",
            CommunicationHub.KeyboardKeyCode.E3 => "3",
            CommunicationHub.KeyboardKeyCode.E4 => "4",
            CommunicationHub.KeyboardKeyCode.E5 => "5",
            CommunicationHub.KeyboardKeyCode.E6 => "6",
            CommunicationHub.KeyboardKeyCode.E7 => "7",
            CommunicationHub.KeyboardKeyCode.E8 => "8",
            CommunicationHub.KeyboardKeyCode.E9 => "9",
            CommunicationHub.KeyboardKeyCode.Leftbrace => "[",
            CommunicationHub.KeyboardKeyCode.Rightbrace => "]",
            CommunicationHub.KeyboardKeyCode.Insert => "INS",
            CommunicationHub.KeyboardKeyCode.Home => "HOME",
            CommunicationHub.KeyboardKeyCode.Pageup => "PG UP",
            CommunicationHub.KeyboardKeyCode.Delete => "DEL",
            CommunicationHub.KeyboardKeyCode.Pagedown => "PG DN",
            CommunicationHub.KeyboardKeyCode.Kpplus => "+",
            CommunicationHub.KeyboardKeyCode.Kpminus => "-",
            CommunicationHub.KeyboardKeyCode.Kpasterisk => "*",
            CommunicationHub.KeyboardKeyCode.Kpslash => "/",
            CommunicationHub.KeyboardKeyCode.Numlock => "NUM",
            CommunicationHub.KeyboardKeyCode.Kpenter => "ENT",
            CommunicationHub.KeyboardKeyCode.Kpdot => ".",
            CommunicationHub.KeyboardKeyCode.Kp0 => "0",
            CommunicationHub.KeyboardKeyCode.Kp1 => "1",
            CommunicationHub.KeyboardKeyCode.Kp2 => "2",
            CommunicationHub.KeyboardKeyCode.Kp3 => "3",
            CommunicationHub.KeyboardKeyCode.Kp4 => "4",
            CommunicationHub.KeyboardKeyCode.Kp5 => "5",
            CommunicationHub.KeyboardKeyCode.Kp6 => "6",
            CommunicationHub.KeyboardKeyCode.Kp7 => "7",
            CommunicationHub.KeyboardKeyCode.Kp8 => "8",
            CommunicationHub.KeyboardKeyCode.Kp9 => "9",
            _ => value.ToString().ToUpper()
        };
    }

}
