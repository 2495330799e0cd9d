/*
 * Keeps one shared list of the devices reported by the communication hub service and tells the
 * rest of the app when entries appear or disappear. The constructor either seeds a mock keyboard
 * for the designer, or subscribes to hub notifications, lists the devices already present, and
 * registers for service-restart and GIP add/remove messages. Add and remove requests are moved to
 * the UI thread and pass through SafeAddDevice and SafeRemoveDevice. These lock the list, group
 * entries that share DeviceId and DeviceModel, and send DeviceAddedMessage or
 * DeviceRemovedMessage. Battery and dongle notifications find their Device by sending a
 * DeviceMessage tokened by base id, then update that device's wireless info.
 */
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Google.FlatBuffers;
using BELDATIX.Common.Device;
using BELDATIX.Devices;
using BELDATIX.Extensions;
using BELDATIX.IPC;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.Messages.General;
using BELDATIX.Messages.Services;
using Serilog;
using Splat;
using System;
using System.Collections.Generic;
using System.Linq;

using Avalonia.Controls;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Commons
{
    /// <summary>
    /// Singleton that owns the device list; construction has side effects (hub subscription and
    /// enumeration), so it happens on the first read of Instance.
    /// </summary>
    internal class DeviceCenter
    {
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode runs the constructor once, even if several threads
        /// read Instance at the same moment.
        /// </summary>
        private static readonly Lazy<DeviceCenter> _instance = new Lazy<DeviceCenter>(() => new DeviceCenter());

        public static DeviceCenter Instance => _instance.Value;

        /// <summary>
        /// Stays null in design mode, because only the non-designer branch assigns it; every method
        /// that calls the hub is reached only from that branch.
        /// </summary>
        private readonly CommunicationHubManager _communicationHubManager;
        /// <summary>
        /// Holds every Device created here, including entries hidden from display. It also serves
        /// as the lock for list changes and for the _isInitializing flag, and removed entries are
        /// disposed before they leave it.
        /// </summary>
        private readonly List<Device> _allDevices = new List<Device>();

        /// <summary>
        /// True for the whole constructor, so startup enumeration fills the list without sending
        /// DeviceAddedMessage or DeviceRemovedMessage.
        /// </summary>
        private bool _isInitializing = true;

        private DeviceCenter()
        {
            // In the Avalonia designer no hub is contacted; the list gets only the mock keyboard
            // entry.
            if (Design.IsDesignMode)
            {
                SafeAddDevice(CommonUtils.MOCK_KEYBOARD_INFO);
            }
            else
            {
                _communicationHubManager = Splat.AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();

                // The buffer is a FlatBuffers Message whose BaseId names the target device; the
                // notification value says which union member to read. Add, remove and
                // dongle-status work is posted to the UI thread, while the battery handlers run on
                // whatever thread raised the event.
                _communicationHubManager.OnReceivedNotificationMessage += (CommunicationHub.Notification notification, byte[] buffers) =>
                {
                    ByteBuffer buffer = new ByteBuffer(buffers);
                    CommunicationHub.Message message = CommunicationHub.Message.GetRootAsMessage(buffer);

                    Log.Debug($"Received Notification: Target = {message.BaseId}, Type = {notification}");
                    switch (notification)
                    {
                        case CommunicationHub.Notification.DeviceAdded:
                            // InitDevice queries the hub again rather than trusting the message,
                            // so only supported products reach the list.
                            CommonUtils.RunOnUIThread(() => InitDevice(message.BaseId));
                            break;
                        case CommunicationHub.Notification.DeviceRemoved:
                            CommonUtils.RunOnUIThread(() => SafeRemoveDevice(message.BaseId));
                            break;
                        case CommunicationHub.Notification.WirelessRFDongleStatusNotification:
                            CommonUtils.RunOnUIThread(() => HandleRFDongleStatusChange(message));
                            break;
                        case CommunicationHub.Notification.DpiSwitchNotification:
                            // This case and the similar ones below only read the notification out
                            // of the union; nothing here stores or forwards the result.
                            message.ActionAsIncomingNotification().NotificationAsDpiSwitchNotification();
                            break;
                        case CommunicationHub.Notification.BrightnessChangedNotification:
                            message.ActionAsIncomingNotification().NotificationAsBrightnessChangedNotification();
                            break;
                        case CommunicationHub.Notification.WirelessBatteryChargingNotification:
                            HandleBatteryStatusChange(message);
                            break;
                        case CommunicationHub.Notification.LowBatteryWarningNotification:
                            message.ActionAsIncomingNotification().NotificationAsLowBatteryWarningNotification();
                            break;
                        case CommunicationHub.Notification.MicrophoneMuteNotification:
                            message.ActionAsIncomingNotification().NotificationAsMicrophoneMuteNotification();
                            break;
                        case CommunicationHub.Notification.SidetoneMuteStateChangedNotification:
                            message.ActionAsIncomingNotification().NotificationAsSidetoneMuteStateChangedNotification();
                            break;
                        case CommunicationHub.Notification.MicrophoneBoomPlugNotification:
                            message.ActionAsIncomingNotification().NotificationAsMicrophoneBoomPlugNotification();
                            break;
                        case CommunicationHub.Notification.MicrophoneGainLevelChangedNotification:
                            message.ActionAsIncomingNotification().NotificationAsMicrophoneGainLevelChangedNotification();
                            break;
                        case CommunicationHub.Notification.BatteryLevelIndicatorChangedNotification:
                            HandleBatteryLevelChange(message);
                            break;
                        case CommunicationHub.Notification.ChatMixLevelChangedNotification:
                            message.ActionAsIncomingNotification().NotificationAsChatMixLevelChangedNotification();
                            break;
                        case CommunicationHub.Notification.PlaybackMuteNotification:
                            message.ActionAsIncomingNotification().NotificationAsPlaybackMuteNotification();
                            break;
                        case CommunicationHub.Notification.PlaybackLevelChangedNotification:
                            message.ActionAsIncomingNotification().NotificationAsPlaybackLevelChangedNotification();
                            break;
                        case CommunicationHub.Notification.PlaybackEqChangedNotification:
                            message.ActionAsIncomingNotification().NotificationAsPlaybackEqChangedNotification();
                            break;
                        case CommunicationHub.Notification.SidetoneLevelChangedNotification:
                            message.ActionAsIncomingNotification().NotificationAsSidetoneLevelChangedNotification();
                            break;
                        case CommunicationHub.Notification.StreamingLevelChangedNotification:
                            message.ActionAsIncomingNotification().NotificationAsStreamingLevelChangedNotification();
                            break;
                        case CommunicationHub.Notification.BalanceLevelChangedNotification:
                            message.ActionAsIncomingNotification().NotificationAsBalanceLevelChangedNotification();
                            break;
                        case CommunicationHub.Notification.LTRTJoystickNotification:
                            message.ActionAsIncomingNotification().NotificationAsLTRTJoystickNotification();
                            break;
                    }
                };

                // Enumeration runs after the handler is attached; a device reported by both paths
                // is added once, because SafeAddDevice ignores a base id it already holds.
                InitDevices();

                RegisterServiceRestartNotification();
                RegisterGIPNotification();
            }

            // Clearing the flag under the list lock means an add or remove already inside the lock
            // finishes with the startup value before any later call sees false.
            lock (_allDevices)
            {
                _isInitializing = false;
            }
        }

        private void InitDevices()
        {
            // A null result adds nothing and is not treated as an error.
            ulong[] deviceIds = _communicationHubManager.GetDeviceList();
            if (deviceIds is not null)
            {
                foreach (var baseId in deviceIds)
                {
                    InitDevice(baseId);
                }
            }
        }

        /// <summary>
        /// Products that fail IsFrontSupported, or whose information the hub cannot return, are
        /// silently ignored.
        /// </summary>
        private void InitDevice(ulong baseId)
        {
            var deviceInfo = _communicationHubManager.GetDeviceInformation(baseId);
            if (deviceInfo is not null && deviceInfo.Value.Product.IsFrontSupported())
            {
                WirelessInformation wirelessInfo = GetWirelessInfo(baseId, deviceInfo.Value);
                DeviceInformation newDeviceInfo = new DeviceInformation(baseId, deviceInfo.Value, wirelessInfo);
                SafeAddDevice(newDeviceInfo);
            }
        }

        /// <summary>
        /// Returns null for wired products, and also for a connected wireless product whose battery
        /// query returns null. A wireless product that is not a dongle counts as connected without
        /// asking the hub; a dongle asks for its RF link status.
        /// </summary>
        private WirelessInformation GetWirelessInfo(ulong baseId, CommunicationHub.DeviceInformation deviceInfo)
        {
            if (deviceInfo.IsWirelessProduct)
            {
                // Example: a wireless headset used through its dongle with the link down gives
                // isConnected false and takes the else branch below.
                bool isConnected = !deviceInfo.IsDongle || _communicationHubManager.GetWirelessRFConnectionStatus(baseId);
                if (isConnected)
                {
                    var RFBatteryInfo = _communicationHubManager.GetWirelessRFBatteryInformation(baseId, 0);
                    if (RFBatteryInfo is not null)
                    {
                        // Charge status maps as follows: Unknown gives null, Charging gives true,
                        // and any other known status gives false.
                        return new WirelessInformation(baseId)
                        {
                            IsConnected = isConnected,
                            BatteryLevel = RFBatteryInfo.Value.BatteryLevel,
                            IsCharging = RFBatteryInfo.Value.ChargeStatus != CommunicationHub.ChargeStatus.Unknown ?
                                         RFBatteryInfo.Value.ChargeStatus == CommunicationHub.ChargeStatus.Charging : null
                        };
                    }
                }
                else
                {
                    // A BatteryLevel of -1 marks a disconnected device whose level is not known.
                    return new WirelessInformation(baseId) { IsConnected = false, BatteryLevel = -1, IsCharging = null };
                }
            }
            return null;
        }

        /// <summary>
        /// The DeviceMessage is sent with the base id as its token, and only a recipient registered
        /// under that token can answer. Without a reply nothing happens.
        /// </summary>
        private void HandleRFDongleStatusChange(CommunicationHub.Message message)
        {
            CommunicationHub.WirelessRFDongleStatusNotification notification = message.ActionAsIncomingNotification().NotificationAsWirelessRFDongleStatusNotification();
            bool isConnected = notification.Connected;
            DeviceMessage msg = new DeviceMessage();
            if (WeakReferenceMessenger.Default.Send(msg, message.BaseId).HasReceivedResponse)
            {
                // A device whose info is not IsUpdatedByFirmware is rebuilt from scratch: it is
                // removed, disposed and announced as removed, then re-queried and re-added.
                if (!msg.Response.DeviceInfo.IsUpdatedByFirmware)
                {
                    SafeRemoveDevice(msg.Response.DeviceInfo.BaseId);
                    InitDevice(msg.Response.DeviceInfo.BaseId);
                }
                else
                {
                    // Gamepads skip lighting changes; other devices apply their light effect on
                    // connect and clear it on disconnect before their wireless info is refreshed.
                    if (msg.Response.DeviceInfo.Category != CommunicationHub.ProductCategory.Gamepad)
                    {
                        if (isConnected)
                        {
                            msg.Response.ApplyLightEffect();
                        }
                        else
                        {
                            msg.Response.ClearLightEffect();
                        }
                    }
                    // Runs on the UI thread because the notification handler posted
                    // HandleRFDongleStatusChange there.
                    UpdateWirelessInformation(msg.Response, isConnected);
                }
            }
        }

        /// <summary>
        /// Updates only the charging flag of a device that answers the DeviceMessage and already
        /// has wireless info; devices without it are left unchanged.
        /// </summary>
        private void HandleBatteryStatusChange(CommunicationHub.Message message)
        {
            var notification = message.ActionAsIncomingNotification().NotificationAsWirelessBatteryChargingNotification();
            DeviceMessage msg = new DeviceMessage();
            if (WeakReferenceMessenger.Default.Send(msg, message.BaseId).HasReceivedResponse)
            {
                if (msg.Response is not null && msg.Response.DeviceInfo.WirelessInfo is not null)
                {
                    // Uses the same mapping as GetWirelessInfo: Unknown gives null, Charging gives
                    // true, and any other status gives false.
                    msg.Response.DeviceInfo.WirelessInfo.IsCharging = notification.ChargeStatus != CommunicationHub.ChargeStatus.Unknown ?
                                                                      notification.ChargeStatus == CommunicationHub.ChargeStatus.Charging : null;
                }
            }
        }

        /// <summary>
        /// Copies the reported battery level as it is; devices without wireless info are skipped.
        /// </summary>
        private void HandleBatteryLevelChange(CommunicationHub.Message message)
        {
            var notification = message.ActionAsIncomingNotification().NotificationAsBatteryLevelIndicatorChangedNotification();
            DeviceMessage msg = new DeviceMessage();
            if (WeakReferenceMessenger.Default.Send(msg, message.BaseId).HasReceivedResponse)
            {
                if (msg.Response is not null && msg.Response.DeviceInfo.WirelessInfo is not null)
                {
                    msg.Response.DeviceInfo.WirelessInfo.BatteryLevel = notification.BatteryLevel;
                }
            }
        }

        /// <summary>
        /// Order of checks: a duplicate base id is ignored, then the firmware and DeviceId filter
        /// runs, then the Device is created and always kept in the list, even when it will not be
        /// shown. The grouping step can hide the new entry or retract its dongle twin.
        /// </summary>
        private void SafeAddDevice(DeviceInformation targerDeviceInfo)
        {
            lock (_allDevices)
            {
                if (_allDevices.Any(x => x.DeviceInfo.BaseId == targerDeviceInfo.BaseId))
                {
                    return;
                }

                if (ShouldSkipDevice(targerDeviceInfo))
                {
                    return;
                }

                // The Device is built and stored before the display decision, so hidden entries
                // can still be found later by base id for removal.
                Device device = new Device(targerDeviceInfo);
                _allDevices.Add(device);

                // False only for a dock that is wireless but not a dongle; such an entry skips
                // grouping and is announced below with false.
                bool isAvailableForDisplay = IsAvailableForDisplay(device);

                if (isAvailableForDisplay)
                {
                    // The query includes the device just added, so a count of 2 or more means at
                    // least one earlier entry shares its DeviceId and DeviceModel.
                    var allNotAvailableForDisplayDevices = _allDevices.Where(x => x.DeviceInfo.DeviceId == targerDeviceInfo.DeviceId &&
                                                                                  x.DeviceInfo.DeviceModel == targerDeviceInfo.DeviceModel).ToList();

                    if (allNotAvailableForDisplayDevices.Count >= 2)
                    {
                        // Example: a dongle entry exists and then the wireless device itself
                        // arrives. A DeviceRemovedMessage is sent for the dongle entry, which
                        // stays in the list, and execution falls through to announce the new
                        // device.
                        if (targerDeviceInfo.IsWirelessProduct && !targerDeviceInfo.IsDongle)
                        {
                            var removeTargetDevice = allNotAvailableForDisplayDevices.FirstOrDefault(x => x.DeviceInfo.IsWirelessProduct && x.DeviceInfo.IsDongle);
                            if (removeTargetDevice is not null && !_isInitializing)
                            {
                                WeakReferenceMessenger.Default.Send(new DeviceRemovedMessage(removeTargetDevice));
                            }
                        }
                        else
                        {
                            // When the newcomer is the dongle or wired member of an existing
                            // group, it joins the list silently. The only exception is a wireless
                            // dongle dock, which is still announced.
                            if (device.DeviceInfo.Category == CommunicationHub.ProductCategory.Dock && device.DeviceInfo.IsWirelessProduct &&
                                device.DeviceInfo.IsDongle && !_isInitializing)
                            {
                                WeakReferenceMessenger.Default.Send(new DeviceAddedMessage((device, isAvailableForDisplay)));
                            }
                            return;
                        }
                    }
                }

                if (!_isInitializing)
                {
                    WeakReferenceMessenger.Default.Send(new DeviceAddedMessage((device, isAvailableForDisplay)));
                }
            }
        }

        /// <summary>
        /// An unknown base id does nothing. Otherwise the entry is disposed, removed and announced,
        /// and another displayable member of its DeviceId/DeviceModel group, if any, is announced
        /// as shown.
        /// </summary>
        private void SafeRemoveDevice(UInt64 targetBaseId)
        {
            lock (_allDevices)
            {
                Device removeTarget = _allDevices.FirstOrDefault(x => x.DeviceInfo.BaseId == targetBaseId);
                if (removeTarget is not null)
                {
                    removeTarget.Dispose();
                    _allDevices.Remove(removeTarget);

                    if (!_isInitializing)
                    {
                        WeakReferenceMessenger.Default.Send(new DeviceRemovedMessage(removeTarget));
                    }

                    // Example: removing the wireless device while its dongle entry remains makes
                    // the dongle entry reappear through a DeviceAddedMessage carrying true.
                    var availableDevice = _allDevices.FirstOrDefault(x => x.DeviceInfo.DeviceId == removeTarget.DeviceInfo.DeviceId &&
                                                                          x.DeviceInfo.DeviceModel == removeTarget.DeviceInfo.DeviceModel);
                    if (availableDevice is not null && IsAvailableForDisplay(availableDevice) && !_isInitializing)
                    {
                        WeakReferenceMessenger.Default.Send(new DeviceAddedMessage((availableDevice, true)));
                    }
                }
            }
        }

        /// <summary>
        /// Takes a snapshot with ToList, because SafeRemoveDevice and SafeAddDevice change the list
        /// during the loop. Each entry is disposed and rebuilt from the DeviceInformation it
        /// already had, without asking the hub again, and is re-added at the end of the list.
        /// </summary>
        public void ReloadDevices()
        {
            foreach (DeviceInformation item in _allDevices.Select(device => device.DeviceInfo).ToList())
            {
                SafeRemoveDevice(item.BaseId);
                SafeAddDevice(item);
            }
        }

        /// <summary>
        /// Wired products are left alone. When wireless info exists it is either refreshed from the
        /// hub or reset to disconnected. When it is missing, the hub is queried again and the
        /// result is attached, which may be null.
        /// </summary>
        private void UpdateWirelessInformation(Device device, bool rfDongleConnected)
        {
            if (!device.DeviceInfo.IsWirelessProduct)
            {
                return;
            }

            if (device.DeviceInfo.WirelessInfo is not null)
            {
                if (rfDongleConnected)
                {
                    // If the battery query returns null, the old wireless values are kept
                    // unchanged, including IsConnected.
                    var RFBatteryInfo = _communicationHubManager.GetWirelessRFBatteryInformation(device.DeviceInfo.BaseId, 0);
                    if (RFBatteryInfo is not null)
                    {
                        bool? chargeStatus = RFBatteryInfo.Value.ChargeStatus != CommunicationHub.ChargeStatus.Unknown ?
                                             RFBatteryInfo.Value.ChargeStatus == CommunicationHub.ChargeStatus.Charging : null;
                        device.DeviceInfo.WirelessInfo.IsConnected = true;
                        device.DeviceInfo.WirelessInfo.BatteryLevel = RFBatteryInfo.Value.BatteryLevel;
                        device.DeviceInfo.WirelessInfo.IsCharging = chargeStatus;
                    }
                }
                else
                {
                    device.DeviceInfo.WirelessInfo.IsConnected = false;
                    device.DeviceInfo.WirelessInfo.BatteryLevel = -1;
                    device.DeviceInfo.WirelessInfo.IsCharging = false;
                }
            }
            else
            {
                var deviceInfo = _communicationHubManager.GetDeviceInformation(device.DeviceInfo.BaseId);
                if (deviceInfo is not null)
                {
                    if (deviceInfo.Value.Product.IsFrontSupported())
                    {
                        device.DeviceInfo.UpdateWirelessInfo(GetWirelessInfo(device.DeviceInfo.BaseId, deviceInfo.Value));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the live list itself, so later adds and removes show through to the caller.
        /// </summary>
        public List<Device> GetAllDevices()
        {
            return _allDevices;
        }

        /// <summary>
        /// Keeps only displayable entries and groups them by DeviceModel, then by DeviceId. A group
        /// of one yields that device; a larger group yields its first entry that is not a dongle,
        /// or nothing if all entries are dongles. Example: a headset plus its dongle with the same
        /// model and id yields the headset.
        /// </summary>
        public List<Device> GetAvailableDevices()
        {
            lock (_allDevices)
            {
                var availableDevices = new List<Device>();

                var modelGroups = _allDevices
                    .Where(x => IsAvailableForDisplay(x))
                    .GroupBy(d => d.DeviceInfo.DeviceModel)
                    .SelectMany(modelGroup => modelGroup.GroupBy(d => d.DeviceInfo.DeviceId));

                foreach (var deviceGroup in modelGroups)
                {
                    int count = deviceGroup.Count();

                    Device selectedDevice = null;
                    if (count > 0)
                    {
                        if (count == 1)
                        {
                            selectedDevice = deviceGroup.First();
                        }
                        else
                        {
                            selectedDevice = deviceGroup.FirstOrDefault(x => !x.DeviceInfo.IsDongle);
                        }

                        if (selectedDevice is not null && !availableDevices.Contains(selectedDevice))
                        {
                            availableDevices.Add(selectedDevice);
                        }
                    }
                }

                return availableDevices;
            }
        }

        /// <summary>
        /// Every category other than Dock is displayable. A dock is displayable when it is a
        /// wireless dongle or a wired product, so only a wireless dock that is not a dongle is
        /// hidden.
        /// </summary>
        private bool IsAvailableForDisplay(Device device)
        {
            return device.DeviceInfo.Category != CommunicationHub.ProductCategory.Dock ||
                   (device.DeviceInfo.Category == CommunicationHub.ProductCategory.Dock && (device.DeviceInfo.IsWirelessProduct && device.DeviceInfo.IsDongle ||
                                                                         !device.DeviceInfo.IsWirelessProduct));
        }

        /// <summary>
        /// Returns true to keep a device out of the list entirely. Models not named in this switch
        /// are never skipped.
        /// </summary>
        private static bool ShouldSkipDevice(DeviceInformation deviceInfo)
        {
            switch (deviceInfo.DeviceModel)
            {
                case CommunicationHub.Products.NuPhyCampfireBladeV3:
                    {
                        // Which firmware counts depends on the working state: the primary version
                        // when this is the primary device, otherwise the secondary version, each
                        // with its own minimum.
                        bool isMainHIDSource = deviceInfo.WorkingState == CommunicationHub.MainHIDSourceWorkingState.PrimaryDevice;
                        uint firmwareVersion = isMainHIDSource ? deviceInfo.PrimaryFirmwareVersion : deviceInfo.SecondaryFirmwareVersion;

                        ushort minimumRequiredVersion = isMainHIDSource ? (ushort)0x4107 : (ushort)0x1115;

                        if (firmwareVersion < minimumRequiredVersion)
                        {
                            Log.Warning("Device skipped: {Model} firmware version {Current:X4} is below minimum required {Min:X4}",
                                deviceInfo.DeviceModel, firmwareVersion, minimumRequiredVersion);
                            return true;
                        }
                        break;
                    }
                case CommunicationHub.Products.NuPhy96SouthSKBV2W112:
                case CommunicationHub.Products.NuphyAllora60HotswapTriple:
                    {
                        // The check passes only when every character of DeviceId is '0'; such an
                        // entry is logged and skipped.
                        if (deviceInfo.DeviceId.All(c => c == '0'))
                        {
                            Log.Warning("Device skipped: {Model} has invalid DeviceId {DeviceId:X4}",
                                deviceInfo.DeviceModel, deviceInfo.DeviceId);
                            return true;
                        }
                        break;
                    }
            }
            return false;
        }

        /// <summary>
        /// When the hub manager reports that it has reconnected, an empty list is filled by fresh
        /// enumeration; otherwise every known entry is rebuilt through ReloadDevices. Both run on
        /// the UI thread.
        /// </summary>
        private void RegisterServiceRestartNotification()
        {
            WeakReferenceMessenger.Default.Register<ManagerConnectionStateChangedMessage>(this, (r, m) =>
            {
                var (manager, isConnected) = m.Value;

                if (manager is CommunicationHubManager && isConnected)
                {
                    if (GetAllDevices().Count == 0)
                    {
                        CommonUtils.RunOnUIThread(() => InitDevices());
                    }
                    else
                    {
                        CommonUtils.RunOnUIThread(() => ReloadDevices());
                    }
                }
            });
        }

        /// <summary>
        /// Lets another source add and remove devices: one token carries a DeviceInformation to
        /// add, and the other carries a base id to remove. Both go through the same locked add and
        /// remove path on the UI thread.
        /// </summary>
        private void RegisterGIPNotification()
        {
            var messenger = WeakReferenceMessenger.Default;

            messenger.Register<ValueChangedMessage<DeviceInformation>, ulong>(this, 320256027188976UL, (r, m) =>
            {
                CommonUtils.RunOnUIThread(() => SafeAddDevice(m.Value));
            });

            messenger.Register<ValueChangedMessage<ulong>, ulong>(this, 320256027188977UL, (r, m) =>
            {
                CommonUtils.RunOnUIThread(() => SafeRemoveDevice(m.Value));
            });
        }
    }
}
