/*
 * Carries one string as the Value of a ValueChangedMessage.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Messages.AudioEngine;

public class AudioEngineMicNoiseSuppression2LevelNameMessage(string value) : ValueChangedMessage<string>(value);
