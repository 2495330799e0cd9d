/*
 * Configures one headset family that comes in three variants. The constructor turns the product
 * enum into a product ID and keeps it in _pid. That ID is then returned as both audio endpoint IDs
 * and is used to choose the audio artwork and the RGB demo image. Unknown products throw in the
 * constructor. The page has no clickable light regions and shows two settings panels.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Models.Audio;
using BELDATIX.ViewModels;
using BELDATIX.ViewModels.Audios;
using BELDATIX.ViewModels.Settings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Configurations.Headsets
{
    class CloudStinger3WirelessConfiguration : IAudioConfiguration, IGeneralConfiguration, ISettingConfiguration
    {
        /// <summary>
        /// Set only in the constructor, to one of the three constants below; everything
        /// variant-specific branches on it.
        /// </summary>
        private ushort _pid;

        private const ushort PID_STINGER_3_WIRELESS_PC = 454;
        private const ushort PID_STINGER_3_WIRELESS_XBOX = 3525;
        private const ushort PID_STINGER_3_WIRELESS_PS = 966;

        #region IGeneralConfiguration

        public bool EnableBlurKeys => false;

        #endregion IGeneralConfiguration

        #region IAudioConfiguration

        public bool AudioEngineIsMicOnlyMode => false;

        /// <summary>
        /// Output and input both report the variant's single product ID.
        /// </summary>
        public ushort AudioOutputEndpointProductId => _pid;

        public ushort AudioInputEndpointProductId => _pid;

        #endregion IAudioConfiguration

        #region ISettingConfiguration

        /// <summary>
        /// Two panels stacked in the left column, each with a fixed width of 336: Device (X1
        /// height) above AutoPowerOff (X2 height).
        /// </summary>
        public Dictionary<PlaceHolder, PanelInformation> PanelPairs => new()
        {
            {
                PlaceHolder.UpperLeft,
                new PanelInformation()
                {
                    Panel = Panel.Device,
                    PanelSize = new Size(336, SettingViewModel.PANEL_HEIGHT_X1)
                }
            },
            {
                PlaceHolder.LowerLeft,
                new PanelInformation()
                {
                    Panel = Panel.AutoPowerOff,
                    PanelSize = new Size(336, SettingViewModel.PANEL_HEIGHT_X2)
                }
            }
        };

        /// <summary>
        /// Seven pixel rows totalling 156 px, with Hear360 shown and the Windows sound device
        /// option hidden.
        /// </summary>
        public DevicePanelInformation DevicePanelInformation => new()
        {
            IsShowHear360 = true,
            IsShowWindowsSoundDevice = false,
            RowDefinitions =
            [
                new RowDefinition(new(19, GridUnitType.Pixel)),
                new RowDefinition(new(9, GridUnitType.Pixel)),
                new RowDefinition(new(20, GridUnitType.Pixel)),
                new RowDefinition(new(8, GridUnitType.Pixel)),
                new RowDefinition(new(72, GridUnitType.Pixel)),
                new RowDefinition(new(8, GridUnitType.Pixel)),
                new RowDefinition(new(20, GridUnitType.Pixel)),
            ]
        };
        #endregion ISettingConfiguration

        /// <summary>
        /// Only the three listed products are accepted. Any other value throws
        /// NotSupportedException, so no half-configured instance exists.
        /// </summary>
        public CloudStinger3WirelessConfiguration(CommunicationHub.Products product)
        {
            _pid = product switch
            {
                CommunicationHub.Products.CloudStinger3WirelessPC => PID_STINGER_3_WIRELESS_PC,
                CommunicationHub.Products.CloudXStinger3WirelessXbox  => PID_STINGER_3_WIRELESS_XBOX,
                CommunicationHub.Products.CloudStinger3WirelessPS  => PID_STINGER_3_WIRELESS_PS,
                _ => throw new NotSupportedException()
            };
        }

        #region IConfiguration

        /// <summary>
        /// The image depends on the variant, not on colorCode. Each product ID maps to one fixed
        /// color image, and the default arm uses the PC image.
        /// </summary>
        public Bitmap GetAudioLayoutImage(CommunicationHub.SKUColor colorCode)
        {
            return _pid switch
            {
                PID_STINGER_3_WIRELESS_PC => new Uri("avares://BELDATIX.Assets/Headsets/CloudStinger3Wireless/Black.png").GetBitmap(),
                PID_STINGER_3_WIRELESS_XBOX => new Uri("avares://BELDATIX.Assets/Headsets/CloudStinger3Wireless/BlackWhite.png").GetBitmap(),
                PID_STINGER_3_WIRELESS_PS => new Uri("avares://BELDATIX.Assets/Headsets/CloudStinger3Wireless/White.png").GetBitmap(),
                _ => new Uri("avares://BELDATIX.Assets/Headsets/CloudStinger3Wireless/Black.png").GetBitmap()
            };
        }

        /// <summary>
        /// Returns an empty collection, so the audio page gets no clickable LED regions.
        /// </summary>
        public ObservableCollection<LightElement> GetAudioLightLayout()
        {
            return new ObservableCollection<LightElement>();
        }

        public ObservableRecipient GetPreviewViewModel(DeviceInformation deviceInfo) => AudioPreviewViewModel.Create(deviceInfo);

        /// <summary>
        /// Five gain steps from +8 to -8 in steps of 4, the same for simple and parametric output
        /// EQ.
        /// </summary>
        public Dictionary<EqualizerType, ObservableCollection<int>> GetSupportedEqualizerGainRanges() =>
            new()
            {
                { EqualizerType.OutputSimple, new ObservableCollection<int>() { 8, 4, 0, -4, -8 } },
                { EqualizerType.OutputParametric, new ObservableCollection<int>() { 8, 4, 0, -4, -8 } },
            };

        /// <summary>
        /// Chooses the variant's RGB demo asset, with the PC image as the default.
        /// </summary>
        public Bitmap GetVirtualDemoImage(int height)
        {
            Uri uriAssets = _pid switch
            {
                PID_STINGER_3_WIRELESS_PC => new Uri("avares://BELDATIX.Assets/Headsets/CloudStinger3Wireless/PC_RGB.png"),
                PID_STINGER_3_WIRELESS_XBOX => new Uri("avares://BELDATIX.Assets/Headsets/CloudStinger3Wireless/XBOX_RGB.png"),
                PID_STINGER_3_WIRELESS_PS => new Uri("avares://BELDATIX.Assets/Headsets/CloudStinger3Wireless/PS_RGB.png"),
                _ => new Uri("avares://BELDATIX.Assets/Headsets/CloudStinger3Wireless/PC_RGB.png")
            };
            return CommonUtils.DecodeBitmapFromAsset(uriAssets, height);
        }

        /// <summary>
        /// Always red, whatever SKU color is passed.
        /// </summary>
        public Color GetMuteIndicatorColor(CommunicationHub.SKUColor colorCode) => Color.FromRgb(255, 0, 0);

        #endregion IConfiguration
    }
}
