/*
 * Describes three mouse models to the configuration and preview UI: the PulsefireHaste3Wireless,
 * PulsefireSaga and PulsefireSagaPro classes, plus an instant-pair subclass of the Saga Pro. Each
 * class is tagged with PID values and implements the interfaces for its model's features. Every
 * member returns fixed data: key and light layouts in the pixel space of one bundled image,
 * supported key actions, polling rates, lighting effects and demo bitmaps. No state is shared and
 * no call order is needed. Each collection-returning member builds a new ObservableCollection per
 * call, so a caller that edits one does not affect later calls.
 */
using Avalonia;
using Common;
using CommunicationHub;
using BELDATIX.Common.Keys;
using BELDATIX.Common.Lights;
using BELDATIX.Controls.Previews.Models;
using System.Collections.ObjectModel;

using static BELDATIX.Commons.CommonUtils;
using static BELDATIX.Controls.Commons.Extension;

namespace BELDATIX.Configurations.Mouses
{
    #region PulsefireHaste3WirelessConfiguration

    /// <summary>
    /// Wireless model without ILightConfiguration, so it reports no lighting effects. It still
    /// supplies a light layout, which the key view uses for positioning.
    /// </summary>
    [PID(0x1043)]
    internal class PulsefireHaste3WirelessConfiguration : IKeyConfiguration,ISensorConfiguration,IGeneralConfiguration,IWirelessMouseSettingConfiguration
    {
        public bool EnableBlurKeys => false;
        /// <summary>
        /// Constant getters; unlike the Saga classes, only this model sets ProfileIndex, angle
        /// tuning and the MCU reset flag.
        /// </summary>
        public uint ProfileIndex => 1;

        public bool IsAngleTuneSupported => true;
        public bool ResetMcu => true;
        
        /// <summary>
        /// Thirteen DPI steps in ascending order, from 50 up to 42000; being expression-bodied,
        /// each read builds a fresh collection.
        /// </summary>
        public ObservableCollection<int> DpiIntervals =>
            [50, 400, 800, 1600, 2400, 3200, 6400, 9600, 12800, 16000, 26000, 32000, 42000];

        public ObservableCollection<LightElement> GetLightKeyLayout(CountryCode countryCode)
        {
            // This is the only lighting zone, the scroll wheel. No ILightConfiguration is
            // implemented, so this layout serves only the key view's positioning. It is the Haste 2
            // zone at this model's scale, whose image and key layout are the Haste 2 ones enlarged
            // about 2.21 times.
            return [
                new LightElement(){StartPosition = new Point(1352, 199), Size=new Size(135,318),Context = new LightKeyCode(LedKeyCode.Scroll,new Point(0,0))}
                ];
        }

        /// <summary>
        /// Both parameters are ignored, so every country and SKU color gets the same bitmap;
        /// GetKeyLayoutImage reuses it.
        /// </summary>
        public Avalonia.Media.Imaging.Bitmap GetLightLayoutImage(CountryCode countryCode, SKUColor skuColor)
        {
            return GetBitmap(new Uri("avares://BELDATIX.Assets/Mouses/PulsefireHaste3WirelessSeries/BlackBlack.png"));
        }

        /// <summary>
        /// Each call card is 614x207 and carries a three-point guide line from the card edge to the
        /// button on the mouse image. For LeftButton, the card spans x 0 to 614, so the line starts
        /// at (614,758) on its right edge, runs level to (667,758) and then bends to (935,663).
        /// Right-column cards start at x=2285, so their lines leave the left edge and run
        /// leftwards. The coordinates only match the bitmap from GetLightLayoutImage.
        /// </summary>
        public ObservableCollection<KeyElement> GetKeyLayout(CountryCode countryCode)
        {
            return [
                CreateKeyElement(new Point(0,679),new Size(614,207),CreateKeyAssignment(MouseKeyCode.LeftButton),true,new GuidePathSegment(){StartPosition= new Point(614,758), CornerPosition= new Point(667,758), EndPosition= new Point(935,663)}),
                CreateKeyElement(new Point(0,1166),new Size(614,207),CreateKeyAssignment(MouseKeyCode.MiddleButton),true,new GuidePathSegment(){StartPosition= new Point(614,1249),CornerPosition= new Point(667,1249), EndPosition= new Point(935,1090)}),
                CreateKeyElement(new Point(2285,225),new Size(614,207),CreateKeyAssignment(MouseKeyCode.RightButton),true,new GuidePathSegment(){StartPosition = new Point(2285,305),CornerPosition= new Point(1965,305), EndPosition= new Point(1777,515)}),
                CreateKeyElement(new Point(2285,679),new Size(614,207),CreateKeyAssignment(MouseKeyCode.ForwardButton),true,new GuidePathSegment(){StartPosition= new Point(2285,758),CornerPosition= new Point(1854,758), EndPosition= new Point(1470,331)}),
                CreateKeyElement(new Point(2285,1030),new Size(614,207),CreateKeyAssignment(MouseKeyCode.BackButton),true,new GuidePathSegment(){StartPosition= new Point(2285,1100),CornerPosition= new Point(2000,1100), EndPosition= new Point(1887,1050)}),
            ];

        }

