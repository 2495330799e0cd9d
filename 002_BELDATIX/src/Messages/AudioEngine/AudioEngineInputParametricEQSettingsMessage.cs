/*
 * Carries three float arrays followed by an int array as one tuple Value, in that order.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Messages.AudioEngine;

public class AudioEngineInputParametricEQSettingsMessage(ValueTuple<float[], float[], float[], int[]> value) : ValueChangedMessage<(float[], float[], float[], int[])>(value);
