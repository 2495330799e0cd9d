/*
 * Packs threshold and then makeup into a two-float tuple Value, with threshold as Item1.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Messages.AudioEngine;

public class AudioEngineInputLimiterParametersMessage(float threshold, float makeup) : ValueChangedMessage<(float, float)>((threshold, makeup)); 