        /// <summary>
        /// Key and light views share one image, so both layouts use the same coordinate space.
        /// </summary>
        public Avalonia.Media.Imaging.Bitmap GetKeyLayoutImage(CountryCode countryCode, SKUColor skuColor)
        {
            return GetLightLayoutImage(countryCode, skuColor);
        }

        /// <summary>
        /// Five action types, the same set the Saga classes return; macro-style or keyboard actions
        /// are not offered.
        /// </summary>
        public ObservableCollection<KeyActionType> GetSupportedKeyActionTypes()
        {
            return new ObservableCollection<KeyActionType>() {
                KeyActionType.Disabled,
                KeyActionType.MouseButton,
                KeyActionType.Media,
                KeyActionType.SystemMapping,
                KeyActionType.Launcher ,
            };
        }

        /// <summary>
        /// Wireless model of the series: 1000 to 8000 Hz, with or without the dongle.
        /// </summary>
        public ObservableCollection<UniversalPollingRate> GetSupportedPollingRates(bool isDongle)
        {
            // isDongle is ignored: the four rates from 1 kHz to 8 kHz are offered on either
            // connection.
            return [UniversalPollingRate.Rate1KHz, UniversalPollingRate.Rate2KHz, UniversalPollingRate.Rate4KHz, UniversalPollingRate.Rate8KHz];
        }

        /// <summary>
        /// Uses the same PNG as the layout image, decoded at the requested height.
        /// </summary>
        public Avalonia.Media.Imaging.Bitmap GetVirtualDemoImage(int height)
        {

            return DecodeBitmapFromAsset(new Uri("avares://BELDATIX.Assets/Mouses/PulsefireHaste3WirelessSeries/BlackBlack.png"), height);
        }
    }

    #endregion

    #region PulsefireSagaConfiguration

    /// <summary>
    /// Two PID values map to this one configuration. It is the only wired class here and the only
    /// one whose lights carry FillColorSizeRate = 1.
    /// </summary>
    [PID(0x104A, 0x104B)]
    internal class PulsefireSagaConfiguration : ILightConfiguration,IKeyConfiguration,ISensorConfiguration,IGeneralConfiguration,IWiredMouseSettingConfiguration
    {
        public bool EnableBlurKeys => false;
        public ObservableCollection<LightElement> GetLightKeyLayout(CountryCode countryCode)
        {
            // Five zones: a rectangular scroll zone and four zones drawn from path data inside
            // their Size boxes. Each LightKeyCode grid point ((0,2), (2,0), (1,1), (1,2), (2,3))
            // reappears as the Context of the KeyElement at the same position and path in
            // GetKeyLayout. Changing a zone here means changing its twin there.
            return [
                new LightElement(){StartPosition = new Point(602,96),Size=new Size(66,144), Context = new LightKeyCode(LedKeyCode.Scroll,new Point(0,2)),FillColorSizeRate = 1},
                new LightElement(){StartPosition=new Point(452,360),Size=new Size(90,90),GeometryPath= "M22.489 1.435a1.496 1.496 0 0 1 1.107-.248c.374.063.724.267.964.597l5.652 7.778c.243.335.328.737.268 1.116-.06.38-.265.736-.596.976L5.196 29.168A2.5 2.5 0 0 1 1.25 27.13v-9.585a2.5 2.5 0 0 1 1.07-2.051z", Context=new LightKeyCode(LedKeyCode.CustomLed1,new Point(2,0)),FillColorSizeRate = 1},
                new LightElement(){StartPosition=new Point(527,307),Size=new Size(102,78), GeometryPath= "M31.24.5a1.496 1.496 0 0 1 1.495 1.37L32.74 13c0 .414-.168.789-.44 1.06-.27.272-.646.44-1.06.44h-6.103a1.5 1.5 0 0 0-.868.277L9.207 25.46a1.495 1.495 0 0 1-1.11.257 1.495 1.495 0 0 1-.97-.599l-5.608-7.717a1.495 1.495 0 0 1-.269-1.116c.06-.38.265-.736.592-.974L21.418 1.667A6.5 6.5 0 0 1 25.135.5z", Context=new LightKeyCode(LedKeyCode.CustomLed2,new Point(1,1)),FillColorSizeRate = 1},
                new LightElement(){StartPosition=new Point(636,307),Size=new Size(102,78), GeometryPath= "M8.881.5a6.5 6.5 0 0 1 3.697 1.16l19.37 13.44c.34.237.553.588.62.966.07.378-.007.782-.239 1.116l-5.804 8.123c-.24.337-.595.545-.974.608a1.49 1.49 0 0 1-1.112-.255L9.731 14.781a1.5 1.5 0 0 0-.883-.28l-6.645.237a1.495 1.495 0 0 1-1.076-.4c-.28-.26-.46-.626-.477-1.037L.65 2.241A1.496 1.496 0 0 1 2.095.744z",Context = new LightKeyCode(LedKeyCode.CustomLed3,new Point(1,2)),FillColorSizeRate=1},

                new LightElement(){StartPosition=new Point(722,360),Size=new Size(90,90), GeometryPath= "M8.225.977c.373-.064.77.014 1.106.246l19.844 13.77a2.5 2.5 0 0 1 1.075 2.054v10.06a2.5 2.5 0 0 1-3.956 2.032L1.833 11.616a1.495 1.495 0 0 1-.606-.975c-.063-.379.019-.782.258-1.116l5.777-7.951c.24-.33.59-.534.963-.597z", Context=new LightKeyCode(LedKeyCode.CustomLed4,new Point(2,3)),FillColorSizeRate = 1},


                ];
        }

