namespace CommunicationHub;

/// <summary>
/// Byte macro playback modes 0 to 3; PlayOnce is 0 and the default.
/// </summary>
public enum MacroPlayAction : byte
{
    PlayOnce = 0,
    PlayMultipleTimes = 1,
    ToggleContinuously = 2,
    WhileKeyPressed = 3,
}
