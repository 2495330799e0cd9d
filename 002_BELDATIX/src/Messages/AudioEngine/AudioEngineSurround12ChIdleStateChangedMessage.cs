/*
 * Carries two Surround12ChIdleState values as a tuple Value. The global:: prefix keeps AudioEngine
 * from resolving to the enclosing BELDATIX.Messages.AudioEngine namespace.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BELDATIX.Messages.AudioEngine;

public class AudioEngineSurround12ChIdleStateChangedMessage(ValueTuple<global::AudioEngine.Surround12ChIdleState, global::AudioEngine.Surround12ChIdleState> value) : ValueChangedMessage<(global::AudioEngine.Surround12ChIdleState, global::AudioEngine.Surround12ChIdleState)>(value);