        public Avalonia.Media.Imaging.Bitmap GetLightLayoutImage(CountryCode countryCode, SKUColor skuColor)
        {
            // Parameters are ignored; every SKU color uses Black.png.
            return GetBitmap(new Uri("avares://BELDATIX.Assets/Mouses/PulsefireSagaSeries/Black.png"));
        }

        public ObservableCollection<KeyActionType> GetSupportedKeyActionTypes()
        {
            return new ObservableCollection<KeyActionType>() {
                KeyActionType.Disabled,
                KeyActionType.MouseButton,
                KeyActionType.Media,
                KeyActionType.SystemMapping,
                KeyActionType.Launcher ,
            };
        }
        public ObservableCollection<EffectType> GetSupportSWEffects()
        {
            // Four effects with no Off entry, unlike the Saga Pro's list.
            return [EffectType.Breathing, EffectType.Wave, EffectType.Solid, EffectType.Spray];
        }
        public ObservableCollection<KeyElement> GetKeyLayout(CountryCode countryCode)
        {
            // Four button cards of 278x94 (no BackButton on this model), then five IsUnderImage
            // elements. These copy the light zones' positions, sizes and paths and use the same
            // grid points as Context. For RightButton, the card's left edge is x=1034, so its line
            // starts at (1034,138), runs left to (889,138) and ends at (789,230).
            return [
                CreateKeyElement(new Point(0,307),new Size(278,94),CreateKeyAssignment(MouseKeyCode.LeftButton),true,new GuidePathSegment(){StartPosition= new Point(278,343), CornerPosition= new Point(359,343), EndPosition= new Point(413,280)}),
                CreateKeyElement(new Point(0,527),new Size(278,94),CreateKeyAssignment(MouseKeyCode.MiddleButton),true,new GuidePathSegment(){StartPosition= new Point(278,565),CornerPosition= new Point(359,565), EndPosition= new Point(421,489)}),
                CreateKeyElement(new Point(1034,102),new Size(278,94),CreateKeyAssignment(MouseKeyCode.RightButton),true,new GuidePathSegment(){StartPosition = new Point(1034,138),CornerPosition= new Point(889,138), EndPosition= new Point(789,230)}),
                CreateKeyElement(new Point(1034,307),new Size(278,94),CreateKeyAssignment(MouseKeyCode.ForwardButton),true,new GuidePathSegment(){StartPosition= new Point(1034,343),CornerPosition= new Point(839,343), EndPosition= new Point(637,146)}),
                new KeyElement(){StartPosition=new Point(602,96),Size=new Size(66,144), Context = new Point(0,2),IsUnderImage=true},
                new KeyElement(){StartPosition=new Point(452,360),Size=new Size(90,90),GeometryPath= "M22.489 1.435a1.496 1.496 0 0 1 1.107-.248c.374.063.724.267.964.597l5.652 7.778c.243.335.328.737.268 1.116-.06.38-.265.736-.596.976L5.196 29.168A2.5 2.5 0 0 1 1.25 27.13v-9.585a2.5 2.5 0 0 1 1.07-2.051z", Context=new Point(2,0),IsUnderImage=true},
                new KeyElement(){StartPosition=new Point(527,307),Size=new Size(102,78), GeometryPath= "M31.24.5a1.496 1.496 0 0 1 1.495 1.37L32.74 13c0 .414-.168.789-.44 1.06-.27.272-.646.44-1.06.44h-6.103a1.5 1.5 0 0 0-.868.277L9.207 25.46a1.495 1.495 0 0 1-1.11.257 1.495 1.495 0 0 1-.97-.599l-5.608-7.717a1.495 1.495 0 0 1-.269-1.116c.06-.38.265-.736.592-.974L21.418 1.667A6.5 6.5 0 0 1 25.135.5z", Context=new Point(1,1),IsUnderImage=true},
                new KeyElement(){StartPosition=new Point(636,307),Size=new Size(102,78), GeometryPath= "M8.881.5a6.5 6.5 0 0 1 3.697 1.16l19.37 13.44c.34.237.553.588.62.966.07.378-.007.782-.239 1.116l-5.804 8.123c-.24.337-.595.545-.974.608a1.49 1.49 0 0 1-1.112-.255L9.731 14.781a1.5 1.5 0 0 0-.883-.28l-6.645.237a1.495 1.495 0 0 1-1.076-.4c-.28-.26-.46-.626-.477-1.037L.65 2.241A1.496 1.496 0 0 1 2.095.744z",Context = new Point(1,2),IsUnderImage=true},
                
                new KeyElement(){StartPosition=new Point(722,360),Size=new Size(90,90), GeometryPath= "M8.225.977c.373-.064.77.014 1.106.246l19.844 13.77a2.5 2.5 0 0 1 1.075 2.054v10.06a2.5 2.5 0 0 1-3.956 2.032L1.833 11.616a1.495 1.495 0 0 1-.606-.975c-.063-.379.019-.782.258-1.116l5.777-7.951c.24-.33.59-.534.963-.597z", Context=new Point(2,3),IsUnderImage=true},

                ];

        }

