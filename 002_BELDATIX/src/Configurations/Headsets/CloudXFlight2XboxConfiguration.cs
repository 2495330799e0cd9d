/*
 * Supplies fixed device settings to the rest of the app by implementing audio, light, general and
 * setting configuration interfaces. Each member returns hard-coded data: endpoint product ids,
 * dashboard panel placement, device panel row heights, bitmaps chosen by SKU color, light element
 * outlines for the audio and lighting previews, equalizer gain steps, and the software and
 * hardware lighting effects with their capabilities. Properties and methods build their
 * collections and dictionaries anew on every access, so callers get independent copies. No state
 * is kept between calls, and members can be called in any order.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Common.Lights;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.ViewModels.Audios;
using BELDATIX.ViewModels.Effects.Hardware;
using BELDATIX.ViewModels.Settings;
using BELDATIX.Models.Audio;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CommunicationHub;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Configurations.Headsets
{
    /// <summary>
    /// Only constant data lives here, so adding a member means extending one of the four
    /// implemented interfaces and returning literal values.
    /// </summary>
    internal class CloudXFlight2XboxConfiguration : IAudioConfiguration, ILightConfiguration, IGeneralConfiguration, ISettingConfiguration
    {
        public bool EnableBlurKeys => true;

        public bool AudioEngineIsMicOnlyMode => false;

        /// <summary>
        /// Input and output endpoints are matched by the same product id, 0x0CC1, so both audio
        /// directions are looked up on one USB product.
        /// </summary>
        public ushort AudioInputEndpointProductId => 0x0CC1;

        public ushort AudioOutputEndpointProductId => 0x0CC1;

        /// <summary>
        /// A new dictionary is built on every get, so a caller that edits the result does not
        /// change what later callers see. Four placeholders are filled, all 266 wide. The
        /// upper-left and lower-left heights (179 + 79) together match the 266 height of the middle
        /// and right panels.
        /// </summary>
        public Dictionary<PlaceHolder, PanelInformation> PanelPairs
        {
            get
            {
                return new Dictionary<PlaceHolder, PanelInformation>
                {
                    { PlaceHolder.UpperLeft, new PanelInformation { Panel = Panel.Device, PanelSize = new Size(266, 179) } },
                    { PlaceHolder.LowerLeft, new PanelInformation { Panel = Panel.AutoPowerOff, PanelSize = new Size(266, 79) } },
                    { PlaceHolder.Middle, new PanelInformation { Panel = Panel.ControlMode, PanelSize = new Size(266, 266) } },
                    { PlaceHolder.Right, new PanelInformation { Panel = Panel.Notification, PanelSize = new Size(266, 266) } }
                };
            }
        }

        /// <summary>
        /// Seven fixed pixel rows give a total height of 19 + 9 + 20 + 8 + 72 + 8 + 20 = 156
        /// pixels. Rows cannot stretch, so any content added to the panel needs its own row here.
        /// </summary>
        public DevicePanelInformation DevicePanelInformation => new DevicePanelInformation
        {
            IsShowHear360 = true,
            IsShowWindowsSoundDevice = false,
            RowDefinitions = new ObservableCollection<RowDefinition>()
            {
                new RowDefinition(new GridLength(19,GridUnitType.Pixel)),
                new RowDefinition(new GridLength(9,GridUnitType.Pixel)),
                new RowDefinition(new GridLength(20,GridUnitType.Pixel)),
                new RowDefinition(new GridLength(8,GridUnitType.Pixel)),
                new RowDefinition(new GridLength(72,GridUnitType.Pixel)),
                new RowDefinition(new GridLength(8,GridUnitType.Pixel)),
                new RowDefinition(new GridLength(20,GridUnitType.Pixel)),
            }
        };

        public Bitmap GetAudioLayoutImage(SKUColor colorCode)
        {
            // Any SKU color other than the two listed falls through to the black artwork, so the
            // method always returns an image.
            return colorCode switch
            {
                SKUColor.BlackBlack => Extension.GetBitmap(new System.Uri("avares://BELDATIX.Assets/Headsets/CloudFlight2/Audios_Black.png")),
                SKUColor.WhiteWhite => Extension.GetBitmap(new System.Uri("avares://BELDATIX.Assets/Headsets/CloudFlight2/Audios_White.png")),
                _ => Extension.GetBitmap(new System.Uri("avares://BELDATIX.Assets/Headsets/CloudFlight2/Audios_Black.png")),
            };
        }

        public ObservableCollection<LightElement> GetAudioLightLayout()
        {
            // 1.2 is applied unchanged to every element below. Both outlines share the same 500 by
            // 400 size and differ only in position, LED code and path.
            double FillColorSizeRate = 1.2;
            double longWidth = 500;
            double longHeight = 400;

            // Two LED zones are defined. CustomLed1 sits at grid point (0, 0) and CustomLed2 at
            // (1, 0). The grid index pairs each outline with its LED code.
            List<LightElement> layouts =
            [
                 new ()
                {
                    // Start positions are absolute coordinates on the audio layout image. Moving
                    // the artwork means updating both points, (1100, 1070) and (1245, 880).
                    StartPosition = new Point( 1100, 1070 ),
                    Size = new Size( longWidth, longHeight ),
                    FillColorSizeRate = FillColorSizeRate,
                    Context = new LightKeyCode( global::Common.LedKeyCode.CustomLed1, new Point(0, 0) ),
                    GeometryPath = "M9.06125 104.42C-7.36046 87.9561 -1.32284 44.0973 26.0462 5.20007C27.8696 2.60858 28.7813 1.31283 30.1138 0.637958C31.2431 0.0660025 32.6644 -0.137861 33.9088 0.0936105C35.3771 0.36673 36.6849 1.40894 39.3006 3.49336L111.165 60.763C113.79 62.8555 115.103 63.9017 115.7 65.2475C116.215 66.4068 116.349 67.7777 116.07 69.0149C115.746 70.451 114.694 71.6947 112.589 74.182C95.7576 94.0752 81.8281 104.606 66.6088 110.44C49.5948 116.962 26.5757 121.979 9.06125 104.42Z",
                },
                 new ()
                {
                    StartPosition = new Point( 1245, 880 ),
                    Size = new Size( longWidth, longHeight ),
                    FillColorSizeRate = FillColorSizeRate,
                    Context = new LightKeyCode( global::Common.LedKeyCode.CustomLed2, new Point(1, 0) ),
                    GeometryPath = "M40.5223 8.07691C61.9745 -2.60678 78.0227 -1.12693 91.5225 3.57746C105.022 8.28185 115.714 19.5772 116.17 38.2977C116.586 55.393 109.265 81.8312 90.1865 108.748C88.3459 111.345 87.4256 112.643 86.0944 113.314C84.9637 113.883 83.5504 114.083 82.3062 113.85C80.8414 113.576 79.5327 112.533 76.9153 110.447L5.0513 53.1778C2.42438 51.0844 1.11092 50.0377 0.513669 48.6932C-0.00125456 47.5341 -0.136435 46.1663 0.141634 44.9289C0.464156 43.4936 1.51486 42.2486 3.61627 39.7588C15.242 25.9841 27.1196 14.7518 40.5223 8.07691Z",
                },
            ];

            // The spread copies the list into a new ObservableCollection, so the caller receives a
            // fresh collection each time.
            return [.. layouts];
        }

        public ObservableCollection<LightElement> GetLightKeyLayout(CountryCode countryCode)
        {
            double FillColorSizeRate = 1.2;
            double longWidth = 500;
            double longHeight = 380;

            double shortWidth = 500;

            // Two shared rows place the outlines. Top at 1130 is used by LED2 and LED4, and Bottom
            // at 1410 by LED1 and LED3. That puts the upper zones 280 units above the lower ones.
            double Top = 1130;
            double Bottom = 1410;

            // Four zones are listed in LED order, each with grid x from 0 to 3 on row 0. LED1 is
            // bottom-left at x 215, LED2 top-left at 245, LED3 bottom-right at 1295 and LED4
            // top-right at 1260. The right-hand paths mirror the left-hand ones horizontally.
            List<LightElement> layouts =
            [
                 new ()
                {
                    // Every element's height comes from longHeight, which is 380 here compared
                    // with 400 in the audio layout.
                    StartPosition = new Point( 215, Bottom ),
                    Size = new Size( longWidth, longHeight ),
                    FillColorSizeRate = FillColorSizeRate,
                    Context = new LightKeyCode( global::Common.LedKeyCode.CustomLed1, new Point(0, 0) ),
                    GeometryPath = "M119.777 37.7708C95.0445 100.139 38.548 94.8075 26.1594 87.6549C-3.33926 70.624 -2.21037 32.7998 2.62941 7.96253C3.22937 4.88361 3.52934 3.34415 4.46757 2.18382C5.26155 1.20189 6.4758 0.430711 7.70213 0.129525C9.15126 -0.226371 10.766 0.18023 13.9955 0.993439C48.6295 9.71452 83.7164 18.3323 113.309 25.6992C116.715 26.547 118.417 26.9708 119.559 28.0458C120.515 28.9459 121.218 30.3128 121.393 31.6141C121.602 33.1683 120.993 34.7025 119.777 37.7708Z",
                },
                 new ()
                {
                    StartPosition = new Point( 245, Top ),
                    Size = new Size( longWidth, longHeight ),
                    FillColorSizeRate = FillColorSizeRate,
                    Context = new LightKeyCode( global::Common.LedKeyCode.CustomLed2, new Point(1, 0) ),
                    GeometryPath = "M1.28517 55.948C22.733 -9.67701 84.0551 -2.51838 95.6593 4.18083C126.399 21.9286 124.148 63.6769 119.42 85.9157C118.824 88.7211 118.526 90.1238 117.584 91.2604C116.805 92.2003 115.552 92.9815 114.365 93.2666C112.93 93.6113 111.408 93.2281 108.365 92.4618C73.3433 83.6428 37.7846 74.9217 7.9272 67.4895C4.70178 66.6866 3.08907 66.2851 1.97137 65.2711C1.03578 64.4224 0.31882 63.1269 0.0964777 61.8834C-0.169142 60.3979 0.315627 58.9146 1.28517 55.948Z",
                },
                 new ()
                {
                    StartPosition = new Point( 1295, Bottom ),
                    Size = new Size( shortWidth, longHeight ),
                    FillColorSizeRate = FillColorSizeRate,
                    Context = new LightKeyCode( global::Common.LedKeyCode.CustomLed3, new Point(2, 0) ),
                    GeometryPath = "M1.6569 37.7708C26.3891 100.139 82.8856 94.8075 95.2742 87.6549C124.773 70.624 123.644 32.7998 118.804 7.96253C118.204 4.88361 117.904 3.34415 116.966 2.18382C116.172 1.20189 114.958 0.430711 113.731 0.129525C112.282 -0.226371 110.668 0.18023 107.438 0.993439C72.8041 9.71452 37.7172 18.3323 8.12434 25.6992C4.71885 26.547 3.0161 26.9708 1.87431 28.0458C0.918365 28.9459 0.216019 30.3128 0.0409012 31.6141C-0.168259 33.1683 0.440125 34.7025 1.6569 37.7708Z",
                },
                 new ()
                {
                    StartPosition = new Point( 1260, Top ),
                    Size = new Size( shortWidth, longHeight ),
                    FillColorSizeRate = FillColorSizeRate,
                    Context = new LightKeyCode( global::Common.LedKeyCode.CustomLed4, new Point(3, 0) ),
                    GeometryPath = "M120.913 55.948C99.4653 -9.67701 38.1431 -2.51838 26.5389 4.18083C-4.20114 21.9286 -1.94947 63.6769 2.77802 85.9157C3.37439 88.7211 3.67258 90.1238 4.6142 91.2604C5.39293 92.2003 6.64642 92.9815 7.83328 93.2666C9.26842 93.6113 10.79 93.2281 13.8333 92.4618C48.8549 83.6428 84.4136 74.9217 114.271 67.4895C117.496 66.6866 119.109 66.2851 120.227 65.2711C121.162 64.4224 121.879 63.1269 122.102 61.8834C122.367 60.3979 121.883 58.9146 120.913 55.948Z",
                }
            ];

            // Like the audio layout, the list is copied into a new ObservableCollection on every
            // call.
            return [.. layouts];
        }

        public Bitmap GetLightLayoutImage( CountryCode countryCode, SKUColor skuColor)
        {
            // The two known colors are checked in turn. Any other value reaches the final return
            // and gets the black image, the same fallback the audio layout image uses.
            if (skuColor == SKUColor.BlackBlack)
            {
                return Extension.GetBitmap(new System.Uri("avares://BELDATIX.Assets/Headsets/CloudFlight2/Lights_Black.png"));
            }
            if (skuColor == SKUColor.WhiteWhite)
            {
                return Extension.GetBitmap(new System.Uri("avares://BELDATIX.Assets/Headsets/CloudFlight2/Lights_White.png"));
            }

            return Extension.GetBitmap(new System.Uri("avares://BELDATIX.Assets/Headsets/CloudFlight2/Lights_Black.png"));
        }

        public ObservableRecipient GetPreviewViewModel(DeviceInformation deviceInfo)
        {
            // Building the preview view model is delegated entirely to
            // AudioPreviewViewModel.Create, with the device information passed through unchanged.
            return AudioPreviewViewModel.Create(deviceInfo);
        }

        public Dictionary<EqualizerType, ObservableCollection<int>> GetSupportedEqualizerGainRanges()
        {
            // Only the two output equalizer types get entries, and both use five steps from +8
            // down to -8 in steps of 4. Reading another type through the indexer throws
            // KeyNotFoundException, so callers must use TryGetValue or ContainsKey for it.
            return new Dictionary<EqualizerType, ObservableCollection<int>>
            {
                {
                    EqualizerType.OutputSimple,
                    new ObservableCollection<int>
                    {
                        8,
                        4,
                        0,
                        -4,
                        -8
                    }
                },
                {
                    EqualizerType.OutputParametric,
                    new ObservableCollection<int>
                    {
                        8,
                        4,
                        0,
                        -4,
                        -8
                    }
                },
            };
        }

        public Color GetMuteIndicatorColor(SKUColor colorCode)
        {
            // Pure red (255, 0, 0) is returned for every SKU color, because colorCode is never
            // checked.
            return Color.FromRgb(0xFF, 0x00, 0x00);
        }

        public ObservableCollection<EffectType> GetSupportSWEffects()
        {
            // Nine software effects are offered. Each of them appears in this list, while only
            // some also appear in the hardware list below.
            return new ObservableCollection<EffectType>()
            {
                EffectType.Off,
                EffectType.Breathing,
                EffectType.DOUBLE_COLOR_BREATHING,
                EffectType.TRI_COLOR_BREATHING,
                EffectType.Cycle,
                EffectType.HYPERION_BACKGROUND,
                EffectType.REACTIVE_MIX,
                EffectType.Solid,
                EffectType.RAINBOW_RIPPLE,
            };
        }

        public ObservableCollection<EffectType> GetSupportHWEffects()
        {
            // Five hardware effects are listed, all of which also appear in the software list.
            // These keys match the dictionary in GetSupportHWEffectConfigurations exactly, so an
            // effect added here needs an entry there as well.
            return new ObservableCollection<EffectType>()
            {
                EffectType.Off,
                EffectType.Breathing,
                EffectType.TRI_COLOR_BREATHING,
                EffectType.Cycle,
                EffectType.RAINBOW_RIPPLE,
            };
        }

        public Dictionary<EffectType, ILightConfiguration.HWEffectConfiguration> GetSupportHWEffectConfigurations()
        {
            // The same durationRange value, 8 to 500, is given to every hardware effect entry.
            DurationRange durationRange = new DurationRange(8, 500);

            // Off and Breathing allow both color and speed changes. TRI_COLOR_BREATHING allows
            // color changes only, while Cycle and RAINBOW_RIPPLE allow speed changes only.
            return new Dictionary<EffectType, ILightConfiguration.HWEffectConfiguration>()
            {
                { EffectType.Off, new ILightConfiguration.HWEffectConfiguration { IsSupportColorChanged = true,IsSupportSpeedChanged= true, DurationRange = durationRange } },
                { EffectType.Breathing, new ILightConfiguration.HWEffectConfiguration { IsSupportColorChanged = true, IsSupportSpeedChanged = true, DurationRange = durationRange } },
                { EffectType.TRI_COLOR_BREATHING, new ILightConfiguration.HWEffectConfiguration { IsSupportColorChanged= true,IsSupportSpeedChanged = false,DurationRange = durationRange } },
                { EffectType.Cycle, new ILightConfiguration.HWEffectConfiguration { IsSupportColorChanged= false,IsSupportSpeedChanged = true,DurationRange = durationRange} },
                { EffectType.RAINBOW_RIPPLE, new ILightConfiguration.HWEffectConfiguration { IsSupportColorChanged = false,IsSupportSpeedChanged= true,DurationRange = durationRange } },
            };
        }

        public Bitmap GetVirtualDemoImage(int height)
        {
            // Unlike the other images, this one goes through CommonUtils.DecodeBitmapFromAsset
            // with the requested height passed through, and the same asset is used for every SKU
            // color.
            return CommonUtils.DecodeBitmapFromAsset( new System.Uri(@"avares://BELDATIX.Assets/Headsets/CloudFlight2/RGB.png"), height );
        }
    }
}
