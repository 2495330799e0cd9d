/*
 * Names mouse macro inputs with distinct power-of-two values: 1, 2, 4 and 8.
 */
namespace BELDATIX.Controls.Macros;

public enum MacroMouseType
{
    LeftButton = 1,
    RightButton = 2,
    ScrollUp = 4,
    ScrollDown = 8,
}
