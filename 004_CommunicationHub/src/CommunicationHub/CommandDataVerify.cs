/*
 * Validates the payload of a CommandData union. It maps the type byte to the verifier for that
 * member's table and passes the table position through unchanged. The chosen verifier's answer
 * becomes the method's answer, so one malformed member table fails the whole check. There are 119
 * cases. A type byte with no case is accepted without the buffer being read, so a new union member
 * needs its own case here or its payloads go through unchecked.
 */
namespace CommunicationHub
{
using FlatBuffers = global::Google.FlatBuffers;

  public static class CommandDataVerify
  {
    /// <summary>
    /// typeId is the union's discriminator byte and tablePos is the position of the member table.
    /// The same verifier object is passed into whichever branch runs, so whatever it tracks carries
    /// on past this call.
    /// </summary>
    static public bool Verify(FlatBuffers.Verifier verifier, byte typeId, uint tablePos)
    {
      // Every branch, default included, assigns result again, so this first true never reaches the
      // return.
      bool result = true;
      // Casting a byte to an enum in C# never throws. A value naming no CommandData member matches
      // no case and lands in default. For example, the byte equal to (byte)CommandData.DPISettings
      // sends tablePos to DPISettingsVerify.Verify, and a false from there makes this method
      // return false.
      switch((CommandData)typeId)
      {
          // Device identity and reset members. The serial number request and response are separate
          // members with separate verifiers, so each direction's table is checked against its own
          // layout.
          case CommandData.DeviceInformation: result = DeviceInformationVerify.Verify(verifier, tablePos); break;
          case CommandData.DeviceFactoryReset: result = DeviceFactoryResetVerify.Verify(verifier, tablePos); break;
          case CommandData.DeviceSerialNumberRequest: result = DeviceSerialNumberRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.DeviceSerialNumberResponse: result = DeviceSerialNumberResponseVerify.Verify(verifier, tablePos); break;
          // Current profile setup and its information request and response. Each case calls only
          // the verifier bearing the member's own name, with no shared fallback between them.
          case CommandData.CurrentProfileSetup: result = CurrentProfileSetupVerify.Verify(verifier, tablePos); break;
          case CommandData.CurrentProfileInformationRequest: result = CurrentProfileInformationRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.CurrentProfileInformationResponse: result = CurrentProfileInformationResponseVerify.Verify(verifier, tablePos); break;
          // Seven general key assignment members: setup, assignment events, the total data pages
          // request and response, the settings information request and response, and reset. Each
          // is checked by its own verifier alone.
          case CommandData.GeneralKeyDefinitionSetup: result = GeneralKeyDefinitionSetupVerify.Verify(verifier, tablePos); break;
          case CommandData.GeneralKeyAssignmentEvent: result = GeneralKeyAssignmentEventVerify.Verify(verifier, tablePos); break;
          case CommandData.GeneralKeyAssignmentGetTotalDataPagesRequest: result = GeneralKeyAssignmentGetTotalDataPagesRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.GeneralKeyAssignmentGetTotalDataPagesResponse: result = GeneralKeyAssignmentGetTotalDataPagesResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.GeneralKeyAssignmentSettingsInformationRequest: result = GeneralKeyAssignmentSettingsInformationRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.GeneralKeyAssignmentSettingsInformationResponse: result = GeneralKeyAssignmentSettingsInformationResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.ResetGeneralKeyAssignmentSettings: result = ResetGeneralKeyAssignmentSettingsVerify.Verify(verifier, tablePos); break;
          // DPI and sensor members. Mouse sensor lift calibration has two exchanges, the
          // calibration and its status, each with a request and a response case, four cases in
          // all.
          case CommandData.DPISettings: result = DPISettingsVerify.Verify(verifier, tablePos); break;
          case CommandData.DPISettingsInformationResponse: result = DPISettingsInformationResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.SensorAdditionalCustomization: result = SensorAdditionalCustomizationVerify.Verify(verifier, tablePos); break;
          case CommandData.SensorAdditionalCustomizationResponse: result = SensorAdditionalCustomizationResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.MouseSensorLiftCalibrationRequest: result = MouseSensorLiftCalibrationRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.MouseSensorLiftCalibrationResponse: result = MouseSensorLiftCalibrationResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.MouseSensorLiftCalibrationStatusRequest: result = MouseSensorLiftCalibrationStatusRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.MouseSensorLiftCalibrationStatusResponse: result = MouseSensorLiftCalibrationStatusResponseVerify.Verify(verifier, tablePos); break;
          // Twelve lighting effect members: LED brightness configuration and information, preset
          // mode, direct mode per-key and frame data, and ambient light. The light enable status
          // members are listed further down; case order has no effect because each case runs one
          // call and then breaks.
          case CommandData.LightingEffectControlLEDBrightnessConfiguration: result = LightingEffectControlLEDBrightnessConfigurationVerify.Verify(verifier, tablePos); break;
          case CommandData.LightingEffectControlPresetModeSetup: result = LightingEffectControlPresetModeSetupVerify.Verify(verifier, tablePos); break;
          case CommandData.LightingEffectControlPresetModeInformationRequest: result = LightingEffectControlPresetModeInformationRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.LightingEffectControlPresetModeInformationResponse: result = LightingEffectControlPresetModeInformationResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.LightingEffectControlDirectModePerKeyLightConfiguration: result = LightingEffectControlDirectModePerKeyLightConfigurationVerify.Verify(verifier, tablePos); break;
          case CommandData.LightingEffectControlDirectModePerKeyLightData: result = LightingEffectControlDirectModePerKeyLightDataVerify.Verify(verifier, tablePos); break;
          case CommandData.LightingEffectControlDirectModeFrameLightData: result = LightingEffectControlDirectModeFrameLightDataVerify.Verify(verifier, tablePos); break;
          case CommandData.LightingEffectControlAmbientLightConfiguration: result = LightingEffectControlAmbientLightConfigurationVerify.Verify(verifier, tablePos); break;
          case CommandData.LightingEffectControlAmbientLightStatusRequest: result = LightingEffectControlAmbientLightStatusRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.LightingEffectControlAmbientLightStatusResponse: result = LightingEffectControlAmbientLightStatusResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.LightingEffectControlLEDBrightnessInformationRequest: result = LightingEffectControlLEDBrightnessInformationRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.LightingEffectControlLEDBrightnessInformationResponse: result = LightingEffectControlLEDBrightnessInformationResponseVerify.Verify(verifier, tablePos); break;
          // Six wireless RF members covering battery configuration and information, connection
          // status, and sleep time. The sleep time request and response are verified apart from
          // its configuration member.
          case CommandData.WirelessRFBatteryConfiguration: result = WirelessRFBatteryConfigurationVerify.Verify(verifier, tablePos); break;
          case CommandData.WirelessRFBatteryInformation: result = WirelessRFBatteryInformationVerify.Verify(verifier, tablePos); break;
          case CommandData.WirelessRFConnectionStatus: result = WirelessRFConnectionStatusVerify.Verify(verifier, tablePos); break;
          case CommandData.WirelessRFDeviceSleepTimeConfiguration: result = WirelessRFDeviceSleepTimeConfigurationVerify.Verify(verifier, tablePos); break;
          case CommandData.WirelessRFDeviceSleepTimeInformationRequest: result = WirelessRFDeviceSleepTimeInformationRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.WirelessRFDeviceSleepTimeInformationResponse: result = WirelessRFDeviceSleepTimeInformationResponseVerify.Verify(verifier, tablePos); break;
          // Only the response member of general audio settings information is routed under that
          // name. It is distinct from the GenericAudioSettings members further down, and each has
          // its own verifier.
          case CommandData.GeneralAudioSettingsInformationResponse: result = GeneralAudioSettingsInformationResponseVerify.Verify(verifier, tablePos); break;
          // Twenty audio input members in ten pairs, each setting matched with a Response member:
          // level, mute status, mute lighting reversed, polar pattern, global filters, EQ
          // information, monitoring status, monitoring level, monitoring balance status and
          // monitoring balance level.
          case CommandData.AudioInputLevel: result = AudioInputLevelVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioInputLevelResponse: result = AudioInputLevelResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioInputMuteStatus: result = AudioInputMuteStatusVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioInputMuteStatusResponse: result = AudioInputMuteStatusResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioInputMuteLightingReversed: result = AudioInputMuteLightingReversedVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioInputMuteLightingReversedResponse: result = AudioInputMuteLightingReversedResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioInputPolarPattern: result = AudioInputPolarPatternVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioInputPolarPatternResponse: result = AudioInputPolarPatternResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioInputGlobalFilters: result = AudioInputGlobalFiltersVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioInputGlobalFiltersResponse: result = AudioInputGlobalFiltersResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioInputEQInformation: result = AudioInputEQInformationVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioInputEQInformationResponse: result = AudioInputEQInformationResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioInputMonitoringStatus: result = AudioInputMonitoringStatusVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioInputMonitoringStatusResponse: result = AudioInputMonitoringStatusResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioInputMonitoringLevel: result = AudioInputMonitoringLevelVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioInputMonitoringLevelResponse: result = AudioInputMonitoringLevelResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioInputMonitoringBalanceStatus: result = AudioInputMonitoringBalanceStatusVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioInputMonitoringBalanceStatusResponse: result = AudioInputMonitoringBalanceStatusResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioInputMonitoringBalanceLevel: result = AudioInputMonitoringBalanceLevelVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioInputMonitoringBalanceLevelResponse: result = AudioInputMonitoringBalanceLevelResponseVerify.Verify(verifier, tablePos); break;
          // Eight audio output members in four pairs: level, mute status, EQ information and chat
          // mix settings. Each has a Response member checked by its own verifier.
          case CommandData.AudioOutputLevel: result = AudioOutputLevelVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioOutputLevelResponse: result = AudioOutputLevelResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioOutputMuteStatus: result = AudioOutputMuteStatusVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioOutputMuteStatusResponse: result = AudioOutputMuteStatusResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioOutputEQInformation: result = AudioOutputEQInformationVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioOutputEQInformationResponse: result = AudioOutputEQInformationResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioOutputChatMixSettings: result = AudioOutputChatMixSettingsVerify.Verify(verifier, tablePos); break;
          case CommandData.AudioOutputChatMixSettingsResponse: result = AudioOutputChatMixSettingsResponseVerify.Verify(verifier, tablePos); break;
          // Generic audio settings configuration with its information request and response. A
          // failing request table fails the union just as a failing configuration table does.
          case CommandData.GenericAudioSettingsConfiguration: result = GenericAudioSettingsConfigurationVerify.Verify(verifier, tablePos); break;
          case CommandData.GenericAudioSettingsInformationRequest: result = GenericAudioSettingsInformationRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.GenericAudioSettingsInformationResponse: result = GenericAudioSettingsInformationResponseVerify.Verify(verifier, tablePos); break;
          // Prompt sound switching with its information request and response, three cases routed
          // one-to-one.
          case CommandData.AdvancedAudioPromptSoundSwitching: result = AdvancedAudioPromptSoundSwitchingVerify.Verify(verifier, tablePos); break;
          case CommandData.AdvancedAudioPromptSoundInformationRequest: result = AdvancedAudioPromptSoundInformationRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.AdvancedAudioPromptSoundInformationResponse: result = AdvancedAudioPromptSoundInformationResponseVerify.Verify(verifier, tablePos); break;
          // Onboard EQ configuration, information request and information response, each going to
          // the verifier of the same name.
          case CommandData.OnboardEQConfiguration: result = OnboardEQConfigurationVerify.Verify(verifier, tablePos); break;
          case CommandData.OnboardEQInformationRequest: result = OnboardEQInformationRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.OnboardEQInformationResponse: result = OnboardEQInformationResponseVerify.Verify(verifier, tablePos); break;
          // Eleven macro members: setup, group configuration, action data event configuration and
          // response, the total group request and response, the group information request and
          // response, the action data information request and response, and reset. Both sides of
          // each request and response exchange have their own case.
          case CommandData.MacroSetup: result = MacroSetupVerify.Verify(verifier, tablePos); break;
          case CommandData.MacroGroupConfiguration: result = MacroGroupConfigurationVerify.Verify(verifier, tablePos); break;
          case CommandData.MacroActionDataEventConfiguration: result = MacroActionDataEventConfigurationVerify.Verify(verifier, tablePos); break;
          case CommandData.MacroActionDataEventResponse: result = MacroActionDataEventResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.MacroGetTotalGroupRequest: result = MacroGetTotalGroupRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.MacroGetTotalGroupResponse: result = MacroGetTotalGroupResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.MacroGetGroupInformationRequest: result = MacroGetGroupInformationRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.MacroGetGroupInformationResponse: result = MacroGetGroupInformationResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.MacroActionDataInformationRequest: result = MacroActionDataInformationRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.MacroActionDataInformationResponse: result = MacroActionDataInformationResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.ResetMacroKeyAssignmentSettings: result = ResetMacroKeyAssignmentSettingsVerify.Verify(verifier, tablePos); break;
          // Light enable status configuration, request and response. They sit apart from the
          // lighting cases above, but that placement does not change how they are dispatched.
          case CommandData.LightingEffectControlLightEnableStatusConfiguration: result = LightingEffectControlLightEnableStatusConfigurationVerify.Verify(verifier, tablePos); break;
          case CommandData.LightingEffectControlLightEnableStatusRequest: result = LightingEffectControlLightEnableStatusRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.LightingEffectControlLightEnableStatusResponse: result = LightingEffectControlLightEnableStatusResponseVerify.Verify(verifier, tablePos); break;
          // Key press and release setup and its reset, two cases.
          case CommandData.KeyPressAndReleaseSetup: result = KeyPressAndReleaseSetupVerify.Verify(verifier, tablePos); break;
          case CommandData.ResetKeyPressAndRelease: result = ResetKeyPressAndReleaseVerify.Verify(verifier, tablePos); break;
          // Six SOCD members with the same shape as the general key assignment group: setup, the
          // total data pages request and response, the settings information request and response,
          // and reset.
          case CommandData.SOCDSetup: result = SOCDSetupVerify.Verify(verifier, tablePos); break;
          case CommandData.SOCDGetTotalDataPagesRequest: result = SOCDGetTotalDataPagesRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.SOCDGetTotalDataPagesResponse: result = SOCDGetTotalDataPagesResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.SOCDSettingsInformationRequest: result = SOCDSettingsInformationRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.SOCDSettingsInformationResponse: result = SOCDSettingsInformationResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.ResetSOCD: result = ResetSOCDVerify.Verify(verifier, tablePos); break;
          // Three-in-one dongle members: the mode status request and response, plus the
          // configurations for entering pairing mode and clearing pairing info.
          case CommandData.ThreeInOneDongleModeStatusRequest: result = ThreeInOneDongleModeStatusRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.ThreeInOneDongleModeStatusResponse: result = ThreeInOneDongleModeStatusResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.ThreeInOneDongleEnterPairingModeConfiguration: result = ThreeInOneDongleEnterPairingModeConfigurationVerify.Verify(verifier, tablePos); break;
          case CommandData.ThreeInOneDongleClearPairingInfoConfiguration: result = ThreeInOneDongleClearPairingInfoConfigurationVerify.Verify(verifier, tablePos); break;
          // Generic gamepad info request and response, each checked on its own.
          case CommandData.GenericGamepadInfoRequest: result = GenericGamepadInfoRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.GenericGamepadInfoResponse: result = GenericGamepadInfoResponseVerify.Verify(verifier, tablePos); break;
          // Trigger deadzone configuration, request and response. Each gamepad tuning group that
          // follows uses this same three-case shape.
          case CommandData.TriggerDeadzoneConfiguration: result = TriggerDeadzoneConfigurationVerify.Verify(verifier, tablePos); break;
          case CommandData.TriggerDeadzoneRequest: result = TriggerDeadzoneRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.TriggerDeadzoneResponse: result = TriggerDeadzoneResponseVerify.Verify(verifier, tablePos); break;
          // Thumbstick has two three-case sets, the base configuration with its status request and
          // response and the customize configuration with its own request and response, six cases
          // in all.
          case CommandData.ThumbstickConfiguration: result = ThumbstickConfigurationVerify.Verify(verifier, tablePos); break;
          case CommandData.ThumbstickStatusRequest: result = ThumbstickStatusRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.ThumbstickStatusResponse: result = ThumbstickStatusResponseVerify.Verify(verifier, tablePos); break;
          case CommandData.ThumbstickCustomizeConfiguration: result = ThumbstickCustomizeConfigurationVerify.Verify(verifier, tablePos); break;
          case CommandData.ThumbstickCustomizeRequest: result = ThumbstickCustomizeRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.ThumbstickCustomizeResponse: result = ThumbstickCustomizeResponseVerify.Verify(verifier, tablePos); break;
          // Vibration level configuration, request and response.
          case CommandData.VibrationLevelConfiguration: result = VibrationLevelConfigurationVerify.Verify(verifier, tablePos); break;
          case CommandData.VibrationLevelRequest: result = VibrationLevelRequestVerify.Verify(verifier, tablePos); break;
          case CommandData.VibrationLevelResponse: result = VibrationLevelResponseVerify.Verify(verifier, tablePos); break;
          // This member has only a configuration case; no request or response member for it is
          // listed.
          case CommandData.InputNotificationEnableConfiguration: result = InputNotificationEnableConfigurationVerify.Verify(verifier, tablePos); break;
        // Any typeId without a case, including a value that names no member, returns true without
        // reading the buffer. The bytes at tablePos are never examined on this path.
        default: result = true; break;
      }
      // result holds the outcome of the one verifier that ran, or true from default.
      return result;
    }
  }
}
