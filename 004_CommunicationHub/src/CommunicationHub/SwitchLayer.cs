namespace CommunicationHub;

/// <summary>
/// There is no member for 0, so default(SwitchLayer) matches no name.
/// </summary>
public enum SwitchLayer : byte
{
    Base = 1, // 0x01
    Fn = 2  // 0x02

}
