/*
 * Carries one bool as the Value of a ValueChangedMessage.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Messages.AudioEngine;

public class AudioEngineOutputParametricEQStateMessage(bool value) : ValueChangedMessage<bool>(value);
