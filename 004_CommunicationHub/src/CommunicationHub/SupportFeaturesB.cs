/*
 * Second flags byte of feature support bits; 0xFF has all eight bits set, and 0x30 means wireless
 * RF commands (0x10) plus general audio settings (0x20).
 */
namespace CommunicationHub;

using System;

[Flags]
public enum SupportFeaturesB : byte
{
    LEDSleepModeSupported                   = 0x01, // 0x01;
    MouseSensorAdditionalFunctionsSupported = 0x02, // 0x02;
    InitiateReprogrammerSupported           = 0x04, // 0x04;
    NotificationCommandsSupported           = 0x08, // 0x08
    WirelessRFCommandsSupported             = 0x10, // 0x10
    GeneralAudioSettingsSupported           = 0x20, // 0x20
    AdvancedAudioSettingsSupported          = 0x40, // 0x40
    AmbientLightSupported                   = 0x80, // 0x80   
}
