/*
 * Declares the numeric vocabulary of the AudioEngine namespace: an Action code for each operation,
 * a MessageType and RequestMode, separate tags for request, response and notification payloads,
 * and a notification kind with an idle-state reason. The types hold no logic and share no state.
 * They only tie names to fixed numbers, so editing an explicit value changes which member any
 * stored number reads as. Every enum here has a zero member, which is what an unassigned field of
 * that type holds.
 */
namespace AudioEngine
{
  /// <summary>
  /// Backed by sbyte, so no member can go above 127. With 118 the highest now, nine more values
  /// fit. Most operations come as a Get followed by a Set, but parity is no rule.
  /// GetOutputDeviceName is 12, an even number, while after the lone GetProcessingChannelCounts at
  /// 98 the pairs shift, so GetInputDeEsserParameters is 105, an odd number. Find members by name,
  /// not by arithmetic on the number. The name also matches System.Action and
  /// CommunicationHub.Action, so code that imports those namespaces must qualify it.
  /// </summary>
  public enum Action: sbyte {
    None = 0,
    GetVersionInfo = 1,
    StartEngine = 2,
    StopEngine = 3,
    StartEngineAndEnableEndpoints = 4,
    StopEngineAndDisableEndpoints = 5,
    EnableAllEndpoints = 6,
    DisableAllEndpoints = 7,
    StartMeterPolling = 8,
    StopMeterPolling = 9,
    SetMicOnlyMode = 10,
    MetersUpdated = 11,
    GetOutputDeviceName = 12,
    SetOutputDeviceName = 13,
    GetChatOutputDeviceName = 14,
    SetChatOutputDeviceName = 15,
    SetAndWaitForOutputDeviceAvailable = 16,
    SetEngineStopFallbackOutputDeviceSearchKeyword = 17,
    SetOutputDeviceFromOSDefault = 18,
    GetInputDeviceName = 19,
    SetInputDeviceName = 20,
    SetAndWaitForInputDeviceAvailable = 21,
    GetSpatialState = 22,
    SetSpatialState = 23,
    GetChatSpatialState = 24,
    SetChatSpatialState = 25,
    GetSonamiPreset = 26,
    SetSonamiPreset = 27,
    GetOutputEQState = 28,
    SetOutputEQState = 29,
    GetOutputEQGains = 30,
    SetOutputEQGains = 31,
    GetInputEQGains = 32,
    SetInputEQGains = 33,
    GetMicMonitoringState = 34,
    SetMicMonitoringState = 35,
    GetMicModuleBypassStates = 36,
    SetMicModuleBypassStates = 37,
    GetMicNoiseSuppressionStates = 38,
    SetMicNoiseSuppressionStates = 39,
    GetMicNoiseSuppression1Level = 40,
    SetMicNoiseSuppression1Level = 41,
    GetMicNoiseSuppression1LevelName = 42,
    SetMicNoiseSuppression1LevelName = 43,
    GetMicNoiseSuppression2LevelName = 44,
    SetMicNoiseSuppression2LevelName = 45,
    GetMicMultiBandCompressor = 46,
    SetMicMultiBandCompressor = 47,
    GetMicInputGain = 48,
    SetMicInputGain = 49,
    GetMicOutputGain = 50,
    SetMicOutputGain = 51,
    GetChatSpatialPosition = 52,
    SetChatSpatialPosition = 53,
    GetSpatialWidthControl = 54,
    SetSpatialWidthControl = 55,
    GetLimiterState = 56,
    SetLimiterState = 57,
    GetLimiterParameters = 58,
    SetLimiterParameters = 59,
    GetHeadphoneModel = 60,
    SetHeadphoneModel = 61,
    GetPreGainVolume = 62,
    SetPreGainVolume = 63,
    GetBassBoostGain = 64,
    SetBassBoostGain = 65,
    GetHeadtrackingAzimuth = 66,
    SetHeadtrackingAzimuth = 67,
    GetPerChannelFaders = 68,
    SetPerChannelFaders = 69,
    GetOutputParametricEQState = 70,
    SetOutputParametricEQState = 71,
    GetOutputParametricEQSettings = 72,
    SetOutputParametricEQSettings = 73,
    GetInputParametricEQSettings = 74,
    SetInputParametricEQSettings = 75,
    GetUpmixState = 76,
    SetUpmixState = 77,
    GetUpmixHeightState = 78,
    SetUpmixHeightState = 79,
    Get12ChState = 80,
    Set12ChState = 81,
    GetSurroundChSwap12State = 82,
    SetSurroundChSwap12State = 83,
    GetSurroundChSwap8State = 84,
    SetSurroundChSwap8State = 85,
    GetSoftwareOutputMuteState = 86,
    SetSoftwareOutputMuteState = 87,
    GetChatMicEchoCancellationState = 88,
    SetChatMicEchoCancellationState = 89,
    GetOutputExperience = 90,
    SetOutputExperience = 91,
    GetOutputDistance = 92,
    SetOutputDistance = 93,
    GetPerChannelSoloStates = 94,
    SetPerChannelSoloStates = 95,
    GetPerChannelMuteStates = 96,
    SetPerChannelMuteStates = 97,
    GetProcessingChannelCounts = 98,
    GetInputRecordingStates = 99,
    StartInputRecord = 100,
    StopInputRecord = 101,
    StartInputReplay = 102,
    StopInputReplay = 103,
    StartInputReplayWithWavFile = 104,
    GetInputDeEsserParameters = 105,
    SetInputDeEsserParameters = 106,
    GetInputLimiterParameters = 107,
    SetInputLimiterParameters = 108,
    GetMicAutoSleepEnabled = 109,
    SetMicAutoSleepEnabled = 110,
    SetSurround12ChIdleTimeoutSettings = 111,
    GetSmoothMicSessionStateChangeEnabled = 112,
    SetSmoothMicSessionStateChangeEnabled = 113,
    GetStreamingEnabled = 114,
    SetStreamingEnabled = 115,
    ListAllDeviceEndpoints = 116,
    SetDeviceEndpointEnabledById = 117,
    Notification = 118,
  }

