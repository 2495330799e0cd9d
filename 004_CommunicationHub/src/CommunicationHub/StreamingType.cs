namespace CommunicationHub;

/// <summary>
/// Byte stream kinds: playback 1, microphone 2, with Unknown 0 as the default.
/// </summary>
public enum StreamingType : byte
{
  Unknown     = 0,
  Playback    = 1,
  Microphone  = 2
}
