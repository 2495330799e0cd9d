/*
 * View model for one device card on the instant-pair screen: it exposes battery, name, icon, size
 * and a lights preview for binding. While the recipient is active it registers RefreshLayouts with
 * the light engine manager under BaseId, which recolours the preview keys from each frame. Callers
 * push battery state in through UpdateBatteryInfo. The commands open the device manager settings,
 * clear this device's pairing slot on a 3-in-1 dongle, or send a factory reset through the
 * communication hub manager.
 */
using System;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Common.Lights;
using BELDATIX.Configurations.Headsets;
using BELDATIX.Messages;
using BELDATIX.Controls.Status;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.ViewModels.General;
using CommunicationHub;

using Serilog;
using BELDATIX.IPC.Managers;
using Media = Avalonia.Media;
using BELDATIX.ViewModels.General.DeviceManager;
using BELDATIX.Messages.Lights;
using Splat;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.InstantPair
{
    public partial class InstantPairDeviceCardViewModel: ObservableRecipient
    {
        /// <summary>
        /// Starts at -1 until battery info arrives, and UpdateBatteryInfo leaves it there for
        /// devices that are not wireless.
        /// </summary>
        [ObservableProperty]
        private double _batteryLevel = -1;

        [ObservableProperty]
        private BatteryStatusType _batteryStatus;

        [ObservableProperty]
        private ulong _baseId;

        [ObservableProperty]
        private string _deviceName;

        [ObservableProperty]
        private string _deviceIconPath;

        [ObservableProperty]
        private double _cardWidth = 225;

        [ObservableProperty]
        private double _imgWidth = 193;

        [ObservableProperty]
        private double _previewScale = 1;

        [ObservableProperty]
        private double _previewX;

        [ObservableProperty]
        private double _previewY;

        [ObservableProperty]
        private LightsPreviewConfig _previewConfig;

        private LightEngineManager _lightEngineManager;
        private readonly CommunicationHubManager _communicationHubManager;

        /// <summary>
        /// Design mode only fills sample values; the services are resolved in every mode, so they
        /// must be registered even in the designer.
        /// </summary>
        public InstantPairDeviceCardViewModel()
        {
            if (Avalonia.Controls.Design.IsDesignMode)
            {
                BaseId = 0x7702E4;
                BatteryLevel = 100;
                BatteryStatus = BatteryStatusType.NotCharging;

                var headsetConfig = new CloudFlight2PCPSConfiguration();
                PreviewConfig = new()
                {
                    Image = headsetConfig.GetAudioLayoutImage(CommunicationHub.SKUColor.BlackBlack),
                    KeyLayouts = headsetConfig.GetAudioLightLayout(),
                    EditedMode = false
                };
                DeviceName = "Cloud Flight 2";
                DeviceIconPath = "avares://BELDATIX/Assets/Icons/icon-device-headset.svg";

                CardWidth = 342;
                // Keeps a 32-pixel margin, so 342 gives 310, the same gap as the 225/193 defaults.
                ImgWidth = CardWidth - 32;
                PreviewX = -10;
            }

            _communicationHubManager = Splat.AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
            _lightEngineManager = Splat.AppLocator.Current.GetRequiredService<IServiceManager, LightEngineManager>();
        }

        protected override void OnActivated()
        {
            // Handlers are keyed by BaseId, so it must be set before activation; if it changes
            // while active, the unregister call in OnDeactivated uses the new id and misses the
            // old handler.
            _lightEngineManager.RegisterFrameHandler(BaseId, RefreshLayouts);
        }

        protected override void OnDeactivated()
        {
            _lightEngineManager.UnregisterFrameHandler(BaseId, RefreshLayouts);
        }

        private void RefreshLayouts(byte[] frameBuffer)
        {
            // Sends a message requesting the global brightness value.
            var message = WeakReferenceMessenger.Default.Send<RequestGlobalBrightnessMessage, ulong>(new RequestGlobalBrightnessMessage(), BaseId);
            // The token BaseId routes the request to this device's brightness owner; with no
            // reply, full brightness 100 is assumed.
            int brightness = message.HasReceivedResponse ? message.Response : 100;
            if (frameBuffer.Length > 0 && PreviewConfig is not null)
            {
                // The frame is turned into colours keyed by light position, which the layout
                // elements are matched against below.
                var frameDict = CommonUtils.ConvertFrames(frameBuffer);

                foreach (var element in PreviewConfig.KeyLayouts)
                {
                    // Only elements whose context is a LightKeyCode with a position present in
                    // this frame are recoloured; the others keep their last colour.
                    if (element.Context is LightKeyCode config &&
                        frameDict.TryGetValue(config.Position, out Media.Color lightColor))
                    {
                        // Brightness is applied as alpha, not by scaling RGB: 100 gives 255, and
                        // 50 gives Math.Round(127.5), which is 128.
                        byte brightnessAlpha = (byte)Math.Round(255.0 * brightness / 100.0);
                        element.FillColor = new Media.Color(brightnessAlpha, lightColor.R, lightColor.G, lightColor.B);
                    }
                }
            }    
        }

        internal void UpdateBatteryInfo(DeviceInformation deviceInfo)
        {
            // Wired devices, or wireless ones without wireless info, leave both battery properties
            // unchanged.
            if (deviceInfo.IsWirelessProduct && deviceInfo.WirelessInfo is not null)
            {
                BatteryLevel = deviceInfo.WirelessInfo.BatteryLevel;
                if (deviceInfo.WirelessInfo.IsConnected)
                {
                    if (deviceInfo.WirelessInfo.IsCharging is not null)
                    {
                        BatteryStatus = deviceInfo.WirelessInfo.IsCharging.Value ? BatteryStatusType.Charging : BatteryStatusType.NotCharging;
                    }
                    else
                    {
                        // A connected device that reports no charging flag is shown as charging.
                        BatteryStatus = BatteryStatusType.Charging;
                    }
                }
                else
                {
                    BatteryStatus = BatteryStatusType.Disconnected;
                }
            }
        }

        [RelayCommand]
        private void CheckFirmware()
        {
            // Opens the settings overlay on the device manager page with no settings item
            // selected.
            WeakReferenceMessenger.Default.Send(new NavigateMainOverlayContentMessage()
            {
                NewOverlayViewModel = new SettingsViewModel()
                {
                    ContentViewModel = new DeviceManagerViewModel(),
                    CurrentSettingItem = null
                }
            });
        }

        [RelayCommand]
        private void ForgetDevice()
        {
            // Each lookup that fails is logged and ends the command without clearing anything.
            var currentDevice = DeviceCenter.Instance.GetAllDevices().FirstOrDefault(d => d.DeviceInfo.BaseId == BaseId);
            if (currentDevice == null)
            {
                Log.Error("Cannot find current device in ForgetDevice");
                return;
            }

            // The pairing info lives on the 3-in-1 dongle, so that hub is found first and its
            // BaseId is used for the query and the clear.
            var instantPairHub = DeviceCenter.Instance.GetAllDevices().FirstOrDefault(x => x.DeviceInfo.Category == ProductCategory.Dongle3in1);
            if (instantPairHub == null)
            {
                Log.Error("Cannot find instant pair device in ForgetDevice");
                return;
            }

            var threeInOnePairInfo = _communicationHubManager.GetThreeInOneDongleModeStatus(
                instantPairHub.DeviceInfo.BaseId);
            // With no status from the hub, the command ends silently.
            if (threeInOnePairInfo is not null)
            {
                int i = 0;
                // The loop stops at the first slot whose device type equals this device's
                // category; if none matches, i ends equal to the length.
                for (; i < threeInOnePairInfo.Value.ClientDeviceInfoLength; i++)
                {
                    var infoOrNull = threeInOnePairInfo.Value.ClientDeviceInfo(i);
                    if (infoOrNull is not null && 
                        infoOrNull.Value.DeviceType == currentDevice.DeviceInfo.Category)
                    {
                        break;
                    }
                }

                // The hub takes a one-based slot number, so loop index 0 becomes slot 1. Without a
                // matching slot nothing is cleared.
                if (i < threeInOnePairInfo.Value.ClientDeviceInfoLength)
                {
                    _communicationHubManager.SetThreeInOneDongleClearParingInfo(instantPairHub.DeviceInfo.BaseId, (byte)(i + 1));
                }
            }
        }

        [RelayCommand]
        private void ResetToDefault()
        {
            // The reset targets this card's own device, not the hub.
            _communicationHubManager.SetFactoryReset(BaseId);
        }
    }
}
