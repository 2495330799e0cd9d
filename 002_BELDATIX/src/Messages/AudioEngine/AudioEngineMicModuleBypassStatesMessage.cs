/*
 * Carries an array of bools as the Value of a ValueChangedMessage.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Messages.AudioEngine;

public class AudioEngineMicModuleBypassStatesMessage(bool[] value) : ValueChangedMessage<bool[]>(value);
