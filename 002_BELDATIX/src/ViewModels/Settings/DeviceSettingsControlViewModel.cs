/*
 * Lays out the device settings tab from the device model's setting configuration. Each panel pair
 * becomes a panel view model placed in one of five content slots. The Device panel is built from
 * the configuration's device panel information, and all others are built through SetupPanels. The
 * integer values of the used placeholders are summed, and SetupSize maps that sum to one size used
 * for both MinSize and MaxSize, which fixes the control's size. Instances come from Create; the
 * public constructor only fills in mock data at design time.
 */
using Avalonia;
using Avalonia.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Configurations;
using BELDATIX.Extensions;
using BELDATIX.Models.Storages.Settings;
using BELDATIX.ViewModels.Settings.Subpanels;
using System;
using System.Collections.Generic;
using CommunicationHub;
using Panel = BELDATIX.Configurations.Panel;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Settings
{
    internal partial class DeviceSettingsControlViewModel : ObservableRecipient, IDeviceTabViewModel
    {
        [ObservableProperty]
        private object _upperLeftContent;

        [ObservableProperty]
        private object _lowerLeftContent;

        [ObservableProperty]
        private object _leftContent;

        [ObservableProperty]
        private object _middleContent;

        [ObservableProperty]
        private object _rightContent;

        /// <summary>
        /// Set from ProcessLayouts during construction; unlike the content slots, these sizes raise
        /// no change notification.
        /// </summary>
        public Size MinSize { get; set; }

        public Size MaxSize { get; set; }

        public DeviceSettingsControlViewModel()
        {
            // Outside the designer this constructor leaves every slot null and both sizes at their
            // defaults; the designer gets layouts for a mock headset with default settings data.
            if (!Design.IsDesignMode)
                return;

            ProcessLayouts(
                CommonUtils.MOCK_HEADSET_INFO,
                new DeviceSettingsStorageData());
        }

        private DeviceSettingsControlViewModel(DeviceInformation deviceInfo, DeviceSettingsStorageData settingsData)
        {
            ProcessLayouts(deviceInfo, settingsData);
        }

        private void ProcessLayouts(DeviceInformation deviceInfo, DeviceSettingsStorageData settingsData)
        {
            // Adds up the integer value of every placeholder key, including any key the switch
            // below does not assign to a slot; the total decides the panel size.
            var totalPlaceHolder = 0;
            var settingConfig = deviceInfo.DeviceModel.GetDeviceSettingConfiguration();

            foreach (var panelPair in settingConfig.PanelPairs)
            {
                ObservableRecipient view;

                if (panelPair.Value.Panel == Panel.Device)
                {
                    view = DevicePanelViewModel.Create(deviceInfo, settingConfig.DevicePanelInformation.IsShowHear360, settingConfig.DevicePanelInformation.IsShowWindowsSoundDevice, 
                        settingConfig.DevicePanelInformation.RowDefinitions, panelPair.Value.PanelSize.Width, panelPair.Value.PanelSize.Height);
                }
                else
                {
                    // Polling rates depend on whether the device connects through a dongle;
                    // profile index, settings data and rates are each used only by some panels.
                    view = SetupPanels(deviceInfo, panelPair.Value, settingsData, settingConfig.ProfileIndex,
                        settingConfig.GetSupportedPollingRates(deviceInfo.IsDongle));
                }

                switch (panelPair.Key)
                {
                    case PlaceHolder.UpperLeft:
                        UpperLeftContent = view;
                        break;
                    case PlaceHolder.LowerLeft:
                        LowerLeftContent = view;
                        break;
                    case PlaceHolder.Left:
                        LeftContent = view;
                        break;
                    case PlaceHolder.Middle:
                        MiddleContent = view;
                        break;
                    case PlaceHolder.Right:
                        RightContent = view;
                        break;
                }

                totalPlaceHolder += (int)panelPair.Key;
            }

            var panelSize = SetupSize(totalPlaceHolder);
            MinSize = new Size(panelSize.Width, panelSize.Height);
            MaxSize = new Size(panelSize.Width, panelSize.Height);
        }

        private static ObservableRecipient SetupPanels(DeviceInformation deviceInfo, PanelInformation panelInfo, DeviceSettingsStorageData settingsData, uint profileIndex, IReadOnlyList<UniversalPollingRate> supportedPollingRates)
        {
            switch (panelInfo.Panel)
            {
                case Panel.ControlMode:
                    return ControlModePanelViewModel.Create(deviceInfo.BaseId, panelInfo.PanelSize.Width, panelInfo.PanelSize.Height, settingsData);
                case Panel.AutoPowerOff:
                    return AutoPowerOffPanelViewModel.Create(deviceInfo.BaseId, panelInfo.PanelSize.Width, panelInfo.PanelSize.Height);
                case Panel.Notification:
                    return NotificationsPanelViewModel.Create(deviceInfo.BaseId, panelInfo.PanelSize.Width, panelInfo.PanelSize.Height);
                case Panel.GamepadControlMode:
                    return GamepadControlModePanelViewModel.Create(panelInfo.PanelSize.Width, panelInfo.PanelSize.Height);
                case Panel.LowPowerAlert:
                    return LowPowerThresholdPanelViewModel.Create(deviceInfo.BaseId, panelInfo.PanelSize.Width, panelInfo.PanelSize.Height, profileIndex);
                case Panel.MouseProperties:
                    return MousePropertiesPanelViewModel.Create(deviceInfo.BaseId, panelInfo.PanelSize.Width, panelInfo.PanelSize.Height);
                case Panel.PollingRate:
                    return PollingRatePanelViewModel.Create(deviceInfo.BaseId, panelInfo.PanelSize.Width, panelInfo.PanelSize.Height, 
                        settingsData, supportedPollingRates, profileIndex);
                default:
                    // Any panel type other than the seven listed throws NotSupportedException,
                    // including Device if it ever reached this method.
                    throw new NotSupportedException($"Panel type '{panelInfo.Panel}' is not supported");
            }
        }

        private static Size SetupSize(int totalPlaceHolder)
        {
            // Maps the placeholder sum to a fixed size: 0 or 1 gives 348 by 300, 3 or 4 gives 618
            // by 300, 5 or 6 gives 684 by 330, and 7 or 8 gives 830 by 300; any other sum, such as
            // 2, throws NotSupportedException.
            switch (totalPlaceHolder)
            {
                case 0:
                case 1:
                    return new Size(348, 300);
                case 3:
                case 4:
                    return new Size(618, 300);
                case 5:
                    return new Size(684, 330);
                case 6:
                    return new Size(684, 330);
                case 7:
                case 8:
                    return new Size(830, 300);
                default:
                    throw new NotSupportedException($"Panel type '{totalPlaceHolder}' is not supported");
            }
        }

        /// <summary>
        /// Factory that replaces the private constructor; it builds all panels and sizes at once,
        /// so configuration or size errors surface here as exceptions.
        /// </summary>
        public static DeviceSettingsControlViewModel Create(DeviceInformation deviceInfo, DeviceSettingsStorageData settingsData)
        {
            return new DeviceSettingsControlViewModel(deviceInfo, settingsData);
        }
    }
}
