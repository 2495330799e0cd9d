/*
 * Declares a positional record of a Device and a CommunicationHub.SKUColor, with value equality
 * over both.
 */
using BELDATIX.Devices;



namespace BELDATIX.Messages.General;

public record VirtualDeviceSkuChangedMessage(Device Device, CommunicationHub.SKUColor SKUColor);
