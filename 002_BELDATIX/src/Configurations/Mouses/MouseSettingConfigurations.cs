/*
 * Gives mouse models ready-made settings-page layouts. A class that implements one of these
 * interfaces inherits explicit ISettingConfiguration implementations for its panels, device-panel
 * rows and preview, so it needs no code of its own for them. The wired layout puts two panels side
 * by side. The wireless layout splits the left column to add a low-power alert. Both share the
 * same device-panel rows and sensor preview.
 */
using Avalonia;
using Avalonia.Controls;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Configurations.Mouses;

public interface IWiredMouseSettingConfiguration : ISettingConfiguration
{
    /// <summary>
    /// Both panels are 322 by 265 px, and a new dictionary is built on every read.
    /// </summary>
    Dictionary<ViewModels.Settings.PlaceHolder, PanelInformation> ISettingConfiguration.PanelPairs => new()
    {
        {
            ViewModels.Settings.PlaceHolder.Left,
            new PanelInformation()
            {
                Panel = Panel.Device,
                PanelSize = new(322, 265)
            }
        },
        {
            ViewModels.Settings.PlaceHolder.Right,
            new PanelInformation()
            {
                Panel = Panel.MouseProperties,
                PanelSize = new(322, 265)
            }
        }
    };

    /// <summary>
    /// Seven fixed rows totalling 19+9+20+8+72+8+20 = 156 px, with the Hear360 and Windows
    /// sound-device sections hidden.
    /// </summary>
    DevicePanelInformation ISettingConfiguration.DevicePanelInformation => new()
    {
        IsShowHear360 = false,
        IsShowWindowsSoundDevice = false,
        RowDefinitions =
        [
            new(19, GridUnitType.Pixel),
            new(9, GridUnitType.Pixel),
            new(20, GridUnitType.Pixel),
            new(8, GridUnitType.Pixel),
            new(72, GridUnitType.Pixel),
            new(8, GridUnitType.Pixel),
            new(20, GridUnitType.Pixel)
        ]
    };

    /// <summary>
    /// The preview is the sensor preview built for the given device.
    /// </summary>
    ObservableRecipient ISettingConfiguration.GetPreviewViewModel(Common.Device.DeviceInformation deviceInfo)
    {
        return ViewModels.Sensors.SensorPreviewViewModel.Create(deviceInfo);
    }
}

public interface IWirelessMouseSettingConfiguration : ISettingConfiguration
{
    /// <summary>
    /// The Device and LowPowerAlert panels in the left column total 179 + 79 = 258 px high, beside
    /// the 265 px MouseProperties panel.
    /// </summary>
    Dictionary<ViewModels.Settings.PlaceHolder, PanelInformation> ISettingConfiguration.PanelPairs => new()
    {
        {
            ViewModels.Settings.PlaceHolder.UpperLeft,
            new PanelInformation()
            {
                Panel = Panel.Device,
                PanelSize = new Size(322, 179)
            }
        },
        {
            ViewModels.Settings.PlaceHolder.LowerLeft,
            new PanelInformation()
            {
                Panel = Panel.LowPowerAlert,
                PanelSize = new Size(322, 79)
            }
        },
        {
            ViewModels.Settings.PlaceHolder.Right,
            new PanelInformation()
            {
                Panel = Panel.MouseProperties,
                PanelSize = new Size(322, 265)
            }
        }
    };

    DevicePanelInformation ISettingConfiguration.DevicePanelInformation => new()
    {
        IsShowHear360 = false,
        IsShowWindowsSoundDevice = false,
        RowDefinitions =
        [
            new(19, GridUnitType.Pixel),
            new(9, GridUnitType.Pixel),
            new(20, GridUnitType.Pixel),
            new(8, GridUnitType.Pixel),
            new(72, GridUnitType.Pixel),
            new(8, GridUnitType.Pixel),
            new(20, GridUnitType.Pixel)
        ]
    };

    /// <summary>
    /// The same sensor preview as the wired layout.
    /// </summary>
    ObservableRecipient ISettingConfiguration.GetPreviewViewModel(Common.Device.DeviceInformation deviceInfo)
    {
        return ViewModels.Sensors.SensorPreviewViewModel.Create(deviceInfo);
    }
}
