/*
 * Carries an int paired with a float array as the tuple Value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Messages.AudioEngine;

public class AudioEngineOutputEQGainsMessage(ValueTuple<int, float[]> value) : ValueChangedMessage<(int, float[])>(value);
