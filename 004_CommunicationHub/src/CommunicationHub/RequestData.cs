namespace CommunicationHub;

/// <summary>
/// Byte request kinds; NONE is 0, and the rest count up implicitly to 5.
/// </summary>
public enum RequestData : byte
{
    NONE = 0,
    DeviceList,
    FirmwareUpdateSummary,
    StartFirmwareUpdate,
    VirtualDevicesList,
    SendGAEventRequest
}
