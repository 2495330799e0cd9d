/*
 * Carries one int as the Value of a ValueChangedMessage.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Messages.AudioEngine;

public class AudioEngineOutputExperienceMessage(int value) : ValueChangedMessage<int>(value);
