/*
 * Byte notification type codes from 1 to 39, each naming the kind of event a notification reports,
 * such as a key press, a profile switch or a battery level. No member is 0, so a default value
 * matches none of them, and 38 is also skipped, so casting either number to this enum gives an
 * unnamed value.
 */
namespace CommunicationHub;

public enum UniversalNotificationType : byte
{
    KeyPress = 1,
    ProfileSwitch = 2,
    AudioControl = 3,
    GameMode = 4,
    LightingBrightness = 5,
    FunctionLock = 6,
    FactoryReset = 7,
    DpiSwitch = 8,
    WirelessBatteryCharging = 9,
    WirelessRFDongleStatus = 10,
    LowBatteryWarning = 11,
    MicrophoneModuleSelect = 12,
    MicrophoneMuteState = 13,
    SidetoneMuteState = 14,
    MicrophoneBoomPlugState = 15,
    MicrophoneGainLevel = 16,
    HighPassFilterState = 17,
    AmbientLightSwitch = 18,
    BatteryLevelIndicator = 19,
    ThreeInOneDongleConnectionStatus = 20,
    BalanceStatus = 21,
    BalanceLevel = 22,
    ChatMixLevel = 23,
    PlaybackMuteStatus = 24,
    PlaybackLevel = 25,
    CurrentPlaybackEQIndex = 26,
    CurrentMicrophoneEQIndex = 27,
    PollingRateSwitch = 28,
    SidetoneLevel = 29,
    TriggerLockLevel = 30,
    GamepadRemappingKeyChanged = 31,
    VoiceMeterConfigurationPages = 32,
    VoiceMeterRGBData = 33,
    HeadphonePlugInStatus = 34,
    LightingEffectEnableStatus = 35,
    StreamingLevel = 36,
    MicrophonePolarPatternStatus = 37,
    LTRTJoystick = 39
}
