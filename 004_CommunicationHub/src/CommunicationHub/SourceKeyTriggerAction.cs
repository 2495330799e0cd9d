namespace CommunicationHub;

/// <summary>
/// Byte press patterns 0 to 3, numbered the same as MediaDACTriggerAction.
/// </summary>
public enum SourceKeyTriggerAction : byte
{
    SinglePress = 0,
    DoublePress = 1,
    TriplePress = 2,
    LongPress = 3
}
