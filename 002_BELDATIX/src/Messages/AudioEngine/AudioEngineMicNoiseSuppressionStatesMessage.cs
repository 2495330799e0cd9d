/*
 * Carries two bools as a tuple in the message's Value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Messages.AudioEngine;

public class AudioEngineMicNoiseSuppressionStatesMessage(ValueTuple<bool, bool> value) : ValueChangedMessage<(bool, bool)>(value);
