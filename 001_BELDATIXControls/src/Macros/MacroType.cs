/*
 * Separates keyboard and mouse macros. No member has the value zero.
 */
namespace BELDATIX.Controls.Macros;

public enum MacroType
{
    Keyboard = 1,
    Mouse = 2,
}
