namespace BELDATIX.Messages;

/// <summary>
/// Message for moving page to HomeMain.
/// </summary>
public class ChangeDeviceContentMessage
{
}
