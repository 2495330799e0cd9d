/*
 * Backs the detail panel for one device. Setting DeviceInformation to a non-null value fires the
 * generated change hook, which fills the title, icon and battery visibility, appends a firmware
 * row to Components, and refreshes the battery state. Leaving rename mode commits the new title:
 * it is broadcast through the weak reference messenger and saved in app storage. A firmware update
 * sends the device's BaseId, plus the BaseIds of every component row after the first, to the
 * communication hub manager.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Controls;
using BELDATIX.Controls.Dialogs;
using BELDATIX.Controls.Status;
using BELDATIX.Extensions;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages.General;
using BELDATIX.Models.General;
using BELDATIX.Models.Storages;
using Splat;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.General.DeviceManager;

internal partial class DeviceInformationViewModel : ObservableRecipient
{
    #region private properties
    [ObservableProperty] private DeviceInformation? _deviceInformation;

    [ObservableProperty]
    [NotNull]
    [DisallowNull]
    private string _title = string.Empty;
    
    [ObservableProperty]
    [NotNull]
    [DisallowNull]
    private string _deviceIconPath = string.Empty;

    [ObservableProperty]
    private bool _isDisplayBattery;

    /// <summary>
    /// Starts at -1 and stays there until UpdateBatteryInfo copies a level from the device's
    /// wireless info.
    /// </summary>
    [ObservableProperty]
    private double _batteryLevel = -1;

    [ObservableProperty]
    private BatteryStatusType _batteryStatus;

    [ObservableProperty]
    private bool _isRenaming;

    [ObservableProperty]
    [NotNull]
    [DisallowNull]
    private string _newTitle = string.Empty;
    
    [ObservableProperty]
    [NotNull]
    [DisallowNull]
    private ObservableCollection<FirmwareStatusItem> _components = [];

    [ObservableProperty] 
    private bool _isUpdating;

    [ObservableProperty] 
    private bool _newFirmwareIsAvailable;

    [ObservableProperty] 
    private UpdateFirmwareState _updateState;
    #endregion

    #region private fields
    private readonly CommunicationHubManager _communicationHubManager;
    #endregion

    #region Constructors
    public DeviceInformationViewModel()
    {
        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
    }
    #endregion

    #region Commands
    [RelayCommand]
    private async void MenuItemClicked(object parameter)
    {
        if (parameter is string commandParameter)
        {
            switch (commandParameter)
            {
                case "Rename":
                    IsRenaming = !IsRenaming;
                    break;
                case "ReinstallFirmware":
                    break;
                case "ResetToDefault":
                    if (DeviceInformation != null)
                        await DialogType.ResetToDefault.ShowDialog<DialogResults>();
                    break;
            }
        }
    }
    
    [RelayCommand]
    private void UpdateFirmware(object parameter)
    {
        if (DeviceInformation == null) return;

        // Skip(1) leaves out the first row, and rows without a BaseId are dropped. For example,
        // rows with BaseIds 1, null and 5 give [5].
        var clientBaseIds = Components.Skip(1).Where(c => c.BaseId.HasValue).Select(c => c.BaseId!.Value).ToArray();
        var result = _communicationHubManager.StartFirmwareUpdate(DeviceInformation.BaseId, clientBaseIds);
        // Only failure changes UpdateState. A successful start leaves it as it was.
        if (!result)
        {
            UpdateState = UpdateFirmwareState.UpdateFailed;
        }
    }
    #endregion

    #region Internal methods
    internal void AddDetailComponent(DeviceInformation deviceInfo)
    {
        var deviceStorage = StorageCenter.Instance.GetDeviceStorage(deviceInfo);
        // A name the user saved earlier in device storage takes priority over the model's display
        // name.
        var title = deviceStorage.DeviceDisplayName ?? deviceInfo.DeviceModel.GetDisplayName();
        var deviceIconPath = deviceInfo.Category.GetSvgPath();
        
        Title = title;
        DeviceIconPath = deviceIconPath;
        var firmware = CommonUtils.GetFirmwareVersion(deviceInfo);
        
        string component;
        // A 3-in-1 dongle never shows a battery, and its row is labelled just "Firmware".
        if (deviceInfo.Category == CommunicationHub.ProductCategory.Dongle3in1)
        {
            IsDisplayBattery = false;
            component = "Firmware";
        }
        else
        {
            IsDisplayBattery = deviceInfo.IsWirelessProduct;
            // Other devices are labelled by category, so a category whose display name is "Mouse"
            // gives "Mouse Firmware".
            component = deviceInfo.IsDongle 
                ? "Dongle Firmware"
                : $"{deviceInfo.Category.GetDisplayName()} Firmware";
        }

        var firmwareStatusItem = new FirmwareStatusItem
        {
            BaseId = deviceInfo.BaseId,
            Component = component,
            Pid = deviceInfo.PID.ToString("X4"),
            Version = firmware,
            Status = FirmwareStatus.None,
            StatusText = FirmwareStatus.None.ToString()
        };
        
        // Each call appends a row and nothing is replaced, so calling it twice for the same device
        // lists that device twice.
        Components.Add(firmwareStatusItem);
    }

    internal void UpdateBatteryInfo(DeviceInformation deviceInfo)
    {
        // A non-wireless device, or one without wireless info, leaves BatteryLevel and
        // BatteryStatus unchanged.
        if (deviceInfo is { IsWirelessProduct: true, WirelessInfo: not null })
        {
            BatteryLevel = deviceInfo.WirelessInfo.BatteryLevel;
            if (deviceInfo.WirelessInfo.IsConnected)
            {
                if (deviceInfo.WirelessInfo.IsCharging.HasValue)
                {
                    BatteryStatus = deviceInfo.WirelessInfo.IsCharging.Value ? BatteryStatusType.Charging : BatteryStatusType.NotCharging;
                }
                else
                {
                    // A connected device that reports no charging state is shown as Charging.
                    BatteryStatus = BatteryStatusType.Charging;
                }
            }
            else
            {
                BatteryStatus = BatteryStatusType.Disconnected;
            }
        }
    }
    #endregion

    #region Private methods

    partial void OnDeviceInformationChanged(DeviceInformation? value)
    {
        // Assigning null skips both updates, so the previous title, icon and Components stay in
        // place.
        if (value != null)
        {
            AddDetailComponent(value);
            UpdateBatteryInfo(value);
        }
    }

    partial void OnIsRenamingChanged(bool oldValue, bool newValue)
    {
        if (oldValue == false && newValue)
        {
            // Entering rename mode seeds the edit box with the current title.
            NewTitle = Title;
        }
        else if (oldValue && newValue == false && DeviceInformation != null)
        {
            // Update device name.
            if (!string.IsNullOrEmpty(NewTitle?.Trim()))
            {
                // The trim is used only for the emptiness check, so the stored title keeps any
                // surrounding spaces. A blank or whitespace-only entry falls back to the model
                // name.
                Title = NewTitle;
            }
            else
            {
                Title = DeviceInformation.DeviceModel.GetDisplayName();
            }
            
            // Send message to update name on device and HomeScreen.
            WeakReferenceMessenger.Default.Send(new DeviceNameChangedMessage { Name = Title }, DeviceInformation.BaseId);
            // The first send goes to recipients registered with the device's BaseId as token. This
            // second send uses the HomeViewModel token, so it carries the BaseId inside the
            // message.
            WeakReferenceMessenger.Default.Send(new DeviceNameChangedMessage { Name = Title, BaseId = DeviceInformation.BaseId }, nameof(HomeViewModel));
            
            // Update device name saved in storage device (for future).
            var deviceStorage = StorageCenter.Instance.GetDeviceStorage(DeviceInformation);
            deviceStorage.DeviceDisplayName = Title;
            // Saves app storage right away, so the name is picked up by AddDetailComponent the
            // next time the device is shown.
            StorageCenter.Instance.SaveAppStorage();
        }
    }
    #endregion
}