        public Avalonia.Media.Imaging.Bitmap GetKeyLayoutImage(CountryCode countryCode, SKUColor skuColor)
        {
            // Shares the light view's Black.png, so the under-image elements line up with the
            // light zones.
            return GetLightLayoutImage(countryCode, skuColor);
        }

        public ObservableCollection<UniversalPollingRate> GetSupportedPollingRates(bool isDongle)
        {
            // Seven rates, from 125 Hz up to 8 kHz; isDongle is not consulted.
            return [UniversalPollingRate.Rate125Hz, UniversalPollingRate.Rate250Hz, UniversalPollingRate.Rate500Hz, UniversalPollingRate.Rate1KHz, UniversalPollingRate.Rate2KHz, UniversalPollingRate.Rate4KHz,UniversalPollingRate.Rate8KHz];
        }

        public Avalonia.Media.Imaging.Bitmap GetVirtualDemoImage(int height)
        {
            // Unlike the Haste 3, the demo image is RGB.png and not the Black.png used by the
            // layouts.
            return DecodeBitmapFromAsset(new Uri("avares://BELDATIX.Assets/Mouses/PulsefireSagaSeries/RGB.png"), height);
        }
    }

    #endregion

    #region PulsefireSagaProConfiguration

    [PID(0x1073)]
    internal partial class PulsefireSagaProConfiguration : ILightConfiguration, IKeyConfiguration,ISensorConfiguration,IGeneralConfiguration,IInstantPairConfiguration, IWirelessMouseSettingConfiguration
    {
        public bool EnableBlurKeys => false;
        /// <summary>
        /// Both preview properties build a new PreviewProperty on each read. The notification
        /// preview is scaled 1.1 and shifted by (-25,-10); the card preview keeps scale 1 and
        /// shifts by (-10,0).
        /// </summary>
        public PreviewProperty NotificationPreveiwProperty =>  new PreviewProperty() { Scale = 1.1, X = -25, Y = -10 };
        public PreviewProperty CardPreveiwProperty =>  new PreviewProperty() { Scale = 1, X = -10, Y = 0 };
        public ObservableCollection<LightElement> GetLightKeyLayout(CountryCode countryCode)
        {
            // A single scroll-wheel zone at grid point (0,0), which the last KeyElement in
            // GetKeyLayout uses as its Context.
            return [
                new LightElement(){StartPosition=new Point(607,96),Size=new Size(61,144),Context = new LightKeyCode(LedKeyCode.Scroll,new Point(0,0))}
                ];
        }

