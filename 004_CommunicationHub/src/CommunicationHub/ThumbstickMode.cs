namespace CommunicationHub;

public enum ThumbstickMode : byte
{
    /// <summary>
    /// Unknown is 0. The real modes run from 1 to 7.
    /// </summary>
    Unknown = 0,
    Agressive = 1,
    Normal = 2,
    Smooth = 3,
    Customize = 4,
    NonLinearTwo = 5,
    NonLinearThree = 6,
    NonLinearFour = 7
}
