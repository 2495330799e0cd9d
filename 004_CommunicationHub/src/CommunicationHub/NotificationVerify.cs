/*
 * Checks the table behind a Notification union member by switching on the member's type byte and
 * passing tablePos to the matching table's own Verify with the same Verifier. Thirty notification
 * kinds are routed here, covering device add and remove, key presses, wireless and battery status,
 * audio levels, lighting, firmware and profile events. The Verifier carries the buffer and its
 * limits through every delegated call. Type bytes that match no listed case are not checked and
 * return true.
 */
namespace CommunicationHub {

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

public static class NotificationVerify
{
  /// <summary>
  /// typeId is the union's stored type byte and tablePos the absolute position of the member table;
  /// the result is true when the matching table passes or when no case applies.
  /// </summary>
  static public bool Verify(Google.FlatBuffers.Verifier verifier, byte typeId, uint tablePos)
  {
    // Starts as true so that an unlisted type byte, including any value the Notification enum does
    // not name, returns true from the default branch.
    bool result = true;

    // The byte is cast straight to Notification without a range check; a value outside the enum
    // simply matches no case.
    switch ((CommunicationHub.Notification)typeId) {
      // Each case must pair a Notification member with the Verify of that same table type; pairing
      // it with another type's Verify would check the bytes against the wrong field layout.
      case CommunicationHub.Notification.DeviceAdded: result = CommunicationHub.DeviceAddedVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.DeviceRemoved: result = CommunicationHub.DeviceRemovedVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.KeyPressNotification: result = CommunicationHub.KeyPressNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.WirelessRFDongleStatusNotification: result = CommunicationHub.WirelessRFDongleStatusNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.DpiSwitchNotification: result = CommunicationHub.DpiSwitchNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.BatteryLevelChanged: result = CommunicationHub.BatteryLevelChangedVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.BrightnessChangedNotification: result = CommunicationHub.BrightnessChangedNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.WirelessBatteryChargingNotification: result = CommunicationHub.WirelessBatteryChargingNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.LowBatteryWarningNotification: result = CommunicationHub.LowBatteryWarningNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.MicrophoneMuteNotification: result = CommunicationHub.MicrophoneMuteNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.SidetoneMuteStateChangedNotification: result = CommunicationHub.SidetoneMuteStateChangedNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.MicrophoneBoomPlugNotification: result = CommunicationHub.MicrophoneBoomPlugNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.MicrophoneGainLevelChangedNotification: result = CommunicationHub.MicrophoneGainLevelChangedNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.BatteryLevelIndicatorChangedNotification: result = CommunicationHub.BatteryLevelIndicatorChangedNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.ThreeInOneDongleConnectionStatusNotification: result = CommunicationHub.ThreeInOneDongleConnectionStatusNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.ChatMixLevelChangedNotification: result = CommunicationHub.ChatMixLevelChangedNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.PlaybackMuteNotification: result = CommunicationHub.PlaybackMuteNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.PlaybackLevelChangedNotification: result = CommunicationHub.PlaybackLevelChangedNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.PlaybackEqChangedNotification: result = CommunicationHub.PlaybackEqChangedNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.SidetoneLevelChangedNotification: result = CommunicationHub.SidetoneLevelChangedNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.StreamingLevelChangedNotification: result = CommunicationHub.StreamingLevelChangedNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.BalanceLevelChangedNotification: result = CommunicationHub.BalanceLevelChangedNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.MicrophonePolarPatternChangedNotification: result = CommunicationHub.MicrophonePolarPatternChangedNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.LightingEffectEnableStatusNotification: result = CommunicationHub.LightingEffectEnableStatusNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.FactoryResetNotification: result = CommunicationHub.FactoryResetNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.FirmwareUpdateNotification: result = CommunicationHub.FirmwareUpdateNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.ProfileSwitchNotification: result = CommunicationHub.ProfileSwitchNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.AudioControlNotification: result = CommunicationHub.AudioControlNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.GameModeNotification: result = CommunicationHub.GameModeNotificationVerify.Verify(verifier, tablePos); break;
      case CommunicationHub.Notification.LTRTJoystickNotification: result = CommunicationHub.LTRTJoystickNotificationVerify.Verify(verifier, tablePos); break;
      // Leaves result at true, so the bytes at tablePos are not inspected for an unlisted type.
      default: break;
    }

    return result;
  }
}

}
