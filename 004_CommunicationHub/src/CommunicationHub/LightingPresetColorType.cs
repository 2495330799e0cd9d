/*
 * Byte color types for presets: levels 1 to 3, Spectrum 254, Random 255.
 */
namespace CommunicationHub;

public enum LightingPresetColorType : byte
{
    Unknown = 0,
    OneColorLevel = 1,
    TwoColorLevel = 2,
    ThreeColorLevel = 3,
    Spectrum = 254,
    Random = 255
}
