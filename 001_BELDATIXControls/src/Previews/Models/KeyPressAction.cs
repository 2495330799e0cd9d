/*
 * Numbers six key press actions explicitly, from 0 to 5.
 */
namespace BELDATIX.Controls.Previews.Models;

public enum KeyPressAction
{
    Select = 0,
    Reset = 1,
    Enable = 2,
    Disable = 3,
    Unselect = 4,
    DoubleClick = 5,
}
