namespace CommunicationHub;

/// <summary>
/// Byte mouse key actions; click kinds use 1 to 3, press patterns 8 to 11.
/// </summary>
public enum MouseKeyAction : byte
{
    SingleClick = 1,
    DoubleClick = 2,
    Wheel = 3,
    SinglePress = 8,
    DoublePress = 9,
    TriplePress = 10,
    LongPress = 11
}
