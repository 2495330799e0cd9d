namespace CommunicationHub;

/// <summary>
/// Byte working state for the main HID source: primary 0, secondary 1, unknown 255.
/// </summary>
public enum MainHIDSourceWorkingState : byte
{
    PrimaryDevice = 0,
    SecondaryDevice = 1,
    Unknown = 255,
}
