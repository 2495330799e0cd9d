/*
 * Carries two ints as a tuple in the message's Value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Messages.AudioEngine;

public class AudioEngineProcessingChannelCountsMessage(ValueTuple<int, int> value) : ValueChangedMessage<(int, int)>(value);
