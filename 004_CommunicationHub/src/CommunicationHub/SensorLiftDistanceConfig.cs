namespace CommunicationHub;

/// <summary>
/// Byte lift distance codes: 1 mm is 0x00 and 2 mm is 0x02.
/// </summary>
public enum SensorLiftDistanceConfig : byte
{
    Lift1mm = 0x00,
    Lift2mm = 0x02,
}
