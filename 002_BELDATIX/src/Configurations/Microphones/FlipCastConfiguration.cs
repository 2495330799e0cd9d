using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Common;
using CommunicationHub;
using BELDATIX.Common.Lights;
using BELDATIX.Commons;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Models.Audio;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Color = Avalonia.Media.Color;

namespace BELDATIX.Configurations.Microphones
{
    public class FlipCastConfiguration : ILightConfiguration, IAudioConfiguration, IGeneralConfiguration
    {
        #region IGeneralConfiguration
        public bool EnableBlurKeys => true;
        #endregion

        #region IAudioConfiguration
        public ObservableCollection<RowDefinition> PreviewRowDefinitions => new ObservableCollection<RowDefinition>(){
            new(new GridLength(32, GridUnitType.Pixel)),
            new(new GridLength(1, GridUnitType.Star)),
            new(new GridLength(100, GridUnitType.Pixel)),
        };
        #endregion

        #region ILightConfiguration
        public bool AudioEngineIsMicOnlyMode => true;

        public ushort AudioOutputEndpointProductId => 0x9C0;
        public ushort AudioInputEndpointProductId => 0x9C0;

        public ObservableCollection<LightElement> GetLightKeyLayout(CountryCode countryCode)
        {
            const double fillColorSizeRate = 3;
            double size1 = 80;
            double size2 = 83;
            double size3 = 90;
            double position1 = 1218;
            double position2 = 1220;

            return new ObservableCollection<LightElement>
            {
                new()
                {
                    StartPosition = new Point(240, position1),
                    Size = new Size(size2, size1),
                    FillColorSizeRate = fillColorSizeRate,
                    Context = new LightKeyCode(LedKeyCode.CustomLed12, new Point(11, 0)),
                },
                new()
                {
                    StartPosition = new Point(332, position1),
                    Size = new Size(size2, size1),
                    FillColorSizeRate = fillColorSizeRate,
                    Context = new LightKeyCode(LedKeyCode.CustomLed13, new Point(12, 0)),
                },
                new()
                {
                    StartPosition = new Point(935, position1),
                    Size = new Size(size2, size1),
                    FillColorSizeRate = fillColorSizeRate,
                    Context = new LightKeyCode(LedKeyCode.CustomLed1, new Point(0, 0)),
                },
                new()
                {
                    StartPosition = new Point(1027, position1),
                    Size = new Size(size2, size1),
                    FillColorSizeRate = fillColorSizeRate,
                    Context = new LightKeyCode(LedKeyCode.CustomLed2, new Point(1, 0)),
                },
                new()
                {
                    StartPosition = new Point(1400, position2),
                    Size = new Size(size3, size1),
                    FillColorSizeRate = fillColorSizeRate,
                    Context = new LightKeyCode(LedKeyCode.CustomLed3, new Point(2, 0)),
                },
                new()
                {
                    StartPosition = new Point(1498, position2),
                    Size = new Size(size3, size1),
                    FillColorSizeRate = fillColorSizeRate,
                    Context = new LightKeyCode(LedKeyCode.CustomLed4, new Point(3, 0)),
                },
                new()
                {
                    StartPosition = new Point(1596, position2),
                    Size = new Size(size3, size1),
                    FillColorSizeRate = fillColorSizeRate,
                    Context = new LightKeyCode(LedKeyCode.CustomLed5, new Point(4, 0)),
                },
                new()
                {
                    StartPosition = new Point(1694, position2),
                    Size = new Size(size3, size1),
                    FillColorSizeRate = fillColorSizeRate,
                    Context = new LightKeyCode(LedKeyCode.CustomLed6, new Point(5, 0)),
                },
                new()
                {
                    StartPosition = new Point(1792, position2),
                    Size = new Size(size3, size1),
                    FillColorSizeRate = fillColorSizeRate,
                    Context = new LightKeyCode(LedKeyCode.CustomLed7, new Point(6, 0)),
                },
                new()
                {
                    StartPosition = new Point(1890, position2),
                    Size = new Size(size3, size1),
                    FillColorSizeRate = fillColorSizeRate,
                    Context = new LightKeyCode(LedKeyCode.CustomLed8, new Point(7, 0)),
                },
                new()
                {
                    StartPosition = new Point(1988, position2),
                    Size = new Size(size3, size1),
                    FillColorSizeRate = fillColorSizeRate,
                    Context = new LightKeyCode(LedKeyCode.CustomLed9, new Point(8, 0)),
                },
                new()
                {
                    StartPosition = new Point(2086, position2),
                    Size = new Size(size3, size1),
                    FillColorSizeRate = fillColorSizeRate,
                    Context = new LightKeyCode(LedKeyCode.CustomLed10, new Point(9, 0)),
                },
                new()
                {
                    StartPosition = new Point(2184, position2),
                    Size = new Size(size3, size1),
                    FillColorSizeRate = fillColorSizeRate,
                    Context = new LightKeyCode(LedKeyCode.CustomLed11, new Point(10, 0)),
                },
            };
        }

