/*
 * Lists the sides an arrow can be placed on, or none at all.
 */
namespace BELDATIX.Controls.Commons
{
    public enum ArrowPosition
    {
        None,
        Top,
        Bottom,
        Left,
        Right
    }
}
