/*
 * Defines byte- and ushort-backed enumerations for the CommunicationHub namespace: an Action code,
 * a CommandData tag for each command and reply, and value sets for keys, keyboard layouts,
 * firmware update progress, battery chips, EQ and device numbers. None of them carries logic or
 * state. Several reserve 255 for Unknown, but an unassigned field always holds 0. That value is
 * not Unknown, and where no member is 0 it has no name at all.
 */
namespace CommunicationHub
{
  /// <summary>
  /// Byte-backed, unlike the sbyte AudioEngine.Action. It shares its name with that type and with
  /// System.Action, so a file that imports more than one of those namespaces must say which Action
  /// it means.
  /// </summary>
  public enum Action: byte {
    NONE = 0,
    AddCommand = 1,
    AddRequest = 2,
    IncomingNotification = 3,
  }

  /// <summary>
  /// Requests and responses follow no fixed numbering rule. DeviceSerialNumberRequest 3 is followed
  /// by its Response at 4. DPISettingsInformationResponse 16 follows DPISettings, which has no
  /// Request member, and LightingEffectControlDirectModePerKeyLightData (28) has no Response. Match
  /// replies by name. Values run 0–119 with no gaps.
  /// </summary>
  public enum CommandData: byte {
    NONE = 0,
    DeviceInformation = 1,
    DeviceFactoryReset = 2,
    DeviceSerialNumberRequest = 3,
    DeviceSerialNumberResponse = 4,
    CurrentProfileSetup = 5,
    CurrentProfileInformationRequest = 6,
    CurrentProfileInformationResponse = 7,
    GeneralKeyDefinitionSetup = 8,
    GeneralKeyAssignmentEvent = 9,
    GeneralKeyAssignmentGetTotalDataPagesRequest = 10,
    GeneralKeyAssignmentGetTotalDataPagesResponse = 11,
    GeneralKeyAssignmentSettingsInformationRequest = 12,
    GeneralKeyAssignmentSettingsInformationResponse = 13,
    ResetGeneralKeyAssignmentSettings = 14,
    DPISettings = 15,
    DPISettingsInformationResponse = 16,
    SensorAdditionalCustomization = 17,
    SensorAdditionalCustomizationResponse = 18,
    MouseSensorLiftCalibrationRequest = 19,
    MouseSensorLiftCalibrationResponse = 20,
    MouseSensorLiftCalibrationStatusRequest = 21,
    MouseSensorLiftCalibrationStatusResponse = 22,
    LightingEffectControlLEDBrightnessConfiguration = 23,
    LightingEffectControlPresetModeSetup = 24,
    LightingEffectControlPresetModeInformationRequest = 25,
    LightingEffectControlPresetModeInformationResponse = 26,
    LightingEffectControlDirectModePerKeyLightConfiguration = 27,
    LightingEffectControlDirectModePerKeyLightData = 28,
    LightingEffectControlDirectModeFrameLightData = 29,
    LightingEffectControlAmbientLightConfiguration = 30,
    LightingEffectControlAmbientLightStatusRequest = 31,
    LightingEffectControlAmbientLightStatusResponse = 32,
    LightingEffectControlLEDBrightnessInformationRequest = 33,
    LightingEffectControlLEDBrightnessInformationResponse = 34,
    WirelessRFBatteryConfiguration = 35,
    WirelessRFBatteryInformation = 36,
    WirelessRFConnectionStatus = 37,
    WirelessRFDeviceSleepTimeConfiguration = 38,
    WirelessRFDeviceSleepTimeInformationRequest = 39,
    WirelessRFDeviceSleepTimeInformationResponse = 40,
    GeneralAudioSettingsInformationResponse = 41,
    AudioInputLevel = 42,
    AudioInputLevelResponse = 43,
    AudioInputMuteStatus = 44,
    AudioInputMuteStatusResponse = 45,
    AudioInputMuteLightingReversed = 46,
    AudioInputMuteLightingReversedResponse = 47,
    AudioInputPolarPattern = 48,
    AudioInputPolarPatternResponse = 49,
    AudioInputGlobalFilters = 50,
    AudioInputGlobalFiltersResponse = 51,
    AudioInputEQInformation = 52,
    AudioInputEQInformationResponse = 53,
    AudioInputMonitoringStatus = 54,
    AudioInputMonitoringStatusResponse = 55,
    AudioInputMonitoringLevel = 56,
    AudioInputMonitoringLevelResponse = 57,
    AudioInputMonitoringBalanceStatus = 58,
    AudioInputMonitoringBalanceStatusResponse = 59,
    AudioInputMonitoringBalanceLevel = 60,
    AudioInputMonitoringBalanceLevelResponse = 61,
    AudioOutputLevel = 62,
    AudioOutputLevelResponse = 63,
    AudioOutputMuteStatus = 64,
    AudioOutputMuteStatusResponse = 65,
    AudioOutputEQInformation = 66,
    AudioOutputEQInformationResponse = 67,
    AudioOutputChatMixSettings = 68,
    AudioOutputChatMixSettingsResponse = 69,
    GenericAudioSettingsConfiguration = 70,
    GenericAudioSettingsInformationRequest = 71,
    GenericAudioSettingsInformationResponse = 72,
    AdvancedAudioPromptSoundSwitching = 73,
    AdvancedAudioPromptSoundInformationRequest = 74,
    AdvancedAudioPromptSoundInformationResponse = 75,
    OnboardEQConfiguration = 76,
    OnboardEQInformationRequest = 77,
    OnboardEQInformationResponse = 78,
    MacroSetup = 79,
    MacroGroupConfiguration = 80,
    MacroActionDataEventConfiguration = 81,
    MacroActionDataEventResponse = 82,
    MacroGetTotalGroupRequest = 83,
    MacroGetTotalGroupResponse = 84,
    MacroGetGroupInformationRequest = 85,
    MacroGetGroupInformationResponse = 86,
    MacroActionDataInformationRequest = 87,
    MacroActionDataInformationResponse = 88,
    ResetMacroKeyAssignmentSettings = 89,
    LightingEffectControlLightEnableStatusConfiguration = 90,
    LightingEffectControlLightEnableStatusRequest = 91,
    LightingEffectControlLightEnableStatusResponse = 92,
    KeyPressAndReleaseSetup = 93,
    ResetKeyPressAndRelease = 94,
    SOCDSetup = 95,
    SOCDGetTotalDataPagesRequest = 96,
    SOCDGetTotalDataPagesResponse = 97,
    SOCDSettingsInformationRequest = 98,
    SOCDSettingsInformationResponse = 99,
    ResetSOCD = 100,
    ThreeInOneDongleModeStatusRequest = 101,
    ThreeInOneDongleModeStatusResponse = 102,
    ThreeInOneDongleEnterPairingModeConfiguration = 103,
    ThreeInOneDongleClearPairingInfoConfiguration = 104,
    GenericGamepadInfoRequest = 105,
    GenericGamepadInfoResponse = 106,
    TriggerDeadzoneConfiguration = 107,
    TriggerDeadzoneRequest = 108,
    TriggerDeadzoneResponse = 109,
    ThumbstickConfiguration = 110,
    ThumbstickStatusRequest = 111,
    ThumbstickStatusResponse = 112,
    ThumbstickCustomizeConfiguration = 113,
    ThumbstickCustomizeRequest = 114,
    ThumbstickCustomizeResponse = 115,
    VibrationLevelConfiguration = 116,
    VibrationLevelRequest = 117,
    VibrationLevelResponse = 118,
    InputNotificationEnableConfiguration = 119,
  }

