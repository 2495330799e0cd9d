namespace CommunicationHub;

/// <summary>
/// Byte press patterns 0 to 3, from a single press to a long press.
/// </summary>
public enum MediaDACTriggerAction : byte
{
  SinglePress = 0,
  DoublePress = 1,
  TriplePress = 2,
  LongPress = 3,
}
