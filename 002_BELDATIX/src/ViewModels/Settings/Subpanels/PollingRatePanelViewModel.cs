/*
 * Backs a polling-rate dropdown for one device and profile. Create fills the fields, then
 * InitializePollingRates builds one item per supported rate, restores the stored index and pushes
 * that rate to the device. Later user selections go through OnSelectedPollingRateItemChanged,
 * which saves the index into DeviceSettingsData and applies the rate again. Programmatic selection
 * sets _ignoreSelectedPollingRateChanged so the observer does not save or send a second time, and
 * every device write is skipped in design mode or when the device does not answer as alive.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Avalonia.Controls;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Extensions;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.Models;
using BELDATIX.Models.Storages.Settings;
using Splat;

namespace BELDATIX.ViewModels.Settings.Subpanels;

internal partial class PollingRatePanelViewModel : ObservableRecipient
{
    #region Definitions
    [ObservableProperty] private ulong _baseId;
    [ObservableProperty] private DropdownInfo _selectedPollingRateItem;
    [ObservableProperty] private DeviceSettingsStorageData _deviceSettingsData;

    private readonly CommunicationHubManager _communicationHubManager;
    /// <summary>
    /// Passed unchanged to SetDPISettings; set only through Create.
    /// </summary>
    private uint _profileIndex;
    private bool _ignoreSelectedPollingRateChanged;
    #endregion

    #region Initializations
    [ObservableProperty] private double _width = 234;
    [ObservableProperty] private double _height = 59;
    [ObservableProperty]
    private ObservableCollection<DropdownInfo> _pollingRateItems = [];

    public PollingRatePanelViewModel()
    {
        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
    }

    private void InitializePollingRates(IReadOnlyList<UniversalPollingRate> supportedPollingRates)
    {
        // Both are required: an empty rate list or missing storage throws instead of leaving the
        // dropdown empty.
        if (supportedPollingRates.Count == 0 || DeviceSettingsData == null)
        {
            throw new InvalidOperationException(
                "Polling rate settings require supported rates and settings storage.");
        }

        PollingRateItems = new ObservableCollection<DropdownInfo>(
            supportedPollingRates.Select(pollingRate => new DropdownInfo
            {
                DisplayName = pollingRate.GetDisplayName(),
                TargetType = pollingRate
            }));

        int selectedIndex = DeviceSettingsData.PollingRatesSelectedIndex;
        // Out-of-range stored indexes reset to 0 and are saved, so index 5 with three supported
        // rates becomes 0.
        if (selectedIndex < 0 || selectedIndex >= PollingRateItems.Count)
        {
            selectedIndex = 0;
            DeviceSettingsData.PollingRatesSelectedIndex = selectedIndex;
            StorageCenter.Instance.SaveAppStorage();
        }

        var selectedItem = PollingRateItems[selectedIndex];
        var pollingRate = (UniversalPollingRate)selectedItem.TargetType;

        ChangeSelectedPollingRateSilently(selectedItem);
        // Applied directly because the silent selection above does not reach the observer.
        ApplyPollingRateToDevice(pollingRate);
    }

    private void ApplyPollingRateToDevice(UniversalPollingRate pollingRate)
    {
        var response = WeakReferenceMessenger.Default.Send<DeviceMessage, ulong>(new DeviceMessage(), BaseId);
        if (Design.IsDesignMode ||
            !response.HasReceivedResponse ||
            !CommonUtils.IsDeviceAlive(response.Response.DeviceInfo))
        {
            return;
        }

        // Only the polling rate and profile index vary here; the list and number arguments are
        // always the constants [] and 0.
        _communicationHubManager.SetDPISettings(
            BaseId,
            pollingRate,
            [],
            0,
            _profileIndex
        );
    }

    private void ChangeSelectedPollingRateSilently(DropdownInfo item)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreSelectedPollingRateChanged = true;
            SelectedPollingRateItem = item;
            _ignoreSelectedPollingRateChanged = false;
        });
    }

    public static PollingRatePanelViewModel Create(
        ulong baseId,
        double width,
        double height,
        DeviceSettingsStorageData settingsData,
        IReadOnlyList<UniversalPollingRate> supportedPollingRates,
        uint profileIndex)
    {
        var viewModel = new PollingRatePanelViewModel
        {
            BaseId = baseId,
            Width = width,
            Height = height,
            DeviceSettingsData = settingsData,
            _profileIndex = profileIndex
        };

        // Runs after the initializer so DeviceSettingsData and _profileIndex are already set when
        // the rate is applied.
        viewModel.InitializePollingRates(supportedPollingRates);
        return viewModel;
    }
    #endregion

    #region Observers
    partial void OnSelectedPollingRateItemChanged(DropdownInfo value)
    {
        if (_ignoreSelectedPollingRateChanged || value?.TargetType is not UniversalPollingRate pollingRate || DeviceSettingsData == null)
        {
            return;
        }

        // IndexOf gives -1 for an item not in PollingRateItems; the next InitializePollingRates
        // would reset that stored value to 0.
        DeviceSettingsData.PollingRatesSelectedIndex = PollingRateItems.IndexOf(value);
        StorageCenter.Instance.SaveAppStorage();

        ApplyPollingRateToDevice(pollingRate);
    }
    #endregion
}