  /// <summary>
  /// MultipleConnection is 0, so an unassigned value reads as multiple rather than single
  /// connection.
  /// </summary>
  public enum DongleModeStatus: byte {
    MultipleConnection = 0,
    SingleConnection = 1,
  }

  public enum FrameLightTarget: byte {
    Normal = 0,
    Custom = 1,
  }

  /// <summary>
  /// Values are distinct powers of two, so several can be OR-combined into one byte and tested with
  /// bitwise AND; for example, WindowsKey | AltF4 is 5. There is no 0 member and no Flags
  /// attribute, so 0 and combined values such as 5 match no name, and ToString prints only the
  /// number.
  /// </summary>
  public enum GameModeFunction: byte {
    WindowsKey = 1,
    AltTab = 2,
    AltF4 = 4,
    ShiftTab = 8,
    CtrlEsc = 16,
  }

  /// <summary>
  /// Definitions run 1–6, while MouseWheelDefinition sits apart at 255, the byte maximum. No member
  /// can go above it, and 7–254 are free.
  /// </summary>
  public enum DeviceFunctionDefinition: byte {
    NONE = 0,
    MouseDefinition = 1,
    KeyboardDefinition = 2,
    ConsumerDefinition = 3,
    ExtraDefinition = 4,
    MediaDACDefinition = 5,
    GamePadDefinition = 6,
    MouseWheelDefinition = 255,
  }

