/*
 * Describes one headset model to the rest of the app: its audio endpoint product IDs, which
 * settings panels appear and how large they are, which artwork to show for each SKU color, where
 * the clickable LED regions sit on the lighting image, its equalizer gain steps, and which
 * lighting effects run in software or on the hardware. The classes hold no state, and every getter
 * builds new objects on each call, so callers may change what they get back without touching later
 * results. The derived instant-pair class changes the endpoint IDs, shows fewer settings panels,
 * and merges each pair of left and right LED shapes into one element.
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
using BELDATIX.Models.Audio;
using BELDATIX.ViewModels;
using BELDATIX.ViewModels.Audios;
using BELDATIX.ViewModels.Effects.Hardware;
using BELDATIX.ViewModels.Settings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Common;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;
using Color = Avalonia.Media.Color;

namespace BELDATIX.Configurations.Headsets
{
    /// <summary>
    /// Implements five configuration interfaces at once, so one instance answers general, audio,
    /// lighting, settings and instant-pair queries for this headset. Members that the instant-pair
    /// variant replaces are virtual.
    /// </summary>
    class CloudFlight2PCPSConfiguration : IAudioConfiguration, ILightConfiguration, IGeneralConfiguration, ISettingConfiguration, IInstantPairConfiguration
    {
        #region IGeneralConfiguration

        /// <summary>
        /// A fixed false: this model does not turn on blurred keys.
        /// </summary>
        public bool EnableBlurKeys => false;

        #endregion IGeneralConfiguration

        #region IAudioConfiguration

        /// <summary>
        /// A fixed false: the audio engine runs in full mode, not microphone-only mode.
        /// </summary>
        public bool AudioEngineIsMicOnlyMode => false;

        /// <summary>
        /// Virtual so the instant-pair subclass can report its own endpoint ID. In this class the
        /// input and output IDs are the same value.
        /// </summary>
        public virtual ushort AudioInputEndpointProductId => 2753;

        public virtual ushort AudioOutputEndpointProductId => 2753;
        #endregion IAudioConfiguration

        #region ISettingConfiguration

        /// <summary>
        /// Each read builds a new four-entry map from screen slot to panel. The two left slots
        /// stack the Device panel (X1 height) above the AutoPowerOff panel (X2 height). The Middle
        /// and Right slots get ControlMode and Notification at the standard panel height.
        /// </summary>
        public virtual Dictionary<PlaceHolder, PanelInformation> PanelPairs =>
            new()
            {
                {
                    PlaceHolder.UpperLeft,
                    new PanelInformation()
                    {
                        Panel = Panel.Device,
                        PanelSize = new Size(SettingViewModel.PANEL_WIDTH, SettingViewModel.PANEL_HEIGHT_X1)
                    }
                },
                {
                    PlaceHolder.LowerLeft,
                    new PanelInformation()
                    {
                        Panel = Panel.AutoPowerOff,
                        PanelSize = new Size(SettingViewModel.PANEL_WIDTH, SettingViewModel.PANEL_HEIGHT_X2)
                    }
                },
                {
                    PlaceHolder.Middle,
                    new PanelInformation()
                    {
                        Panel = Panel.ControlMode,
                        PanelSize = new Size(SettingViewModel.PANEL_WIDTH, SettingViewModel.PANEL_HEIGHT)
                    }
                },
                {
                    PlaceHolder.Right,
                    new PanelInformation()
                    {
                        Panel = Panel.Notification,
                        PanelSize = new Size(SettingViewModel.PANEL_WIDTH, SettingViewModel.PANEL_HEIGHT)
                    }
                }
            };

        /// <summary>
        /// Seven fixed pixel rows, 19+9+20+8+72+8+20 = 156 px in total. The 72 px row is the
        /// tallest by far. Hear360 is shown and the Windows sound device option is hidden.
        /// </summary>
        public virtual DevicePanelInformation DevicePanelInformation => new()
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

        /// <summary>
        /// Notification preview drawn at 110% scale, moved 25 left and 10 up.
        /// </summary>
        public PreviewProperty NotificationPreveiwProperty => new()
        {
            Scale = 1.1,
            X = -25,
            Y = -10,
        };

        /// <summary>
        /// Card preview at its natural scale, moved only 10 left.
        /// </summary>
        public PreviewProperty CardPreveiwProperty => new()
        {
            Scale = 1.0,
            X = -10,
            Y = 0,
        };

        #endregion ISettingConfiguration

        #region IConfiguration

        /// <summary>
        /// Picks the audio page artwork by SKU color. Any color other than the three listed,
        /// including new enum values, falls back to the black image, so the result always comes
        /// from a fixed asset path.
        /// </summary>
        public Bitmap GetAudioLayoutImage(CommunicationHub.SKUColor colorCode)
        {
            return colorCode switch
            {
                CommunicationHub.SKUColor.BlackBlack => new Uri("avares://BELDATIX.Assets/Headsets/CloudFlight2/Audios_Black.png").GetBitmap(),
                CommunicationHub.SKUColor.WhiteWhite => new Uri("avares://BELDATIX.Assets/Headsets/CloudFlight2/Audios_White.png").GetBitmap(),
                CommunicationHub.SKUColor.PurplePurple => new Uri("avares://BELDATIX.Assets/Headsets/CloudFlight2/Audios_Purple.png").GetBitmap(),
                _ => new Uri("avares://BELDATIX.Assets/Headsets/CloudFlight2/Audios_Black.png").GetBitmap()
            };
        }

        /// <summary>
        /// Two clickable light regions on the audio page, indexed (0,0) and (1,0). They share one
        /// 500x400 size and a 1.2 fill rate, and differ only in start position and outline.
        /// </summary>
        public ObservableCollection<LightElement> GetAudioLightLayout()
        {
            // These three locals apply to both elements, so one edit changes both regions.
            double Scale = 1.2;
            double W = 500;
            double H = 400;

            return new ObservableCollection<LightElement>
            {
                        new LightElement
                        {
                            // The second element starts at (1245, 880), so the two regions sit
                            // side by side at different heights.
                            StartPosition =new(1100, 1070),
                            Size = new Size(W, H),
                            FillColorSizeRate = Scale,
                            Context = new LightKeyCode(LedKeyCode.CustomLed1, new Point(0, 0)),
                            GeometryPath = "M9.06125 104.42C-7.36046 87.9561 -1.32284 44.0973 26.0462 5.20007C27.8696 2.60858 28.7813 1.31283 30.1138 0.637958C31.2431 0.0660025 32.6644 -0.137861 33.9088 0.0936105C35.3771 0.36673 36.6849 1.40894 39.3006 3.49336L111.165 60.763C113.79 62.8555 115.103 63.9017 115.7 65.2475C116.215 66.4068 116.349 67.7777 116.07 69.0149C115.746 70.451 114.694 71.6947 112.589 74.182C95.7576 94.0752 81.8281 104.606 66.6088 110.44C49.5948 116.962 26.5757 121.979 9.06125 104.42Z"
                        },
                        new LightElement
                        {
                            StartPosition =new(1245, 880),
                            Size = new Size(W, H),
                            FillColorSizeRate = Scale,
                            Context = new LightKeyCode(LedKeyCode.W, new Point(1, 0)),
                            GeometryPath = "M40.5223 8.07691C61.9745 -2.60678 78.0227 -1.12693 91.5225 3.57746C105.022 8.28185 115.714 19.5772 116.17 38.2977C116.586 55.393 109.265 81.8312 90.1865 108.748C88.3459 111.345 87.4256 112.643 86.0944 113.314C84.9637 113.883 83.5504 114.083 82.3062 113.85C80.8414 113.576 79.5327 112.533 76.9153 110.447L5.0513 53.1778C2.42438 51.0844 1.11092 50.0377 0.513669 48.6932C-0.00125456 47.5341 -0.136435 46.1663 0.141634 44.9289C0.464156 43.4936 1.51486 42.2486 3.61627 39.7588C15.242 25.9841 27.1196 14.7518 40.5223 8.07691Z"
                        }

            };
        }


        /// <summary>
        /// Four LED regions for the lighting page, indexed (0,0) to (3,0) in list order. The
        /// countryCode argument is not read, so every region gets the same layout. Two vertical
        /// rows are used: CustomLed1 and CustomLed3 at y=1410, and W and S at y=1130. The left pair
        /// sits near x=215–245 and the right pair near x=1260–1295.
        /// </summary>
        public virtual ObservableCollection<LightElement> GetLightKeyLayout(CommunicationHub.CountryCode countryCode)
        {
            // All four elements share the 1.2 fill rate and a 500-wide by 380-high size. Size
            // takes width first, so LeftHeight (500) becomes the width. RightHeight is also 500,
            // so the left and right boxes match.
            double Scale = 1.2;
            double LeftWidth = 380;
            double LeftHeight = 500;
            double RightHeight = 500;
            double Ypos = 1130;
            double YposLED = 1410;

            return new ObservableCollection<LightElement>
            {
                        new LightElement
                        {
                            // The bottom-left region. Its outline is a mirror image of the
                            // CustomLed3 outline further down, so the two sides match visually.
                            StartPosition = new Point(215, YposLED),
                            Size = new Size(LeftHeight, LeftWidth),
                            FillColorSizeRate = Scale,
                            Context = new LightKeyCode(LedKeyCode.CustomLed1, new Point(0, 0)),
                            GeometryPath = "M119.777 37.7708C95.0445 100.139 38.548 94.8075 26.1594 87.6549C-3.33926 70.624 -2.21037 32.7998 2.62941 7.96253C3.22937 4.88361 3.52934 3.34415 4.46757 2.18382C5.26155 1.20189 6.4758 0.430711 7.70213 0.129525C9.15126 -0.226371 10.766 0.18023 13.9955 0.993439C48.6295 9.71452 83.7164 18.3323 113.309 25.6992C116.715 26.547 118.417 26.9708 119.559 28.0458C120.515 28.9459 121.218 30.3128 121.393 31.6141C121.602 33.1683 120.993 34.7025 119.777 37.7708Z"
                        },
                        new LightElement
                        {
                            StartPosition = new Point(245, Ypos),
                            Size = new Size(LeftHeight, LeftWidth),
                            FillColorSizeRate = Scale,
                            Context = new LightKeyCode(LedKeyCode.W, new Point(1, 0)),
                            GeometryPath = "M1.28517 55.948C22.733 -9.67701 84.0551 -2.51838 95.6593 4.18083C126.399 21.9286 124.148 63.6769 119.42 85.9157C118.824 88.7211 118.526 90.1238 117.584 91.2604C116.805 92.2003 115.552 92.9815 114.365 93.2666C112.93 93.6113 111.408 93.2281 108.365 92.4618C73.3433 83.6428 37.7846 74.9217 7.9272 67.4895C4.70178 66.6866 3.08907 66.2851 1.97137 65.2711C1.03578 64.4224 0.31882 63.1269 0.0964777 61.8834C-0.169142 60.3979 0.315627 58.9146 1.28517 55.948Z"
                        },
                        new LightElement
                        {
                            StartPosition =new (1295, YposLED),
                            Size = new (RightHeight, LeftWidth),
                            FillColorSizeRate = Scale,
                            Context = new LightKeyCode(LedKeyCode.CustomLed3, new Point(2, 0)),
                            GeometryPath = "M1.6569 37.7708C26.3891 100.139 82.8856 94.8075 95.2742 87.6549C124.773 70.624 123.644 32.7998 118.804 7.96253C118.204 4.88361 117.904 3.34415 116.966 2.18382C116.172 1.20189 114.958 0.430711 113.731 0.129525C112.282 -0.226371 110.668 0.18023 107.438 0.993439C72.8041 9.71452 37.7172 18.3323 8.12434 25.6992C4.71885 26.547 3.0161 26.9708 1.87431 28.0458C0.918365 28.9459 0.216019 30.3128 0.0409012 31.6141C-0.168259 33.1683 0.440125 34.7025 1.6569 37.7708Z"
                        },
                        new LightElement
                        {
                            StartPosition =new (1260, Ypos),
                            Size = new (RightHeight, LeftWidth),
                            FillColorSizeRate = Scale,
                            Context = new LightKeyCode(LedKeyCode.S, new Point(3, 0)),
                            GeometryPath = "M120.913 55.948C99.4653 -9.67701 38.1431 -2.51838 26.5389 4.18083C-4.20114 21.9286 -1.94947 63.6769 2.77802 85.9157C3.37439 88.7211 3.67258 90.1238 4.6142 91.2604C5.39293 92.2003 6.64642 92.9815 7.83328 93.2666C9.26842 93.6113 10.79 93.2281 13.8333 92.4618C48.8549 83.6428 84.4136 74.9217 114.271 67.4895C117.496 66.6866 119.109 66.2851 120.227 65.2711C121.162 64.4224 121.879 63.1269 122.102 61.8834C122.367 60.3979 121.883 58.9146 120.913 55.948Z"
                        }
            };
        }

        /// <summary>
        /// Chooses the lighting page artwork by SKU color, with the same black fallback as the
        /// audio image. The country code has no effect.
        /// </summary>
        public Bitmap GetLightLayoutImage(CommunicationHub.CountryCode countryCode, CommunicationHub.SKUColor skuColor)
        {
            return skuColor switch
            {
                CommunicationHub.SKUColor.BlackBlack => new Uri("avares://BELDATIX.Assets/Headsets/CloudFlight2/Lights_Black.png").GetBitmap(),
                CommunicationHub.SKUColor.WhiteWhite => new Uri("avares://BELDATIX.Assets/Headsets/CloudFlight2/Lights_White.png").GetBitmap(),
                CommunicationHub.SKUColor.PurplePurple => new Uri("avares://BELDATIX.Assets/Headsets/CloudFlight2/Lights_Purple.png").GetBitmap(),
                _ => new Uri("avares://BELDATIX.Assets/Headsets/CloudFlight2/Lights_Black.png").GetBitmap()
            };
        }

        /// <summary>
        /// Forwards to the shared audio preview factory; this model adds nothing of its own.
        /// </summary>
        public ObservableRecipient GetPreviewViewModel(DeviceInformation deviceInfo) => AudioPreviewViewModel.Create(deviceInfo);

        /// <summary>
        /// Both output EQ types list the same five gain steps, from +8 down to -8 in steps of 4
        /// with 0 in the middle. Each list is a separate instance.
        /// </summary>
        public Dictionary<EqualizerType, ObservableCollection<int>> GetSupportedEqualizerGainRanges() =>
            new()
            {
                { EqualizerType.OutputSimple, new ObservableCollection<int>() { 8, 4, 0, -4, -8 } },
                { EqualizerType.OutputParametric, new ObservableCollection<int>() { 8, 4, 0, -4, -8 } },
            };

        /// <summary>
        /// Always pure red (255,0,0); the SKU color does not change the mute indicator.
        /// </summary>
        public Color GetMuteIndicatorColor(CommunicationHub.SKUColor colorCode) => Color.FromRgb(255, 0, 0);

        #endregion IConfiguration

        #region ILightConfiguration

        /// <summary>
        /// The nine effects the app can render in software. This is a superset of the hardware list
        /// below.
        /// </summary>
        public ObservableCollection<EffectType> GetSupportSWEffects()
        {
            return new ObservableCollection<EffectType>()
            {
                EffectType.Solid,
                EffectType.Breathing,
                EffectType.InstantStatic,
                EffectType.Flash,
                EffectType.Cycle,
                EffectType.Progressives,
                EffectType.Flight,
                EffectType.TickingBomb,
                EffectType.Sonar
            };
        }

        /// <summary>
        /// The five effects the headset runs by itself. Each of them also appears in the software
        /// list.
        /// </summary>
        public ObservableCollection<EffectType> GetSupportHWEffects()
        {
            return new ObservableCollection<EffectType>()
            {
                EffectType.Solid,
                EffectType.Breathing,
                EffectType.Flash,
                EffectType.Cycle,
                EffectType.Sonar

            };
        }

        /// <summary>
        /// The keys match the hardware effect list one for one. All five entries share one
        /// DurationRange(8, 500) instance. Flash is the only effect without speed control. Cycle
        /// and Sonar are the effects without color control.
        /// </summary>
        public Dictionary<EffectType, ILightConfiguration.HWEffectConfiguration> GetSupportHWEffectConfigurations()
        {
            var durationRange = new DurationRange(8, 500);

            return new Dictionary<EffectType, ILightConfiguration.HWEffectConfiguration>
            {
                { EffectType.Solid, new ILightConfiguration.HWEffectConfiguration { IsSupportColorChanged = true, IsSupportSpeedChanged = true, DurationRange = durationRange } },
                { EffectType.Breathing, new ILightConfiguration.HWEffectConfiguration { IsSupportColorChanged = true, IsSupportSpeedChanged = true, DurationRange = durationRange } },
                { EffectType.Flash, new ILightConfiguration.HWEffectConfiguration { IsSupportColorChanged = true, IsSupportSpeedChanged = false, DurationRange = durationRange } },
                { EffectType.Cycle, new ILightConfiguration.HWEffectConfiguration { IsSupportColorChanged = false, IsSupportSpeedChanged = true, DurationRange = durationRange } },
                { EffectType.Sonar, new ILightConfiguration.HWEffectConfiguration { IsSupportColorChanged = false, IsSupportSpeedChanged = true, DurationRange = durationRange } }

            };
        }

        #endregion ILightConfiguration

        /// <summary>
        /// Decodes the RGB demo asset at the requested height instead of loading it at full size.
        /// </summary>
        public Bitmap GetVirtualDemoImage(int height) => CommonUtils.DecodeBitmapFromAsset(new Uri("avares://BELDATIX.Assets/Headsets/CloudFlight2/RGB.png"), height);
    }

    /// <summary>
    /// The instant-pair variant. It inherits the images, EQ ranges and effects, and overrides the
    /// endpoint IDs, the panels and the LED layout.
    /// </summary>
    class CloudFlight2PCPSInstantPairConfiguration : CloudFlight2PCPSConfiguration
    {
        /// <summary>
        /// Input and output again share one ID, but it differs from the base class value.
        /// </summary>
        public override ushort AudioInputEndpointProductId => 447;

        public override ushort AudioOutputEndpointProductId => 447;

        #region ISettingConfiguration

        /// <summary>
        /// Three panels instead of four. ControlMode is dropped, and Notification moves from Right
        /// to Middle with a fixed width of 330 in place of PANEL_WIDTH.
        /// </summary>
        public override Dictionary<PlaceHolder, PanelInformation> PanelPairs =>
           new()
           {
                {
                    PlaceHolder.UpperLeft,
                    new PanelInformation()
                    {
                        Panel = Panel.Device,
                        PanelSize = new Size(SettingViewModel.PANEL_WIDTH, SettingViewModel.PANEL_HEIGHT_X1)
                    }
                },
                {
                    PlaceHolder.LowerLeft,
                    new PanelInformation()
                    {
                        Panel = Panel.AutoPowerOff,
                        PanelSize = new Size(SettingViewModel.PANEL_WIDTH, SettingViewModel.PANEL_HEIGHT_X2)
                    }
                },
                {
                    PlaceHolder.Middle,
                    new PanelInformation()
                    {
                        Panel = Panel.Notification,
                        PanelSize = new Size(330, SettingViewModel.PANEL_HEIGHT) // 330, 266
                    }
                }
           };

        /// <summary>
        /// Same seven rows (156 px) and flags as the base class. It is overridden separately, so a
        /// change to one copy does not reach the other.
        /// </summary>
        public override DevicePanelInformation DevicePanelInformation => new()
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
        /// Only two elements, CustomLed1 and W. Each GeometryPath holds two closed figures, a left
        /// shape and a shifted right shape, so one element lights both ear cups. The CustomLed3 and
        /// S regions from the base layout are not present. The countryCode argument is ignored here
        /// too.
        /// </summary>
        public override ObservableCollection<LightElement> GetLightKeyLayout(CommunicationHub.CountryCode countryCode)
        {
            // The scale drops to 1.0, and the boxes are much wider (1600 and 1550 by 400) to cover
            // both figures of each path.
            double Scale = 1.0;

            double LeftWidth = 400;
            double LeftHeight = 1600;
            double RightWidth = 400;
            double RightHeight = 1550;
            double YposL = 1110;
            double YPosR = 1400;

            return new ObservableCollection<LightElement>
            {
                        new LightElement
                        {
                            // CustomLed1 is placed on the lower row (YPosR 1400), and W on the
                            // upper row (YposL 1110).
                            StartPosition = new Point(205, YPosR),
                            Size = new Size(LeftHeight, LeftWidth),
                            FillColorSizeRate = Scale,
                            Context = new LightKeyCode(LedKeyCode.CustomLed1, new Point(0, 0)),
                            GeometryPath = "M119.777 37.7708C95.0445 100.139 38.548 94.8075 26.1594 87.6549C-3.33926 70.624 -2.21037 32.7998 2.62941 7.96253C3.22937 4.88361 3.52934 3.34415 4.46757 2.18382C5.26155 1.20189 6.4758 0.430711 7.70213 0.129525C9.15126 -0.226371 10.766 0.18023 13.9955 0.993439C48.6295 9.71452 83.7164 18.3323 113.309 25.6992C116.715 26.547 118.417 26.9708 119.559 28.0458C120.515 28.9459 121.218 30.3128 121.393 31.6141C121.602 33.1683 120.993 34.7025 119.777 37.7708Z M253.0469 37.7708C277.7791 100.139 334.2756 94.8075 346.6642 87.6549C376.163 70.624 375.034 32.7998 370.194 7.96253C369.594 4.88361 369.294 3.34415 368.356 2.18382C367.562 1.20189 366.348 0.430711 365.121 0.129525C363.672 -0.226371 362.058 0.18023 358.828 0.993439C324.1941 9.71452 289.1072 18.3323 259.51434 25.6992C256.10885 26.547 254.4061 26.9708 253.26431 28.0458C252.308365 28.9459 251.606019 30.3128 251.4309012 31.6141C251.221741 33.1683 251.830125 34.7025 253.0469 37.7708Z"
                        },
                        new LightElement
                        {
                            StartPosition = new Point(230, YposL),
                            Size = new Size(RightHeight, RightWidth),
                            FillColorSizeRate = Scale,
                            Context = new LightKeyCode(LedKeyCode.W, new Point(1, 0)),
                            GeometryPath = "M1.28517 55.948C22.733 -9.67701 84.0551 -2.51838 95.6593 4.18083C126.399 21.9286 124.148 63.6769 119.42 85.9157C118.824 88.7211 118.526 90.1238 117.584 91.2604C116.805 92.2003 115.552 92.9815 114.365 93.2666C112.93 93.6113 111.408 93.2281 108.365 92.4618C73.3433 83.6428 37.7846 74.9217 7.9272 67.4895C4.70178 66.6866 3.08907 66.2851 1.97137 65.2711C1.03578 64.4224 0.31882 63.1269 0.0964777 61.8834C-0.169142 60.3979 0.315627 58.9146 1.28517 55.948Z M351.823 55.948C330.3753 -9.67701 269.0531 -2.51838 257.4489 4.18083C226.70886 21.9286 228.96053 63.6769 233.68802 85.9157C234.28439 88.7211 234.58258 90.1238 235.5242 91.2604C236.30293 92.2003 237.55642 92.9815 238.74328 93.2666C240.17842 93.6113 241.7 93.2281 244.7433 92.4618C279.7649 83.6428 315.3236 74.9217 345.181 67.4895C348.406 66.6866 350.019 66.2851 351.137 65.2711C352.072 64.4224 352.789 63.1269 353.012 61.8834C353.277 60.3979 352.793 58.9146 351.823 55.948Z"
                        }
            };
        }
    }
}
