/*
 * Carries two float arrays, three floats and a final float array as one six-item tuple Value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Messages.AudioEngine;

public class AudioEngineMetersMessage(ValueTuple<float[], float[], float, float, float, float[]> value) : ValueChangedMessage<(float[], float[], float, float, float, float[])>(value)
{
}