  /// <summary>
  /// Source codes count from 1, whereas GamePadDestinationKeyCode starts its named buttons at 16.
  /// Both use 0 for Unknown, which is also the default of an unassigned field.
  /// </summary>
  public enum GamePadSourceKeyCode: byte {
    Unknown = 0,
    P2 = 1,
    P3 = 2,
  }

  /// <summary>
  /// Named buttons fill 16–29 without gaps. Casting 1–15 or any value above 29 gives an unnamed
  /// value without error.
  /// </summary>
  public enum GamePadDestinationKeyCode: byte {
    Unknown = 0,
    X = 16,
    Y = 17,
    A = 18,
    B = 19,
    DPadUp = 20,
    DPadDown = 21,
    DPadLeft = 22,
    DPadRight = 23,
    LeftBumper = 24,
    RightBumper = 25,
    LeftThumbstick = 26,
    RightThumbstick = 27,
    LeftTrigger = 28,
    RightTrigger = 29,
  }

  public enum IndicatorStatus: byte {
    released = 0,
    pressing = 1,
  }

  public enum ExtraKeyCode: byte {
    Disable = 0,
    DpiAdd = 1,
    DpiSub = 2,
    DpiCycleUp = 3,
    DpiCycleDown = 4,
    DpiClutch = 5,
    ForwardSwitchApps = 6,
    BackwardSwitchApps = 7,
  }

  /// <summary>
  /// Backed by ushort because values such as 387 and 554 do not fit in a byte. An unchecked cast to
  /// byte keeps only the low byte, so Search (545) becomes 33. There is no 0 member, so a default
  /// value has no name.
  /// </summary>
  public enum ConsumerKeyCode: ushort {
    Power = 1,
    Sleep = 2,
    Wakeup = 4,
    MediaNext = 181,
    MediaPrev = 182,
    MediaStop = 183,
    MediaPlay = 205,
    VolumeMute = 226,
    VolumeAdd = 233,
    VolumeSub = 234,
    Media = 387,
    Mail = 394,
    Calculator = 402,
    Computer = 404,
    Search = 545,
    Web = 547,
    WebBack = 548,
    WebForward = 549,
    Refresh = 551,
    Favorite = 554,
  }

  public enum KeyPressStatus: byte {
    Break = 0,
    Make = 1,
  }

  /// <summary>
  /// No member is 0. An unassigned field holds 0, which is neither a named mode nor Unknown (255),
  /// so a check for Unknown will not catch it.
  /// </summary>
  public enum CurrentMode: byte {
    MainApplicationMode = 1,
    ReprogrammerMode = 2,
    Unknown = 255,
  }

  /// <summary>
  /// Latest is the zero member, so an unassigned state reads as Latest rather than Unknown (255).
  /// </summary>
  public enum FirmwareUpdateState: byte {
    Latest = 0,
    UpdateAvalable = 1,
    Updating = 2,
    Pause = 3,
    Queued = 4,
    Failed = 5,
    Succeeded = 6,
    SearchingDevice = 7,
    Unknown = 255,
  }

  /// <summary>
  /// Wired is 0 and so the default. Each wireless target is numbered one above its suffix; for
  /// example, Wireless1 is 2.
  /// </summary>
  public enum FirmwareUpdateTargetType: byte {
    Wired = 0,
    Dongle = 1,
    Wireless1 = 2,
    Wireless2 = 3,
    Wireless3 = 4,
  }

