/*
 * Broadcasts the app's new network connectivity state as a boolean value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Messages;

public class AppNetworkConnectivityChangedMessage(bool value) : ValueChangedMessage<bool>(value);
