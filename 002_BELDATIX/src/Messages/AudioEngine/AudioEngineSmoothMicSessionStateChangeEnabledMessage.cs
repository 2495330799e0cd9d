/*
 * Packs enabled, fadeInStartTimeMs and toggleMicSessionTimeMs, in that order, into one three-item
 * tuple Value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Messages.AudioEngine;

public class AudioEngineSmoothMicSessionStateChangeEnabledMessage(bool enabled, int fadeInStartTimeMs, int toggleMicSessionTimeMs) : ValueChangedMessage<(bool, int, int)>((enabled, fadeInStartTimeMs, toggleMicSessionTimeMs));
