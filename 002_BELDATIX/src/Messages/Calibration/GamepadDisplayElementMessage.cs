/*
 * Exposes the DisplayType passed to the constructor through the read-only property Dispay.
 */
namespace BELDATIX.Messages.Calibration;

public class GamepadDisplayElementMessage(DisplayType display)
{
    public DisplayType Dispay { get; } = display;
}
