/*
 * Packs threshold and then freq into a two-float tuple Value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Messages.AudioEngine;

public class AudioEngineInputDeEsserParametersMessage(float threshold, float freq) : ValueChangedMessage<(float, float)>((threshold, freq));