  /// <summary>
  /// Values 0–96 are contiguous. CN takes 97 although it is declared after Unknown, and Unknown
  /// holds 255. Declaration order does not affect the numbers, so the next free value is 98. The
  /// default of an unassigned field is KEY_104_US, not Unknown.
  /// </summary>
  public enum CountryCode: byte {
    KEY_104_US = 0,
    KEY_104_RU = 1,
    KEY_105_UK = 2,
    KEY_105_LA = 3,
    KEY_105_DE = 4,
    KEY_105_NO = 5,
    KEY_105_FR = 6,
    KEY_106_BR = 7,
    KEY_108_JP = 8,
    KEY_87_US = 9,
    KEY_87_RU = 10,
    KEY_88_UK = 11,
    KEY_88_LA = 12,
    KEY_88_DE = 13,
    KEY_88_NO = 14,
    KEY_88_FR = 15,
    KEY_89_BR = 16,
    KEY_91_JP = 17,
    KEY_104_KR = 18,
    KEY_105_SWISS = 19,
    KEY_105_TU = 20,
    KEY_87_KR = 21,
    KEY_88_SWISS = 22,
    KEY_88_TU = 23,
    KEY_104_TW = 24,
    KEY_87_TW = 25,
    KEY_104_TU = 26,
    KEY_104_TH = 27,
    KEY_104_AE = 28,
    KEY_105_AE = 29,
    KEY_105_IT = 30,
    KEY_105_ES = 31,
    KEY_87_TU = 32,
    KEY_87_TH = 33,
    KEY_87_AE = 34,
    KEY_88_AE = 35,
    KEY_88_IT = 36,
    KEY_88_ES = 37,
    KEY_61_US = 38,
    KEY_61_RU = 39,
    KEY_62_UK = 40,
    KEY_62_LA = 41,
    KEY_62_DE = 42,
    KEY_62_NO = 43,
    KEY_62_FR = 44,
    KEY_63_BR = 45,
    KEY_65_JP = 46,
    KEY_61_KR = 47,
    KEY_62_SWISS = 48,
    KEY_62_TU = 49,
    KEY_61_TW = 50,
    KEY_61_TU = 51,
    KEY_61_TH = 52,
    KEY_61_AE = 53,
    KEY_62_AE = 54,
    KEY_62_IT = 55,
    KEY_62_ES = 56,
    KEY_67_US = 57,
    KEY_67_RU = 58,
    KEY_68_UK = 59,
    KEY_68_LA = 60,
    KEY_68_DE = 61,
    KEY_68_NO = 62,
    KEY_68_FR = 63,
    KEY_69_BR = 64,
    KEY_71_JP = 65,
    KEY_67_KR = 66,
    KEY_68_SWISS = 67,
    KEY_68_TU = 68,
    KEY_67_TW = 69,
    KEY_67_TU = 70,
    KEY_67_TH = 71,
    KEY_67_AE = 72,
    KEY_68_AE = 73,
    KEY_68_IT = 74,
    KEY_68_ES = 75,
    KEY_68_PT = 76,
    KEY_97_US = 77,
    KEY_97_RU = 78,
    KEY_98_UK = 79,
    KEY_98_LA = 80,
    KEY_98_DE = 81,
    KEY_98_NO = 82,
    KEY_98_FR = 83,
    KEY_98_BR = 84,
    KEY_101_JP = 85,
    KEY_97_KO = 86,
    KEY_98_SWISS = 87,
    KEY_98_TU = 88,
    KEY_97_TW = 89,
    KEY_97_TU = 90,
    KEY_97_TH = 91,
    KEY_97_AE = 92,
    KEY_98_AE = 93,
    KEY_98_IT = 94,
    KEY_98_ES = 95,
    KEY_98_PT = 96,
    Unknown = 255,
    CN = 97,
  }

  /// <summary>
  /// NoCharging is 0, so an uninitialised status reads as not charging rather than Unknown.
  /// </summary>
  public enum ChargeStatus: byte {
    NoCharging = 0,
    Charging = 1,
    FullyCharged = 2,
    ChargerError = 3,
    Unknown = 255,
  }

  /// <summary>
  /// TI is the zero member, so only an explicit 255 marks the chip type as Unknown.
  /// </summary>
  public enum ChargerICType: byte {
    TI = 0,
    ETA = 1,
    Unknown = 255,
  }

  /// <summary>
  /// Richtek is the zero member, so a default value names a real chip type; only 255 means Unknown.
  /// </summary>
  public enum GaugeICType: byte {
    Richtek = 0,
    Cellwise = 1,
    OnSemiEPW = 2,
    OnSemiAEC = 3,
    TIGauge = 4,
    Maxim = 5,
    Unknown = 255,
  }

  /// <summary>
  /// VolUp is 0, so a default value cannot be told apart from a real volume-up state.
  /// </summary>
  public enum AudioControlState: byte {
    VolUp = 0,
    VolDown = 1,
    MuteMic = 2,
    MuteAll = 3,
  }

  /// <summary>
  /// Microphone is 0, so an unassigned EQ type reads as Microphone, not Unknown (255).
  /// </summary>
  public enum EQType: byte {
    Microphone = 0,
    Playback = 1,
    Unknown = 255,
  }

  /// <summary>
  /// NotSupported is 0 and the default. Filter kinds run 1–7 with no gaps.
  /// </summary>
  public enum EQFilterType: byte {
    NotSupported = 0,
    HighPass = 1,
    LowPass = 2,
    Peak = 3,
    BiQuad = 4,
    Bandpass = 5,
    LowShelf = 6,
    HighShelf = 7,
  }

  public enum DeviceNumberType: byte {
    SerialNumber = 0,
    HPPartNumber = 1,
  }
}