        public Bitmap GetLightLayoutImage(CountryCode countryCode, SKUColor skuColor)
        {
            return skuColor switch
            {
                SKUColor.BlackBlack => new Uri("avares://BELDATIX.Assets/Microphones/FlipCast/Lights_Black.png"
#if DEBUG
                    , UriKind.RelativeOrAbsolute
#endif
                ).GetBitmap(),
                SKUColor.WhiteWhite => new Uri("avares://BELDATIX.Assets/Microphones/FlipCast/Lights_White.png"
#if DEBUG
                    , UriKind.RelativeOrAbsolute
#endif
                ).GetBitmap(),
                _ => new Uri("avares://BELDATIX.Assets/Microphones/FlipCast/Lights_Black.png"
#if DEBUG
                    , UriKind.RelativeOrAbsolute
#endif
                ).GetBitmap(),
            };
        }

        /// <summary>
        /// Software Lighting Effects
        /// </summary>
        public ObservableCollection<EffectType> GetSupportSWEffects()
        {
            return new ObservableCollection<EffectType>
            {
                EffectType.Off,
                EffectType.Solid,
                EffectType.Breathing,
                EffectType.Candle,
                EffectType.Disco,
                EffectType.Cycle,
                EffectType.Wave,
                EffectType.MusicBar,
                EffectType.MusicPulse,
            };
        }
        #endregion
        #region IAudioConfiguration
        public Bitmap GetAudioLayoutImage(SKUColor colorCode)
        {
            return colorCode switch
            {
                SKUColor.BlackBlack => new Uri("avares://BELDATIX.Assets/Microphones/FlipCast/Audios_Black.png"
#if DEBUG
                    , UriKind.RelativeOrAbsolute
#endif
                ).GetBitmap(),
                SKUColor.WhiteWhite => new Uri("avares://BELDATIX.Assets/Microphones/FlipCast/Audios_White.png"
#if DEBUG
                    , UriKind.RelativeOrAbsolute
#endif
                ).GetBitmap(),
                _ => new Uri("avares://BELDATIX.Assets/Microphones/FlipCast/Audios_Black.png"
#if DEBUG
                    , UriKind.RelativeOrAbsolute
#endif
                ).GetBitmap(),
            };
        }

        public ObservableCollection<LightElement> GetAudioLightLayout()
        {
            const double fillColorSizeRate = 3;
            double size1 = 80;
            double size2 = 83;
            double position1 = 1218;

            return new ObservableCollection<LightElement>
            {
                new()
                {
                    StartPosition = new Point(240, position1),
                    Size = new Size(size2, size1),
                    FillColorSizeRate = fillColorSizeRate,
                    Context = new LightKeyCode(LedKeyCode.CustomLed12, new Point(11, 0)),
                },
                new()
                {
                    StartPosition = new Point(332, position1),
                    Size = new Size(size2, size1),
                    FillColorSizeRate = fillColorSizeRate,
                    Context = new LightKeyCode(LedKeyCode.CustomLed13, new Point(12, 0)),
                },
                new()
                {
                    StartPosition = new Point(935, position1),
                    Size = new Size(size2, size1),
                    FillColorSizeRate = fillColorSizeRate,
                    Context = new LightKeyCode(LedKeyCode.CustomLed1, new Point(0, 0)),
                },
                new()
                {
                    StartPosition = new Point(1027, position1),
                    Size = new Size(size2, size1),
                    FillColorSizeRate = fillColorSizeRate,
                    Context = new LightKeyCode(LedKeyCode.CustomLed2, new Point(1, 0)),
                },
            };
        }

        /// <summary>
        /// The Equalizer gain range list for each supported equalizer type.
        /// </summary>
        public Dictionary<EqualizerType, ObservableCollection<int>> GetSupportedEqualizerGainRanges()
        {
            return new Dictionary<EqualizerType, ObservableCollection<int>>
            {
                { EqualizerType.InputSimple, new ObservableCollection<int> { 8, 4, 0, -4, -8 } },
                { EqualizerType.InputParametric, new ObservableCollection<int> { 8, 4, 0, -4, -8 } },
            };
        }

        public Bitmap GetVirtualDemoImage(int height)
        {
            return CommonUtils.DecodeBitmapFromAsset(new Uri("avares://BELDATIX.Assets/Microphones/FlipCast/RGB.png"
#if DEBUG
                    , UriKind.RelativeOrAbsolute
#endif
            ), height);
        }

        public Color GetMuteIndicatorColor(SKUColor colorCode)
        {
            return Colors.Red;
        }

        #endregion
    }
}
