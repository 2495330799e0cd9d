/*
 * Packs threshold and then makeup into a two-float tuple Value, threshold first.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Messages.AudioEngine;

public class AudioEngineMicMultiBandCompressorMessage(float threshold, float makeup) : ValueChangedMessage<(float, float)>((threshold, makeup));
