namespace BELDATIX.Messages.General;

/// <summary>
/// Message which comes when user click back event while virtual.
/// </summary>
public record VirtualDeviceBackRequestedMessage;
