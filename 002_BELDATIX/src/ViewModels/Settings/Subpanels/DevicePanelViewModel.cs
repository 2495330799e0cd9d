/*
 * Describes the device summary panel in settings: it holds the device's display name, firmware
 * version, two visibility flags and a grid row layout, and exposes commands generated from its
 * methods. Create fills these from a DeviceInformation and a caller-supplied layout and size. The
 * commands navigate to the device manager overlay, open a web link in the browser, or open the
 * Windows sound settings page.
 */
using Avalonia.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Serilog;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Extensions;
using BELDATIX.Common.Device;
using System.Security.Principal;
using BELDATIX.ViewModels.General;
using BELDATIX.Messages;
using BELDATIX.Commons;
using BELDATIX.ViewModels.General.DeviceManager;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Settings.Subpanels
{
    internal partial class DevicePanelViewModel : ObservableRecipient
    {
        [ObservableProperty]
        private double _width = 304;

        [ObservableProperty]
        private double _height = 246;

        [ObservableProperty]
        private string _deviceName;
        [ObservableProperty]
        private string _deviceVersion;

        [ObservableProperty]
        private bool _isShowPowerByHear360;

        [ObservableProperty]
        private bool _isShowWindowsSoundDevice;

        /// <summary>
        /// Nine rows that mix fixed pixel heights with star-sized rows sharing the remaining space;
        /// Create replaces this default with the caller's collection.
        /// </summary>
        [ObservableProperty]
        public ObservableCollection<RowDefinition> _rowDefinitions = new()
        {
            new RowDefinition(new GridLength(19, GridUnitType.Pixel)),
            new RowDefinition(new GridLength(9, GridUnitType.Pixel)),
            new RowDefinition(new GridLength(20, GridUnitType.Pixel)),
            new RowDefinition(new GridLength(16, GridUnitType.Star)),
            new RowDefinition(new GridLength(72, GridUnitType.Pixel)),
            new RowDefinition(new GridLength(16, GridUnitType.Star)),
            new RowDefinition(new GridLength(20, GridUnitType.Pixel)),
            new RowDefinition(new GridLength(41, GridUnitType.Star)),
            new RowDefinition(new GridLength(32, GridUnitType.Star)),
        };

        public DevicePanelViewModel()
        {
        }

        [RelayCommand]
        public static void ShowDeivceManager()
        {
            // Asks the main window, through the messenger, to overlay a new settings view whose
            // content is the device manager, with no settings item selected.
            WeakReferenceMessenger.Default.Send(new NavigateMainOverlayContentMessage()
            {
                NewOverlayViewModel = new SettingsViewModel()
                {
                    ContentViewModel = new DeviceManagerViewModel(),
                    CurrentSettingItem = null,
                }
            });
        }

        [RelayCommand]
        private static void OpenWebLink(string url)
        {
            // Failures are logged rather than thrown, so a bad link does not raise an exception
            // out of the command.
            try
            {
                ProcessStartInfo? startInfo = CommonUtils.GetLaunchBrowserProcessStartInfo(url);
                if (startInfo != null)
                {
                    Process.Start(startInfo);
                }
                else
                {
                    // Reached when CommonUtils cannot build start info for the url; no process is
                    // started.
                    Log.Error("Failed to create ProcessStartInfo:" + url);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to open link:" + url);
            }
        }

        [RelayCommand]
        public void WindowsSoundDevice()
        {
            // On other operating systems the command does nothing.
            if (OperatingSystem.IsWindows())
            {
                // ms-settings:sound is a URI, not an executable, so it must go through shell
                // execution to reach the Windows Settings app.
                ProcessStartInfo processStartInfo = new("ms-settings:sound")
                {
                    UseShellExecute = true
                };

                Process.Start(processStartInfo);
            }
        }

        public static DevicePanelViewModel Create(DeviceInformation deivceInfo, bool isShowHear360, bool isShowWindowsSoundDevice, ObservableCollection<RowDefinition> rowDefinitions, double width, double height)
        {
            // The name comes from the model's display name and the version from the firmware data;
            // width, height and rows override the defaults above.
            return new DevicePanelViewModel
            {
                DeviceName = deivceInfo.DeviceModel.GetDisplayName(),
                DeviceVersion = CommonUtils.GetFirmwareVersion(deivceInfo),
                IsShowPowerByHear360 = isShowHear360,
                IsShowWindowsSoundDevice = isShowWindowsSoundDevice,
                RowDefinitions = rowDefinitions,
                Width = width,
                Height = height,
            };
        }
        
    }
}
