/*
 * Packs frontWidth and then rearWidth into a two-float tuple Value, front first.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Messages.AudioEngine;

public class AudioEngineSpatialWidthControlMessage(float frontWidth, float rearWidth) : ValueChangedMessage<(float, float)>((frontWidth, rearWidth));