        public Avalonia.Media.Imaging.Bitmap GetLightLayoutImage(CountryCode countryCode, SKUColor skuColor)
        {
            return GetBitmap(new Uri("avares://BELDATIX.Assets/Mouses/PulsefireSagaProSeries/Black.png"));
        }
        public ObservableCollection<EffectType> GetSupportSWEffects()
        {
            // Seven effects, starting with Off, so lighting can be switched off from this list.
            return [EffectType.Off, EffectType.Breathing, EffectType.Frequency, EffectType.Wave, EffectType.Solid, EffectType.Ripple, EffectType.Spray];
        }
        public ObservableCollection<KeyElement> GetKeyLayout(CountryCode countryCode)
        {
            // Same card size and columns as the Saga. Only four button cards are listed, followed
            // by one under-image element for the scroll zone at grid point (0,0).
            return [
                CreateKeyElement(new Point(0,307),new Size(278,94),CreateKeyAssignment(MouseKeyCode.LeftButton),true,new GuidePathSegment(){StartPosition= new Point(278,343), CornerPosition= new Point(359,343), EndPosition= new Point(423,280)}),
                CreateKeyElement(new Point(0,527),new Size(278,94),CreateKeyAssignment(MouseKeyCode.MiddleButton),true,new GuidePathSegment(){StartPosition= new Point(278,565),CornerPosition= new Point(359,565), EndPosition= new Point(432,493)}),
                CreateKeyElement(new Point(1034,102),new Size(278,94),CreateKeyAssignment(MouseKeyCode.RightButton),true,new GuidePathSegment(){StartPosition = new Point(1034,138),CornerPosition= new Point(889,138), EndPosition= new Point(804,233)}),
                CreateKeyElement(new Point(1034,307),new Size(278,94),CreateKeyAssignment(MouseKeyCode.ForwardButton),true,new GuidePathSegment(){StartPosition= new Point(1034,343),CornerPosition= new Point(839,343), EndPosition= new Point(640,150)}),
                new KeyElement(){StartPosition=new Point(612,90),Size=new Size(61,144),Context=new Point(0,0),IsUnderImage = true}
];
        }

        public Avalonia.Media.Imaging.Bitmap GetKeyLayoutImage(CountryCode countryCode, SKUColor skuColor)
        {
            return GetLightLayoutImage(countryCode, skuColor);
        }

        public ObservableCollection<KeyActionType> GetSupportedKeyActionTypes()
        {
            return new ObservableCollection<KeyActionType>() {
                KeyActionType.Disabled,
                KeyActionType.MouseButton,
                KeyActionType.Media,
                KeyActionType.SystemMapping,
                KeyActionType.Launcher,
            };
        }

        /// <summary>
        /// Wireless model of the series: 1000 to 8000 Hz, with or without the dongle.
        /// </summary>
        public virtual ObservableCollection<UniversalPollingRate> GetSupportedPollingRates(bool isDongle)
        {
            // Declared virtual so the instant-pair subclass can replace it. This base version
            // offers 1 kHz to 8 kHz whatever isDongle is.
            return [UniversalPollingRate.Rate1KHz, UniversalPollingRate.Rate2KHz, UniversalPollingRate.Rate4KHz, UniversalPollingRate.Rate8KHz];
        }

        public Avalonia.Media.Imaging.Bitmap GetVirtualDemoImage(int height)
        {

            // The demo uses the series RGB.png, while the layouts use Black.png.
            return DecodeBitmapFromAsset(new Uri("avares://BELDATIX.Assets/Mouses/PulsefireSagaProSeries/RGB.png"), height);
        }
    }

    #endregion

    #region PulsefireSagaProInstantPairConfiguration

    /// <summary>
    /// Inherits every layout, image, effect and preview setting from the Saga Pro; only the
    /// polling-rate list differs.
    /// </summary>
    [PID(0x10B4)]
    internal class PulsefireSagaProInstantPairConfiguration : PulsefireSagaProConfiguration
    {
        /// <summary>
        /// Overrides the virtual GetSupportedPollingRates of PulsefireSagaProConfiguration.
        /// </summary>
        public override ObservableCollection<UniversalPollingRate> GetSupportedPollingRates(bool isDongle)
        {
            // A single 1 kHz entry, whatever isDongle is.
            return [UniversalPollingRate.Rate1KHz];
        }
    }

    #endregion
}
