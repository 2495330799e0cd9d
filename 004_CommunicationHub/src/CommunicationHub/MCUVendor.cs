namespace CommunicationHub;

/// <summary>
/// Byte vendor codes; the first is 1, the rest count up implicitly to 12, Unknown 255.
/// </summary>
public enum MCUVendor : byte
{
    Sonix = 1,
    NXP,
    Nuvoton,
    ST,
    WestBerry,
    Holtek,
    Nordic,
    Microchip,
    Cypress,
    Infineon,
    Airoha,
    Realtek,
    Unknown = 255,
}
