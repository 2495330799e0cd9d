using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Common.Messages.General;

/// <summary>
/// Message indicating the app's auto-launch state has changed.
/// Value object is whether auto launch is enabled.
/// </summary>
public class AutoLaunchChangedMessage(bool? value) : ValueChangedMessage<bool?>(value);
