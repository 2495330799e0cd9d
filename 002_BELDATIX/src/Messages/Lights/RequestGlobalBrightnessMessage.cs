/*
 * Request message whose receiver replies with the global brightness as an integer.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Messages.Lights;

public class RequestGlobalBrightnessMessage : RequestMessage<int>;
