namespace CommunicationHub;

public enum SKUColor : byte
{
    /// <summary>
    /// Implicit values count from 0, so WhiteSilver is 22. Inserting one shifts every later colour.
    /// </summary>
    BlackBlack = 0,
    WhiteWhite,
    BlackRed,
    BlackBlue,
    BlackGreen,
    WhitePink,
    WhiteBlue,
    WhiteGreen,
    GrayGreen,
    BlackWhite,
    SilverBlack,
    BlueBlack,
    WhitePurple,
    WhiteBlack,
    BlackPurple,
    GrayRed,
    PurplePurple,
    TTT,
    AimLabs,
    Naruto,
    Itachi,
    Riot,
    WhiteSilver,
    Unknown = 255,
}
