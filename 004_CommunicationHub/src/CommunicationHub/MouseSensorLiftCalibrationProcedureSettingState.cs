namespace CommunicationHub;

/// <summary>
/// Byte procedure states with implicit values Disable 0, Start 1, Enable 2.
/// </summary>
public enum MouseSensorLiftCalibrationProcedureSettingState : byte
{
    Disable,
    Start,
    Enable,
}
