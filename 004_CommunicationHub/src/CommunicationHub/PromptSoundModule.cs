namespace CommunicationHub;

/// <summary>
/// Byte prompt sound kinds: beep 0, voice 1, Unknown 255.
/// </summary>
public enum PromptSoundModule : byte
{
    BeepSound = 0,
    VoiceSound = 1,
    Unknown = 255
}
