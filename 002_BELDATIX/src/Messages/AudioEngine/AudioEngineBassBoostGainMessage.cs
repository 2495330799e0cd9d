/*
 * Carries one float as the Value of a ValueChangedMessage.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Messages.AudioEngine;

public class AudioEngineBassBoostGainMessage(float value) : ValueChangedMessage<float>(value);
