/*
 * Describes a microphone with lighting for four configuration interfaces: lighting, audio, general
 * and the settings page layout. Every property getter and method builds a new object on each call
 * and no field is kept, so a caller that changes a returned collection does not affect later
 * calls. The lighting layout maps pixel rectangles on the layout image to LedKeyCode values and
 * grid points in a single row (y = 0). The audio light layout reuses nine of those LEDs,
 * CustomLed4 to CustomLed12, with their rectangles moved left to fit the audio image. Images and
 * the mute colour are the same for every SKU and country.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using CommunicationHub;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Common.Lights;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.ViewModels.Audios;
using BELDATIX.ViewModels.Settings;
using BELDATIX.Models.Audio;
using Common;
using static Common.LedKeyCode;
using CommunityToolkit.Mvvm.ComponentModel;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;
using Color = Avalonia.Media.Color;

namespace BELDATIX.Configurations.Microphones;

public class SoloCast2ProConfiguration : ILightConfiguration, IAudioConfiguration, IGeneralConfiguration, ISettingConfiguration
{
    #region IGeneralConfiguration

    public bool EnableBlurKeys => true;

    #endregion

    #region ILightConfiguration

    public bool IsSupportGetPresetMode => true;

    #endregion

    #region IAudioConfiguration

    public bool AudioEngineIsMicOnlyMode => true;

    /// <summary>
    /// Input and output endpoints share the same product id.
    /// </summary>
    public ushort AudioOutputEndpointProductId => 712;

    public ushort AudioInputEndpointProductId => 712;

    public bool AudioFollowsControlMode => false;

    #endregion

    #region ISettingConfiguration

    public Dictionary<PlaceHolder, PanelInformation> PanelPairs
    {
        get
        {
            // Two panels of equal height, 266: Device at UpperLeft (266 wide) and ControlMode at
            // Right (315 wide).
            return new Dictionary<PlaceHolder, PanelInformation>()
            {
                { PlaceHolder.UpperLeft, new PanelInformation{ Panel = Panel.Device, PanelSize = new Size (266, 266) } },
                { PlaceHolder.Right, new PanelInformation{ Panel = Panel.ControlMode, PanelSize = new Size (315, 266) } },
            };
        }
    }

    public DevicePanelInformation DevicePanelInformation
    {
        get
        {
            // The nine rows all have fixed pixel heights that add up to 236
            // (19+9+20+8+72+8+20+60+20), so this part of the panel does not stretch.
            return new DevicePanelInformation
            {
                IsShowHear360 = true,
                IsShowWindowsSoundDevice = true,
                RowDefinitions = new ObservableCollection<RowDefinition>
                {
                    new RowDefinition(){ Height = new GridLength(19) },    //Headphone
                    new RowDefinition(){ Height = new GridLength(9) },     //"Line"
                    new RowDefinition(){ Height = new GridLength(20) },    //Monitor
                    new RowDefinition(){ Height = new GridLength(8) },     //"Line"
                    new RowDefinition(){ Height = new GridLength(72) },    //Cloud
                    new RowDefinition(){ Height = new GridLength(8) },     //"Line"
                    new RowDefinition(){ Height = new GridLength(20) },    //Angle
                    new RowDefinition(){ Height = new GridLength(60) },    //Vol icon
                    new RowDefinition(){ Height = new GridLength(20) },    //Vol icon
                }
            };
        }
    }

    public ObservableCollection<RowDefinition> PreviewRowDefinitions
    {
        get
        {
            // The middle star row takes whatever height is left after the fixed 32 px top row and
            // 360 px bottom row. For example, at a total height of 600 it gets 600 - 32 - 360 =
            // 208.
            return new ObservableCollection<RowDefinition>
            {
                new RowDefinition(){ Height = new GridLength(32) },
                new RowDefinition(){ Height = new GridLength(1, GridUnitType.Star) },
                new RowDefinition(){ Height = new GridLength(360) },
            };
        }
    }

    public ObservableRecipient GetPreviewViewModel(DeviceInformation deviceInfo)
    {
        // Delegates to AudioPreviewViewModel.Create with the given device information, so this
        // model's preview is the audio preview.
        return AudioPreviewViewModel.Create(deviceInfo);
    }

    public ObservableCollection<LightElement> GetLightKeyLayout(CountryCode countryCode)
    {
        // All 15 rectangles share this fill rate and the 95 px height. Only the start point and
        // width differ.
        var fillColorSizeRate = 3.0;
        var height = 95.0;
        // The entries run from left to right across the image. CustomLedN always maps to grid
        // point (N-1, 0), so the three rightmost rectangles (CustomLed1 to CustomLed3) take grid
        // columns 0 to 2. The others take columns 3 to 14, in three groups separated by horizontal
        // gaps. In each group the widths mirror around the middle, for example 88, 93, 99, 103,
        // 111, 103, 99, 93, 88.
        return [
            new LightElement { StartPosition = new Point(223, 1896), Size = new Size(88, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed4, new Point(3, 0)) },
            new LightElement { StartPosition = new Point(313, 1911), Size = new Size(93, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed5, new Point(4, 0)) },
            new LightElement { StartPosition = new Point(410, 1916), Size = new Size(99, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed6, new Point(5, 0)) },
            new LightElement { StartPosition = new Point(512, 1921), Size = new Size(103, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed7, new Point(6, 0)) },
            new LightElement { StartPosition = new Point(617, 1928), Size = new Size(111, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed8, new Point(7, 0)) },
            new LightElement { StartPosition = new Point(730, 1921), Size = new Size(103, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed9, new Point(8, 0)) },
            new LightElement { StartPosition = new Point(836, 1916), Size = new Size(99, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed10, new Point(9, 0)) },
            new LightElement { StartPosition = new Point(938, 1911), Size = new Size(93, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed11, new Point(10, 0)) },
            new LightElement { StartPosition = new Point(1034, 1896), Size = new Size(88, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed12, new Point(11, 0)) },
            new LightElement { StartPosition = new Point(1382, 1874), Size = new Size(98, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed13, new Point(12, 0)) },
            new LightElement { StartPosition = new Point(1484, 1854), Size = new Size(103, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed14, new Point(13, 0)) },
            new LightElement { StartPosition = new Point(1591, 1838), Size = new Size(108, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed15, new Point(14, 0)) },
            new LightElement { StartPosition = new Point(1963, 1838), Size = new Size(108, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed1, new Point(0, 0)) },
            new LightElement { StartPosition = new Point(2076, 1854), Size = new Size(103, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed2, new Point(1, 0)) },
            new LightElement { StartPosition = new Point(2184, 1874), Size = new Size(98, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed3, new Point(2, 0)) },
        ];
    }

    public Bitmap GetLightLayoutImage(CountryCode countryCode, SKUColor skuColor)
    {
        // Both countryCode and skuColor are ignored, so every region and colour gets the Black
        // light image.
        return Extension.GetBitmap(new Uri($"avares://BELDATIX.Assets/Microphones/SoloCast2Pro/Lights_Black.png"));
    }

    public ObservableCollection<EffectType> GetSupportSWEffects()
    {
        // Nine software effects, starting with Off.
        return [ EffectType.Off, EffectType.Solid, EffectType.Breathing, EffectType.Cycle, 
                 EffectType.Wave, EffectType.Reactive, EffectType.Ripple, EffectType.Meteor, EffectType.Rain ];
    }

    public ObservableCollection<EffectType> GetSupportHWEffects()
    {
        // Cycle, Rain and Wave also appear in the software list. The two EFFECT_ID_KM entries
        // appear only here, as hardware effects.
        return [ EffectType.Cycle, EffectType.Rain, EffectType.Wave, EffectType.EFFECT_ID_KM_LIGHT_SPEED_BLUE, EffectType.EFFECT_ID_KM_LIGHT_RUNNING_WATER ];
    }

    public Bitmap GetAudioLayoutImage(SKUColor colorCode)
    {
        // The colour code is ignored, and the Black audio image is always returned.
        return Extension.GetBitmap(new Uri($"avares://BELDATIX.Assets/Microphones/SoloCast2Pro/Audios_Black.png"));
    }

    public ObservableCollection<LightElement> GetAudioLightLayout()
    {
        var fillColorSizeRate = 3.0;
        var height = 95.0;
        // These are the same LEDs, grid points and widths as CustomLed4 to CustomLed12 in
        // GetLightKeyLayout. The start X values are about 220 px smaller, for example 223 becomes
        // 3 and 1034 becomes 813.
        return
            [
                new LightElement { StartPosition = new Point(3, 1896), Size = new Size(88, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed4, new Point(3, 0)) },
                new LightElement { StartPosition = new Point(92, 1911), Size = new Size(93, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed5, new Point(4, 0)) },
                new LightElement { StartPosition = new Point(188, 1916), Size = new Size(99, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed6, new Point(5, 0)) },
                new LightElement { StartPosition = new Point(291, 1912), Size = new Size(103, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed7, new Point(6, 0)) },
                new LightElement { StartPosition = new Point(397, 1928), Size = new Size(111, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed8, new Point(7, 0)) },
                new LightElement { StartPosition = new Point(509, 1921), Size = new Size(103, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed9, new Point(8, 0)) },
                new LightElement { StartPosition = new Point(615, 1916), Size = new Size(99, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed10, new Point(9, 0)) },
                new LightElement { StartPosition = new Point(717, 1911), Size = new Size(93, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed11, new Point(10, 0)) },
                new LightElement { StartPosition = new Point(813, 1896), Size = new Size(88, height), FillColorSizeRate = fillColorSizeRate, Context = new LightKeyCode(LedKeyCode.CustomLed12, new Point(11, 0)) },
            ];
    }

    public Dictionary<EqualizerType, ObservableCollection<int>> GetSupportedEqualizerGainRanges()
    {
        // This is the same table as the non-Pro model: only the two input equalizer types, each
        // with gain steps 8, 4, 0, -4, -8.
        return new Dictionary<EqualizerType, ObservableCollection<int>>()
        {
            { EqualizerType.InputSimple, new ObservableCollection<int>() { 8, 4, 0,-4, -8 } },
            { EqualizerType.InputParametric, new ObservableCollection<int>() { 8, 4, 0,-4, -8 } },
        };
    }

    public Bitmap GetVirtualDemoImage(int height)
    {
        // The height argument is passed unchanged to the asset decoder.
        return CommonUtils.DecodeBitmapFromAsset(new Uri($"avares://BELDATIX.Assets/Microphones/SoloCast2Pro/RGB.png"), height);
    }

    public Color GetMuteIndicatorColor(SKUColor colorCode)
    {
        // Returns red for every SKU colour.
        return Color.FromRgb(255, 0, 0);
    }

    #endregion
}
