/*
 * Flags byte of gamepad feature bits; only seven bits are named, so 0x80 has no member, and 0x11
 * means thumbstick mode select plus trigger deadzone.
 */
namespace CommunicationHub;

using System;

[Flags]
public enum SupportFeaturesGeneralGamepadA : byte
{
    ThumbstickModeSelect            = 0x01, // 0x01
    ThumbstickDeadzone              = 0x02, // 0x02
    ThumbstickCustomizeOutputCurve  = 0x04, // 0x04
    TriggerLock                     = 0x08, // 0x08
    TriggerDeadzone                 = 0x10, // 0x10
    VibrationLevelAdjust            = 0x20, // 0x20
    RemappingKey                    = 0x40  // 0x40
}
