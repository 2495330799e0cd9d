/*
 * Enumerates the settings panels and pairs one with its Avalonia Size in a small value struct.
 */
using Avalonia;

namespace BELDATIX.Configurations;

public enum Panel
{
    Device,
    ControlMode,
    AutoPowerOff,
    AmbientSensor,
    PollingRate,
    MouseProperties,
    LowPowerAlert,
    LEDBehavior,
    Notification,
    GamepadControlMode,
}

public struct PanelInformation
{
    public Panel Panel;
    public Size PanelSize;
}
