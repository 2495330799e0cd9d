/*
 * Carries an array of floats as the Value of a ValueChangedMessage.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Messages.AudioEngine;

public class AudioEnginePerChannelFadersMessage(float[] value) : ValueChangedMessage<float[]>(value);