  /// <summary>
  /// Only Request and Response are named. C# accepts any other byte cast to this type without
  /// error, and that value matches no member.
  /// </summary>
  public enum MessageType: byte {
    NONE = 0,
    Request = 1,
    Response = 2,
  }

  /// <summary>
  /// Its one named kind, 1, has the same number as Surround12ChIdleNotice in NotificationType. The
  /// backings differ (byte here, sbyte there), so the two convert only by explicit cast.
  /// </summary>
  public enum NotificationPayload: byte {
    NONE = 0,
    Surround12ChIdleStateChanged = 1,
  }

  public enum NotificationType: sbyte {
    None = 0,
    Surround12ChIdleNotice = 1,
  }

  /// <summary>
  /// Async is the zero member, so an unassigned RequestMode field reads as Async, not Sync.
  /// </summary>
  public enum RequestMode: sbyte {
    Async = 0,
    Sync = 1,
  }

  /// <summary>
  /// The numbers do not line up with ResponsePayload. EnableState is 1 here and 4 there, and
  /// DeviceName is 2 here and 5 there, so casting one tag to the other yields the wrong member.
  /// FilePath and DeviceEndpointEnablement have no namesake there.
  /// </summary>
  public enum RequestPayload: byte {
    NONE = 0,
    EnableState = 1,
    DeviceName = 2,
    SonamiPreset = 3,
    EQGains = 4,
    MicModuleBypassStates = 5,
    MicNoiseSuppressionStates = 6,
    MicNoiseSuppressionLevel = 7,
    MicNoiseSuppressionLevelName = 8,
    MicMultiBandCompressor = 9,
    MicGain = 10,
    ChatSpatialPosition = 11,
    SpatialWidthControl = 12,
    LimiterParameters = 13,
    HeadphoneModel = 14,
    PreGainVolume = 15,
    BassBoostGain = 16,
    HeadtrackingAzimuth = 17,
    PerChannelFaders = 18,
    ParametricEQSettings = 19,
    OutputExperience = 20,
    OutputDistance = 21,
    PerChannelSoloStates = 22,
    PerChannelMuteStates = 23,
    DeEsserParameters = 24,
    FilePath = 25,
    Surround12ChIdleTimeoutSettings = 26,
    SmoothMicSessionStateChange = 27,
    DeviceEndpointEnablement = 28,
  }

  /// <summary>
  /// The gap to the same name in RequestPayload is not fixed. It is 3 up to SonamiPreset/EQGains, 4
  /// after Meters (8) is inserted, 6 for DeEsserParameters after ProcessingChannelCounts and
  /// InputRecordingStates, and 4 again for SmoothMicSessionStateChange. No offset converts between
  /// the two types.
  /// </summary>
  public enum ResponsePayload: byte {
    NONE = 0,
    Okay = 1,
    Error = 2,
    VersionInfo = 3,
    EnableState = 4,
    DeviceName = 5,
    SonamiPreset = 6,
    EQGains = 7,
    Meters = 8,
    MicModuleBypassStates = 9,
    MicNoiseSuppressionStates = 10,
    MicNoiseSuppressionLevel = 11,
    MicNoiseSuppressionLevelName = 12,
    MicMultiBandCompressor = 13,
    MicGain = 14,
    ChatSpatialPosition = 15,
    SpatialWidthControl = 16,
    LimiterParameters = 17,
    HeadphoneModel = 18,
    PreGainVolume = 19,
    BassBoostGain = 20,
    HeadtrackingAzimuth = 21,
    PerChannelFaders = 22,
    ParametricEQSettings = 23,
    OutputExperience = 24,
    OutputDistance = 25,
    PerChannelSoloStates = 26,
    PerChannelMuteStates = 27,
    ProcessingChannelCounts = 28,
    InputRecordingStates = 29,
    DeEsserParameters = 30,
    SmoothMicSessionStateChange = 31,
    DeviceEndpointList = 32,
    Notification = 33,
  }

  /// <summary>
  /// None (0) is the unset value. The three other members are the named reasons.
  /// </summary>
  public enum Surround12ChIdleState: sbyte {
    None = 0,
    NoSoundAfterSwitchTo12Ch = 1,
    LastActiveSessionQuitIn12ChMode = 2,
    UserSelected = 3,
  }
}
