/*
 * Third flags byte of support bits; for example 0x48 sets SOCDFeatureSupported (0x08) and
 * AudioFeatureSupported (0x40). Test a single bit with HasFlag or a bitwise AND.
 */
namespace CommunicationHub;

using System;

[Flags]
public enum SupportFeaturesC : byte
{
    AAABatterySupported             = 0x01, // 0x01;
    RapidTriggerSupported           = 0x02, // 0x02;
    ThreeInOneDongleCommandsSupported = 0x04, // 0x04;
    SOCDFeatureSupported            = 0x08, // 0x08
    VibrationLevelCommand           = 0x10, // 0x10
    DeadzoneConfigurationCommand    = 0x20, // 0x20
    AudioFeatureSupported           = 0x40, // 0x40
    MultiPIDSupported               = 0x80  // 0x80   
}
