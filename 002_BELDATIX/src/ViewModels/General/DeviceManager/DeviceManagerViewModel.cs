/*
 * Keeps a list of device view models in step with the program's devices. The list is built from
 * DeviceCenter's devices, grouped by product model, and refreshed by device add and remove
 * messages, wireless battery messages and firmware update notifications from the communication
 * hub. While activated, it listens to messenger messages and to the hub's notification event, and
 * deactivation removes each of them. Every rebuild of the list ends with CheckFirmware, which
 * applies the hub's firmware update summary to matching components through
 * UpdateDeviceFirmwareStatus. Live FlatBuffers notifications take the same path on the UI thread.
 * Add and remove events are ignored while any firmware update is queued, updating or paused.
 */
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Controls;
using BELDATIX.Devices;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.Messages.General;
using BELDATIX.Models.General;
using BELDATIX.Services;
using BELDATIX.Views.General.DeviceManager;
using Splat;
using DryIoc.ImTools;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BELDATIX.Common.Messages.General;
using Avalonia.Threading;
using Avalonia.Controls.Documents;
using System.Diagnostics.CodeAnalysis;

namespace BELDATIX.ViewModels.General.DeviceManager;
internal partial class DeviceManagerViewModel : ObservableRecipient
{
    /// <summary>
    /// Set only while CheckFirmware applies the summary, and used by it as a re-entry guard.
    /// </summary>
    [ObservableProperty] private bool _isLoading;
    /// <summary>
    /// Replaced wholesale by InitDeviceInformation and searched by base id for battery and firmware
    /// updates.
    /// </summary>
    [ObservableProperty] private ObservableCollection<DeviceInformationViewModel> _deviceViewModels = new();
    private readonly CommunicationHubManager _communicationHubManager;
    public DeviceManagerViewModel()
    {
        // In the designer, one mock keyboard entry is added so the view has something to render;
        // the hub manager is still resolved afterwards.
        if (Avalonia.Controls.Design.IsDesignMode)
        {
            var device = CommonUtils.MOCK_KEYBOARD_INFO;
            var deviceItem = new DeviceInformationViewModel { DeviceInformation = device };
            DeviceViewModels.Add(deviceItem);
        }
        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
    }
    protected override void OnActivated()
    {
        base.OnActivated();
        // Each registration made here has a matching Unregister or event removal in OnDeactivated,
        // so keep the two lists in step.
        WeakReferenceMessenger.Default.Register<DeviceAddedMessage>(this, (r, m) => DeviceAdded(m.Value.Item1, m.Value.Item2));
        WeakReferenceMessenger.Default.Register<DeviceRemovedMessage>(this, (r, m) => DeviceRemoved(m.Value));
        // Unlike the weak messenger registrations, this is an ordinary event subscription, so the
        // hub keeps a reference to this view model until OnDeactivated removes it.
        _communicationHubManager.OnReceivedNotificationMessage += OnReceivedDeviceNotificationMessage;
        // All three wireless messages lead to the same battery refresh, marshalled to the UI
        // thread because it touches items of the bound collection.
        WeakReferenceMessenger.Default.Register<WirelessDeviceConnectedMessage>(this, (recipient, message) =>
        {
            var DeviceId = message.Value.deviceId;
            CommonUtils.RunOnUIThread(() => UpdateBatteryInfo(DeviceId));
        });
        WeakReferenceMessenger.Default.Register<WirelessDeviceBatteryLevelMessage>(this, (recipient, message) =>
        {
            var DeviceId = message.Value.deviceId;
            CommonUtils.RunOnUIThread(() => UpdateBatteryInfo(DeviceId));
        });
        WeakReferenceMessenger.Default.Register<WirelessDeviceChargingMessage>(this, (recipient, message) =>
        {
            var DeviceId = message.Value.deviceId;
            CommonUtils.RunOnUIThread(() => UpdateBatteryInfo(DeviceId));
        });
        // The list is built after the subscriptions exist, so a device event arriving later
        // triggers a fresh rebuild.
        InitDeviceInformation();
    }
    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        WeakReferenceMessenger.Default.Unregister<DeviceAddedMessage>(this);
        WeakReferenceMessenger.Default.Unregister<DeviceRemovedMessage>(this);
        _communicationHubManager.OnReceivedNotificationMessage -= OnReceivedDeviceNotificationMessage;
        WeakReferenceMessenger.Default.Unregister<WirelessDeviceConnectedMessage>(this);
        WeakReferenceMessenger.Default.Unregister<WirelessDeviceBatteryLevelMessage>(this);
        WeakReferenceMessenger.Default.Unregister<WirelessDeviceChargingMessage>(this);
    }
    private void OnReceivedDeviceNotificationMessage(Notification notification, byte[] payload)
    {
        // The payload is parsed as a FlatBuffers Message before the type check, but only firmware
        // update notifications are acted on; other notification types are ignored.
        var root = Message.GetRootAsMessage(new Google.FlatBuffers.ByteBuffer(payload));
        if (notification == Notification.FirmwareUpdateNotification)
        {
            // The notification body is read inside the UI-thread callback from the captured root,
            // and each device status is then applied to the view models.
            CommonUtils.RunOnUIThread(() =>
            {
                var firmwareMessage = root.ActionAsIncomingNotification().NotificationAsFirmwareUpdateNotification();
                for (int i = 0; i < firmwareMessage.DevicesLength; i++)
                {
                    var device = firmwareMessage.Devices(i);
                    // Devices(i) yields a nullable struct, so empty entries are skipped instead of
                    // throwing.
                    if (device != null)
                    {
                        UpdateDeviceFirmwareStatus(device.Value);
                        Serilog.Log.Information(
                            "Received FirmwareUpdateNotification: type {TargetType}, state {State}, progress {Progress}, message {Message}",
                            device.Value.TargetType,
                            device.Value.State,
                            device.Value.Progress,
                            device.Value.Message);
                    }
                }
            });
        }
    }
    /// <summary>
    /// Matches only the main DeviceInformation of each entry, not its detail components, and
    /// updates the first match.
    /// </summary>
    private void UpdateBatteryInfo(ulong baseId)
    {
        var existingDeviceViewModel = DeviceViewModels.FirstOrDefault(x => x.DeviceInformation?.BaseId == baseId);
        if (existingDeviceViewModel != null)
        {
            // Query the latest device information
            var response = WeakReferenceMessenger.Default.Send<DeviceMessage, ulong>(new DeviceMessage(), baseId);
            // If no recipient answered the DeviceMessage request, the battery display is left as
            // it was.
            if (response.HasReceivedResponse)
            {
                existingDeviceViewModel.UpdateBatteryInfo(response.Response.DeviceInfo);
                return;
            }
        }
    }
    private void DeviceRemoved(Device device)
    {
        // A null summary (hub not ready) does not block the rebuild, but any Queued, Updating or
        // Pause entry does, so the list and its update progress are not cleared mid-update.
        var existingList = _communicationHubManager.GetFirmwareUpdateSummary();
        if (existingList != null) 
        {
            if (existingList.Any(s => s.State == FirmwareUpdateState.Queued || s.State == FirmwareUpdateState.Updating || s.State == FirmwareUpdateState.Pause))
            {
                return;
            }
        }
        // The rebuild is posted to the UI thread, and the whole list is rebuilt rather than
        // patched for the one device.
        Dispatcher.UIThread.Post(() =>
        {
            InitDeviceInformation();
        });
    }
    private void DeviceAdded(Device device, bool IsAvailableForDisplay)
    {
        // Same rule as DeviceRemoved: no rebuild while any firmware update is queued, running or
        // paused.
        var existingList = _communicationHubManager.GetFirmwareUpdateSummary();
        if (existingList != null)
        {
            if (existingList.Any(s => s.State == FirmwareUpdateState.Queued || s.State == FirmwareUpdateState.Updating || s.State == FirmwareUpdateState.Pause))
            {
                return;
            }
        }
        Dispatcher.UIThread.Post(() =>
        {
            InitDeviceInformation();
        });
    }
    /// <summary>
    /// The toolkit generates a CheckFirmwareCommand property from this method for the view to bind.
    /// </summary>
    [RelayCommand]
    private void CheckFirmware()
    {
        // Prevents a second pass while one is in progress, for example when a rebuild and a button
        // press overlap.
        if (IsLoading)
            return;
        IsLoading = true;
        var existingList = _communicationHubManager.GetFirmwareUpdateSummary();
        if (existingList == null) // value is null if communication hub isn't fully initialized
        {
            IsLoading = false;
            return;
        }
        // Each summary entry is matched by base id to at most one displayed device; entries for
        // devices not in the list change nothing.
        foreach (var item in existingList)
        {
            UpdateDeviceFirmwareStatus(item);
        }
        IsLoading = false;
    }
    private void InitDeviceInformation()
    {
        // The collection is cleared and refilled under a lock on itself, so only code that also
        // locks it is kept out during the refill.
        lock (DeviceViewModels)
        {
            DeviceViewModels.Clear();
            // For example, two keyboards of one model and a headset model give two groups, keyed
            // by DeviceModel.
            var deviceGroups = DeviceCenter.Instance.GetAllDevices().GroupBy(d => d.DeviceInfo.DeviceModel);
            foreach (var modelGroup in deviceGroups)
            {
                if (IsWirelessHeadsetProduct(modelGroup.Key))
                {
                    HandleWirelessHeadsetDevice(modelGroup);
                }
                else
                {
                    HandleStandardDevice(modelGroup);
                }
            }
        }
        // Runs outside the lock because the new view models start with no firmware state, which
        // must be reapplied from the hub's summary.
        CheckFirmware();
    }
    /// <summary>
    /// Finds the first entry whose Components contain the status base id, updates that entry and
    /// returns; a status with no match is ignored.
    /// </summary>
    private void UpdateDeviceFirmwareStatus(DeviceFirmwareUpdateStatus status)
    {
        foreach (var device in DeviceViewModels)
        {
            var component = device.Components.FindFirst(x => x.BaseId == status.BaseId );
            if (component != null)
            {
                // True when the status concerns the listed device itself rather than one of its
                // detail components.
                bool IsMainDeviceComponent = status.BaseId == device.DeviceInformation.BaseId;
                switch (status.State)
                {
                    case FirmwareUpdateState.Unknown:
                        device.NewFirmwareIsAvailable = false;
                        break;
                    case FirmwareUpdateState.UpdateAvalable:
                        device.NewFirmwareIsAvailable = true;
                        // An available update that needs elevation cannot be offered from a
                        // non-elevated process, so the entry asks for elevation instead.
                        if (status.RequiresElevation && !CommonUtils.IsProcessElevated())
                        {
                            device.UpdateState = UpdateFirmwareState.RequiresElevation;
                        }
                        else
                        {
                            // Next ensure we're checking to make sure all devices have the update available
                            // Wireless products are more critical as they require Dongle and Keyboard to update together
                            if (IsWirelessHeadsetProduct(device.DeviceInformation.DeviceModel) && device.Components.Count == 1)
                            {
                                // With only one component listed, the headset entry is told to
                                // plug in the wireless product instead of offering the update.
                                device.UpdateState = UpdateFirmwareState.PlugInWirelessProduct;
                            }
                            else
                            {
                                device.UpdateState = UpdateFirmwareState.FirmwareAvailable;
                            }
                        }
                        // The raw latest version is converted to a display string, and StatusText
                        // becomes that string followed by "Ready".
                        component.NewVersion = CommonUtils.ParseFirmwareVersionToDisplayString(status.LatestVersion);
                        // New/current status updates for quick component window height resizing
                        component.Status = FirmwareStatus.UpdateAvailable;
                        component.StatusText = $"{ component.NewVersion } Ready";
                        break;
                    case FirmwareUpdateState.Failed:
                        device.NewFirmwareIsAvailable = true;
                        device.UpdateState = UpdateFirmwareState.UpdateFailed;
                        // New/current status updates for quick component window height resizing
                        component.Status = FirmwareStatus.UpdateFailed;
                        break;
                    case FirmwareUpdateState.Updating:
                        device.NewFirmwareIsAvailable = true;
                        // Progress restarts at 0, and the entry state depends on whether the main
                        // device or another component is updating.
                        if (IsMainDeviceComponent)
                        {
                            device.UpdateState = UpdateFirmwareState.UpdatingWiredProduct;
                        }
                        else
                        {
                            device.UpdateState = UpdateFirmwareState.UpdatingDongle;
                        }
                        // New/current status updates for quick component window height resizing
                        component.Status = FirmwareStatus.Updating;
                        component.UpdateProgress = 0;
                        break;
                    case FirmwareUpdateState.Queued:
                    case FirmwareUpdateState.Pause:
                        device.NewFirmwareIsAvailable = true;
                        // Queued and paused updates pick their state from the target type; other
                        // target types leave UpdateState unchanged, and progress comes from the
                        // status.
                        switch (status.TargetType)
                        {
                            case FirmwareUpdateTargetType.Wired:
                                device.UpdateState = UpdateFirmwareState.UpdatingWiredProduct;
                                break;
                            case FirmwareUpdateTargetType.Dongle:
                                device.UpdateState = UpdateFirmwareState.UpdatingDongle;
                                break;
                            case FirmwareUpdateTargetType.Wireless1:
                                device.UpdateState = UpdateFirmwareState.UpdatingWirelessProduct;
                                break;
                        }
                        // New/current status updates for quick component window height resizing
                        component.Status = FirmwareStatus.Updating;
                        component.UpdateProgress = status.Progress;
                        break;
                    case FirmwareUpdateState.Succeeded:
                        device.NewFirmwareIsAvailable = true;
                        // Only success of the main component marks the whole entry complete; a
                        // component success updates just that component.
                        if (IsMainDeviceComponent)
                        {
                            device.UpdateState = UpdateFirmwareState.UpdateComplete;
                        }
                        // New/current status updates for quick component window height resizing
                        component.Status = FirmwareStatus.Updated;
                        component.UpdateProgress = 100;
                        if (device.DeviceInformation.Category == ProductCategory.Microphone)
                        {
                            // When Stream Mic updates, we want to refresh the "empty dongle" list -
                            // essentially device enumeration but where the device doesn't trigger because still the same device in the Windows system.
                            WeakReferenceMessenger.Default.Send(new DisplayInstantPairListItem());
                        }
                        break;
                }
                // Adjust overall device update status
                device.NewFirmwareIsAvailable = device.Components.Any(c => c.Status == FirmwareStatus.UpdateAvailable);
                // Only the first matching entry is updated, even if another entry lists the same
                // base id.
                return;
            }
        }
    }
    /// <summary>
    /// These models are paired by HandleWirelessHeadsetDevice and get the plug-in check in
    /// UpdateDeviceFirmwareStatus, so a model added here changes both.
    /// </summary>
    private bool IsWirelessHeadsetProduct(Products product)
    {
        switch (product)
        {
            case Products.CloudAlpha2Wireless:
            case Products.CloudIIIWireless:
            case Products.CloudIIISWireless:
            case Products.CloudFlight2PCPS:
            case Products.CloudXFlight2Xbox:
            case Products.CloudStinger3WirelessPC:
            case Products.CloudXStinger3WirelessXbox:
            case Products.CloudStinger3WirelessPS:
                return true;
            default:
                return false;
        }
    }
    private void HandleStandardDevice(IGrouping<Products, Device> modelGroup)
    {
        // Devices of one model are split by DeviceId, and each id becomes one entry.
        foreach (var idGroup in modelGroup.GroupBy(x => x.DeviceInfo.DeviceId))
        {
            // False sorts before true, so a non-dongle becomes the main device. For example, a
            // keyboard and its dongle with one DeviceId give a keyboard entry with the dongle as a
            // detail component; an id with only dongles gets a dongle as main.
            var components = idGroup
                .OrderBy(x => x.DeviceInfo.IsDongle)
                .ToList();
            var mainDevice = components.FirstOrDefault();
            if (mainDevice != null)
            {
                var deviceItem = new DeviceInformationViewModel { DeviceInformation = mainDevice.DeviceInfo };
                DeviceViewModels.Add(deviceItem);
                foreach (var component in components.Skip(1))
                {
                    deviceItem.AddDetailComponent(component.DeviceInfo);
                }
            }
        }
    }
    private void HandleWirelessHeadsetDevice(IGrouping<Products, Device> modelGroup)
    {
        // Headset units and dongles are paired by position in the group's order, not by any id.
        var dongles = new List<Device>();
        var mainUnits = new List<Device>();
        // Separate dongles from main units
        foreach (var device in modelGroup)
        {
            if (device.DeviceInfo.IsDongle)
            {
                dongles.Add(device);
            }
            else
            {
                mainUnits.Add(device);
            }
        }
        // Pair dongles with main units
        for (int i = 0; i < dongles.Count; i++)
        {
            var deviceItem = new DeviceInformationViewModel { DeviceInformation = dongles[i].DeviceInfo };
            DeviceViewModels.Add(deviceItem);
            // Pair with main unit if available
            if (i < mainUnits.Count)
            {
                deviceItem.AddDetailComponent(mainUnits[i].DeviceInfo);
            }
        }
        // Main units without a matching dongle are listed on their own
        for (int i = dongles.Count; i < mainUnits.Count; i++)
        {
            DeviceViewModels.Add(new DeviceInformationViewModel { DeviceInformation = mainUnits[i].DeviceInfo });
        }
    }
}
