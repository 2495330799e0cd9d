/*
 * Carries one string as the Value of a ValueChangedMessage.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Messages.AudioEngine;

public class AudioEngineOutputDeviceNameMessage(string value) : ValueChangedMessage<string>(value)
{
}
