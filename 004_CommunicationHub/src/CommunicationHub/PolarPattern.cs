namespace CommunicationHub;

/// <summary>
/// Byte microphone polar patterns 1 to 4; 0 means not supported.
/// </summary>
public enum PolarPattern : byte
{
    NotSupported = 0,
    Cardioid = 1,
    Stereo = 2,
    Bidirectional = 3,
    Omni = 4,
}
