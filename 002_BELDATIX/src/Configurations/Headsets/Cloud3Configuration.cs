/*
 * Supplies fixed configuration that the app reads through IAudioConfiguration and
 * IGeneralConfiguration for the CloudIII, CloudIIIDTS and CloudIIISecondSource products. The
 * constructor resolves one product id, and both endpoint properties return that id, so the output
 * and input endpoints are matched by the same value. The other members keep no state: they choose
 * a layout image by SKU color and return an empty light layout, fixed equalizer gain steps, a demo
 * image and a constant mute color.
 */
using Avalonia.Media.Imaging;

using CommunityToolkit.Mvvm.ComponentModel;

using BELDATIX.Commons;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Models.Audio;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using static CommunicationHub.Products;

namespace BELDATIX.Configurations.Headsets
{
    internal class Cloud3Configuration : IAudioConfiguration, IGeneralConfiguration
    {
        /// <summary>
        /// Set once in the constructor and read by both endpoint product id properties.
        /// </summary>
        private ushort _pid;
        /// <summary>
        /// Any product other than the three listed throws NotSupportedException, so only those
        /// products can be given this configuration.
        /// </summary>
        public Cloud3Configuration(CommunicationHub.Products product)
        {
            _pid = (product == CloudIII) ? (ushort)0x03CC :
                    (product == CloudIIIDTS) ? (ushort)0x089D :
                    (product == CloudIIISecondSource) ? (ushort)0x0ACE :
                    throw new NotSupportedException();
        }

        public bool EnableBlurKeys => false;
        public bool AudioEngineIsMicOnlyMode => false;
        public ushort AudioOutputEndpointProductId => _pid;
        public ushort AudioInputEndpointProductId => _pid;

        /// <summary>
        /// Each call loads a new bitmap from the embedded assets. An SKU color without its own arm,
        /// such as PurplePurple, falls back to the BlackBlack image.
        /// </summary>
        public Bitmap GetAudioLayoutImage(CommunicationHub.SKUColor colorCode) =>
            colorCode switch
            {
                CommunicationHub.SKUColor.BlackBlack => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Headsets/Cloud3/BlackBlack.png")),
                CommunicationHub.SKUColor.WhiteWhite => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Headsets/Cloud3/WhiteWhite.png")),
                CommunicationHub.SKUColor.BlackRed => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Headsets/Cloud3/BlackRed.png")),
                CommunicationHub.SKUColor.BlackBlue => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Headsets/Cloud3/BlackBlue.png")),
                CommunicationHub.SKUColor.WhitePink => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Headsets/Cloud3/WhitePink.png")),
                CommunicationHub.SKUColor.GrayRed => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Headsets/Cloud3/GrayRed.png")),
                CommunicationHub.SKUColor.WhiteBlue => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Headsets/Cloud3/WhiteBlue.png")),
                CommunicationHub.SKUColor.BlackPurple => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Headsets/Cloud3/BlackPurple.png")),
                _ => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Headsets/Cloud3/BlackBlack.png")),
            };

        /// <summary>
        /// Returns a new empty collection, so this device has no lighting elements to lay out.
        /// </summary>
        public ObservableCollection<LightElement> GetAudioLightLayout()
        {
            return new ObservableCollection<LightElement>();
        }

        /// <summary>
        /// Both equalizer types get the same five gain steps, from 8 down to -8 in steps of 4. The
        /// dictionary is rebuilt on every call.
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
            return CommonUtils.DecodeBitmapFromAsset(new("avares://BELDATIX.Assets/Headsets/Cloud3/RGB.png"), height);
        }

        public Avalonia.Media.Color GetMuteIndicatorColor(CommunicationHub.SKUColor colorCode)
        {
            // colorCode is ignored, so the indicator is pure red for every SKU color.
            return Avalonia.Media.Color.FromRgb(255, 0, 0);
        }
    }
}
