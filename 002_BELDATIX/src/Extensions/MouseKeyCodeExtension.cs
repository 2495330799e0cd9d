/*
 * Turns mouse wheel and button codes into label text in a normal form and a short form, using the
 * Resources strings where one exists.
 */
using System;
using CommunicationHub;
using BELDATIX.Assets.Languages;

namespace BELDATIX.Extensions;

internal static class MouseKeyCodeExtension
{
    /// <summary>
    /// The wheel has no separate long label. The normal form is the short form, so changing
    /// ToShortString changes both.
    /// </summary>
    internal static string ToNormalString(this MouseWheelCode value) => value.ToShortString();

    internal static string ToShortString(this MouseWheelCode value)
    {
        return value switch
        {
            MouseWheelCode.ScrollUp => Resources.ScrollUpShort,
            MouseWheelCode.ScrollDown => Resources.ScrollDownShort,
            _ => value.ToString().ToUpper()
        };
    }

    /// <summary>
    /// Any value without an arm falls back to its enum name in capitals; for example, a member
    /// named Foo becomes FOO. A number cast to the enum with no named member prints as its digits.
    /// </summary>
    internal static string ToNormalString(this MouseKeyCode value)
    {
        return value switch
        {
            MouseKeyCode.LeftButton => Resources.MouseLeftTitle,
            MouseKeyCode.RightButton => Resources.MouseRightTitle,
            MouseKeyCode.MiddleButton => Resources.MouseMiddleTitle,
            MouseKeyCode.BackButton => Resources.Mouse4Title,
            MouseKeyCode.ForwardButton => Resources.Mouse5Title,
            MouseKeyCode.DpiButton => "DPI",
            _ => value.ToString().ToUpper()
        };
    }

    /// <summary>
    /// This mirrors ToNormalString arm for arm using the short resource strings. DPI is a literal
    /// in both forms and is not localized.
    /// </summary>
    internal static string ToShortString(this MouseKeyCode value)
    {
        return value switch
        {
            MouseKeyCode.LeftButton => Resources.MouseLeftShort,
            MouseKeyCode.RightButton => Resources.MouseRightShort,
            MouseKeyCode.MiddleButton => Resources.MouseMiddleShort,
            MouseKeyCode.BackButton => Resources.Mouse4Short,
            MouseKeyCode.ForwardButton => Resources.Mouse5Short,
            MouseKeyCode.DpiButton => "DPI",
            _ => value.ToString().ToUpper()
        };
    }
}
