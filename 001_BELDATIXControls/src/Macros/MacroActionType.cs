/*
 * Declares macro actions. None is zero, so it is the default value.
 */
namespace BELDATIX.Controls.Macros;

public enum MacroActionType
{
    None = 0,
    Down = 1,
    Up = 2,
    Toggle = 3,
}
