using CommunityToolkit.Mvvm.Messaging.Messages;
using BELDATIX.Devices;


namespace BELDATIX.Messages.General;

/// <summary>
/// Message indicating device has been asked to pair.
/// </summary>
internal class DisplayInstantPairListItem;
