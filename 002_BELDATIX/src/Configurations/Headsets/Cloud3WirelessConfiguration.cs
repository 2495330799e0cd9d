/*
 * Supplies fixed configuration for the CloudIIIWireless and CloudIIIWirelessDTS products through
 * the audio, general and settings interfaces. The constructor picks one product id, and both
 * endpoint properties return it. The settings panel layout and device panel rows are rebuilt on
 * every property read. Layout images exist for only two SKU colors and fall back to black. The
 * preview view model comes from AudioPreviewViewModel.Create with the given device information.
 */
using Avalonia.Media.Imaging;

using CommunityToolkit.Mvvm.ComponentModel;

using BELDATIX.Common.Device;
using BELDATIX.Commons;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Models.Audio;
using BELDATIX.ViewModels.Audios;
using BELDATIX.ViewModels.Settings;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using static CommunicationHub.Products;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Configurations.Headsets
{
    internal class Cloud3WirelessConfiguration : IAudioConfiguration, IGeneralConfiguration, ISettingConfiguration
    {
        /// <summary>
        /// Assigned only in the constructor and shared by the output and input endpoint product
        /// ids.
        /// </summary>
        private ushort _pid;
        public bool EnableBlurKeys => false;
        public bool AudioEngineIsMicOnlyMode => false;
        public ushort AudioOutputEndpointProductId => _pid;
        public ushort AudioInputEndpointProductId => _pid;

        /// <summary>
        /// Accepts just the two listed products; any other product throws NotSupportedException.
        /// </summary>
        public Cloud3WirelessConfiguration(CommunicationHub.Products product)
        {
            _pid = (product == CloudIIIWireless) ? (ushort)0x0FCC :
                    (product == CloudIIIWirelessDTS) ? (ushort)0x05B7 :
                    throw new NotSupportedException();
        }

        /// <summary>
        /// Only two placeholders, both on the left and 330 wide (179 and 79 high). No right-hand
        /// panel is configured.
        /// </summary>
        public Dictionary<PlaceHolder, PanelInformation> PanelPairs => new()
        {
            { PlaceHolder.UpperLeft, new() { Panel = Panel.Device, PanelSize = new(330, 179) } },
            { PlaceHolder.LowerLeft, new() { Panel = Panel.AutoPowerOff, PanelSize = new(330, 79) }  }
        };

        /// <summary>
        /// Seven fixed-pixel rows add up to 156 pixels (19+9+20+8+72+8+20), with Hear360 shown and
        /// the Windows sound device option hidden.
        /// </summary>
        public DevicePanelInformation DevicePanelInformation => new()
        {
            IsShowHear360 = true,
            IsShowWindowsSoundDevice = false,
            RowDefinitions = new()
            {
                new Avalonia.Controls.RowDefinition(new(19, Avalonia.Controls.GridUnitType.Pixel)),
                new Avalonia.Controls.RowDefinition(new(9, Avalonia.Controls.GridUnitType.Pixel)),
                new Avalonia.Controls.RowDefinition(new(20, Avalonia.Controls.GridUnitType.Pixel)),
                new Avalonia.Controls.RowDefinition(new(8, Avalonia.Controls.GridUnitType.Pixel)),
                new Avalonia.Controls.RowDefinition(new(72, Avalonia.Controls.GridUnitType.Pixel)),
                new Avalonia.Controls.RowDefinition(new(8, Avalonia.Controls.GridUnitType.Pixel)),
                new Avalonia.Controls.RowDefinition(new(20, Avalonia.Controls.GridUnitType.Pixel))
            }
        };

        /// <summary>
        /// Only BlackBlack and BlackRed have their own images. Every other color, WhiteWhite
        /// included, shows Black.png.
        /// </summary>
        public Bitmap GetAudioLayoutImage(CommunicationHub.SKUColor colorCode) =>
                colorCode switch
                {
                    CommunicationHub.SKUColor.BlackBlack => Extension.GetBitmap(new("avares://BELDATIX.Assets/Headsets/Cloud3Wireless/Black.png")),
                    CommunicationHub.SKUColor.BlackRed => Extension.GetBitmap(new("avares://BELDATIX.Assets/Headsets/Cloud3Wireless/Red.png")),
                    _ => Extension.GetBitmap(new("avares://BELDATIX.Assets/Headsets/Cloud3Wireless/Black.png")),
                };

        /// <summary>
        /// Empty, so no lighting elements are shown for this device.
        /// </summary>
        public ObservableCollection<LightElement> GetAudioLightLayout()
        {
            return new ObservableCollection<LightElement>();
        }

        /// <summary>
        /// Both equalizer types get five gain steps from 8 to -8 in steps of 4, in a dictionary
        /// built fresh on each call.
        /// </summary>
        public Dictionary<EqualizerType, ObservableCollection<int>> GetSupportedEqualizerGainRanges()
        {
            Dictionary<EqualizerType, ObservableCollection<int>> result = new()
            {
                { EqualizerType.OutputSimple, new() { 8, 4, 0, -4, -8 } },
                { EqualizerType.OutputParametric, new() { 8, 4, 0, -4, -8 } }
            };
            return result;
        }

        /// <summary>
        /// Each call builds a new preview view model from deviceInfo.
        /// </summary>
        public ObservableRecipient GetPreviewViewModel(DeviceInformation deviceInfo)
        {
            return AudioPreviewViewModel.Create(deviceInfo);
        }

        public Bitmap GetVirtualDemoImage(int height)
        {
            return CommonUtils.DecodeBitmapFromAsset(new("avares://BELDATIX.Assets/Headsets/Cloud3Wireless/RGB.png"), height);
        }

        /// <summary>
        /// Pure red whatever colorCode is passed.
        /// </summary>
        public Avalonia.Media.Color GetMuteIndicatorColor(CommunicationHub.SKUColor colorCode)
        {
            return Avalonia.Media.Color.FromRgb(255, 0, 0);
        }
    }
}
