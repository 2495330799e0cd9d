/*
 * Flags byte of feature support bits, one bit for each feature; a value of 0x09, for example,
 * means general key assignment (0x01) and DPI settings (0x08) are both supported.
 */
namespace CommunicationHub;

using System;

[Flags]
public enum SupportFeaturesA : byte
{
    GeneralKeyAssignmentSupported       = 0x01, // 0x01;
    MacroKeyAssignmentSupported         = 0x02, // 0x02;
    GameModeSettingsSupported           = 0x04, // 0x04;
    DPISettingsSupported                = 0x08, // 0x08
    FunctionLockSettingsSupported       = 0x10, // 0x10
    LEDBrightnessConfigSupported        = 0x20, // 0x20
    LightingPresetModeSupported         = 0x40, // 0x40
    LightingDirectModeSupported         = 0x80, // 0x80    
}
