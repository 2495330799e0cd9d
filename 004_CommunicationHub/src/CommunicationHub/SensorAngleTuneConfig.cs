namespace CommunicationHub;

/// <summary>
/// Byte angle codes in two's complement, so 0xe2 is -30 and 0xf6 is -10.
/// </summary>
public enum SensorAngleTuneConfig : byte
{
    ZeroDegree = 0x00,
    Positive15Degree = 0x0f,
    Positive30Degree = 0x1e,
    Negative30Degree = 0xe2,
    Negative10Degree = 0xf6,
}
