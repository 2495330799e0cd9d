/*
 * View model for a device settings tab. It holds the device's base id, a control mode picker whose
 * selection drives a tip text, and a firmware version string. On activation it looks up the device
 * profile by BaseId and formats its version. Button commands either open the device manager
 * overlay or launch a browser.
 */
using Avalonia;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Assets.Languages;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Messages;
using Splat;
using System.Diagnostics;
using BELDATIX.Platform.Services.Gamepad;
using BELDATIX.ViewModels.General;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Settings.ClutchTachi;

internal partial class SettingsViewModel : ObservableRecipient, IDeviceTabViewModel
{
    [ObservableProperty] private ulong _baseId;
    [ObservableProperty] private int _selectedControlModeIndex;
    [ObservableProperty] private string _modeTip;

    public Size MinSize => new (318, 296);
    public Size MaxSize => new (318, 296);

    private void UpdateModeTip(int index)
    {
        // Indices 0 and 1 map to tips, and any other index clears the tip.
        ModeTip = index switch
        {
            0 => Resources.ClutchTachiModeTip1,
            1 => Resources.ClutchTachiModeTip2,
            _ => string.Empty
        };
    }

    partial void OnSelectedControlModeIndexChanged(int value)
    {
        UpdateModeTip(value);
    }

    [ObservableProperty] private string _firmwareVersion = "1.0.0.0";
    [ObservableProperty] private string[] _controlModes = [Resources.Software, Resources.Hardware];

    public SettingsViewModel()
    {
        // The change handler runs only when the value changes, so the tip for the default index 0
        // is set here.
        UpdateModeTip(SelectedControlModeIndex);
    }

    protected override void OnActivated()
    {
        base.OnActivated();

        var profile = AppLocator.Current.GetService<IGIPService>()?.GetCurrentDeviceProfile(BaseId);
        if (profile is not null)
        {
            var hex = profile.Version.ToString("X4");
            FirmwareVersion = string.Join(".", hex.ToCharArray());
        }
    }

    [RelayCommand]
    public void ButtonClicked(string parameter)
    {
        if (parameter == "DeviceManager")
        {
            WeakReferenceMessenger.Default.Send(new NavigateMainOverlayContentMessage
            {
                NewOverlayViewModel = new BELDATIX.ViewModels.General.SettingsViewModel { Navigation = SettingsSection.DeviceManager }
            });
        }
        if (parameter == "GetSupports")
        {
            try
            {
                // Any failure to start the browser is swallowed.
                Process.Start(CommonUtils.GetLaunchBrowserProcessStartInfo("https://vendor.example/pages/support"));
            }
            catch
            {
                // ignore
            }
        }
    }

    /// <summary>
    /// BaseId must be set before activation, because OnActivated reads it.
    /// </summary>
    internal static ObservableRecipient Create(DeviceInformation deviceInfo) => new SettingsViewModel()
    {
        BaseId = deviceInfo.BaseId
    };
}
