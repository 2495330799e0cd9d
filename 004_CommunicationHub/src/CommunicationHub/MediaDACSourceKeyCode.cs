namespace CommunicationHub;

/// <summary>
/// Byte source key codes: Unknown 0 and six custom keys 1 to 6.
/// </summary>
public enum MediaDACSourceKeyCode : byte
{
  Unknown   = 0,
  Custom1   = 1,
  Custom2   = 2,
  Custom3   = 3,
  Custom4   = 4,
  Custom5 = 5,
  Custom6 = 6,
}
