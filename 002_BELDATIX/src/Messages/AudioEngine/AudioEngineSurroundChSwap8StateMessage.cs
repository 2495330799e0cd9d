/*
 * Carries one bool as the Value of a ValueChangedMessage.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Messages.AudioEngine;

public class AudioEngineSurroundChSwap8StateMessage(bool value) : ValueChangedMessage<bool>(value);
