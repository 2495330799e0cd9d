/*
 * Supplies fixed configuration for the CloudIIISWireless, CloudIIISWirelessDTS and
 * CloudIIISWirelessInstantPair products through the audio, general, instant-pair and settings
 * interfaces. The constructor resolves one product id, and both endpoint properties return it. The
 * preview offsets, the three-panel settings layout and the device panel rows are expression-bodied
 * properties, so each read builds a new object instead of sharing one instance. Images are chosen
 * by SKU color and fall back to black. The preview view model is created from the given device
 * information through AudioPreviewViewModel.Create.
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
    internal class Cloud3SWirelessConfiguration : IAudioConfiguration, IGeneralConfiguration, IInstantPairConfiguration, ISettingConfiguration
    {
        /// <summary>
        /// Written only by the constructor. It is the single id behind both endpoint product id
        /// properties.
        /// </summary>
        private ushort _pid;
        public bool EnableBlurKeys => false;
        public bool AudioEngineIsMicOnlyMode => false;
        public ushort AudioOutputEndpointProductId => _pid;
        public ushort AudioInputEndpointProductId => _pid;

        /// <summary>
        /// Only the three listed products are accepted. Any other product throws
        /// NotSupportedException before the object exists.
        /// </summary>
        public Cloud3SWirelessConfiguration(CommunicationHub.Products product)
        {
            _pid = (product == CloudIIISWireless) ? (ushort)0x06BE :
                    (product == CloudIIISWirelessDTS) ? (ushort)0x02CC :
                    (product == CloudIIISWirelessInstantPair) ? (ushort)0x01BF :
                    throw new NotSupportedException();
        }

        /// <summary>
        /// Each read returns a new PreviewProperty at scale 1.1, offset 25 left and 10 up, so a
        /// change to one returned object does not carry over to later reads.
        /// </summary>
        public PreviewProperty NotificationPreveiwProperty => new()
        {
            Scale = 1.1,
            X = -25,
            Y = -10
        };

        /// <summary>
        /// Same pattern at scale 1.0: shifted 10 left, with no vertical shift.
        /// </summary>
        public PreviewProperty CardPreveiwProperty => new()
        {
            Scale = 1.0,
            X = -10,
            Y = 0
        };

        /// <summary>
        /// Three placeholders are filled. The two left panels share a width of 336 and stack 179
        /// and 79 high, and the right notification panel is 266 by 266.
        /// </summary>
        public Dictionary<PlaceHolder, PanelInformation> PanelPairs => new()
        {
            { PlaceHolder.UpperLeft, new() { Panel = Panel.Device, PanelSize = new(336, 179) } },
            { PlaceHolder.LowerLeft, new() { Panel = Panel.AutoPowerOff, PanelSize = new(336, 79) }  },
            { PlaceHolder.Right, new() { Panel = Panel.Notification, PanelSize = new(266,266) }  },
        };

        /// <summary>
        /// Seven fixed-pixel rows add up to 156 pixels (19+9+20+8+72+8+20). Hear360 is shown and
        /// the Windows sound device option is hidden.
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
        /// SKU colors map to single-color image names; for example, BlackRed loads Red.png.
        /// Unlisted colors such as GrayRed or BlackPurple fall back to Black.png.
        /// </summary>
        public Bitmap GetAudioLayoutImage(CommunicationHub.SKUColor skuColor) =>
            skuColor switch
            {
                CommunicationHub.SKUColor.BlackBlack => Extension.GetBitmap(new("avares://BELDATIX.Assets/Headsets/Cloud3SWireless/Black.png")),
                CommunicationHub.SKUColor.BlackRed => Extension.GetBitmap(new("avares://BELDATIX.Assets/Headsets/Cloud3SWireless/Red.png")),
                CommunicationHub.SKUColor.WhiteWhite => Extension.GetBitmap(new("avares://BELDATIX.Assets/Headsets/Cloud3SWireless/White.png")),
                CommunicationHub.SKUColor.BlackBlue => Extension.GetBitmap(new("avares://BELDATIX.Assets/Headsets/Cloud3SWireless/Blue.png")),
                CommunicationHub.SKUColor.WhitePink => Extension.GetBitmap(new("avares://BELDATIX.Assets/Headsets/Cloud3SWireless/Pink.png")),
                CommunicationHub.SKUColor.PurplePurple => Extension.GetBitmap(new("avares://BELDATIX.Assets/Headsets/Cloud3SWireless/Purple.png")),
                _ => Extension.GetBitmap(new("avares://BELDATIX.Assets/Headsets/Cloud3SWireless/Black.png")),
            };

        /// <summary>
        /// Creates a preview view model from deviceInfo on each call; no instance is cached here.
        /// </summary>
        public ObservableRecipient GetPreviewViewModel(DeviceInformation deviceInfo)
        {
            return AudioPreviewViewModel.Create(deviceInfo);
        }

        /// <summary>
        /// A new empty collection, so no lighting elements are laid out.
        /// </summary>
        public ObservableCollection<LightElement> GetAudioLightLayout()
        {
            return new ObservableCollection<LightElement>();
        }

        /// <summary>
        /// Both equalizer types share five gain steps, from 8 down to -8 in steps of 4, rebuilt per
        /// call.
        /// </summary>
        public Dictionary<EqualizerType, ObservableCollection<int>> GetSupportedEqualizerGainRanges()
        {
            return new()
            {
                { EqualizerType.OutputSimple, new() { 8, 4, 0, -4, -8 } },
                { EqualizerType.OutputParametric, new() { 8, 4, 0, -4, -8 } }
            };
        }

        public Bitmap GetVirtualDemoImage(int height)
        {
            return CommonUtils.DecodeBitmapFromAsset(new("avares://BELDATIX.Assets/Headsets/Cloud3SWireless/RGB.png"), height);
        }

        public Avalonia.Media.Color GetMuteIndicatorColor(CommunicationHub.SKUColor colorCode)
        {
            // colorCode is ignored, so every SKU color gets pure red.
            return Avalonia.Media.Color.FromRgb(255, 0, 0);
        }
    }
}
