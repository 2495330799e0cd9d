/*
 * Configures one wired mouse model for the lighting, button-mapping, sensor and settings pages,
 * using fixed positions and image assets. The scroll wheel is the only lit area, and the buttons
 * appear as callout boxes linked to the product image. Members it leaves out take their interface
 * defaults, such as a single black SKU.
 */
using System.Collections.ObjectModel;
using Avalonia;
using Avalonia.Media.Imaging;
using CommunicationHub;
using Common;

namespace BELDATIX.Configurations.Mouses;

using static BELDATIX.Commons.CommonUtils;
using static Controls.Commons.Extension;
using Common.Lights;
using Controls.Previews.Models;
using Common.Keys;
/// <summary>
/// PanelPairs, DevicePanelInformation and GetPreviewViewModel are not written here; they resolve to
/// the explicit implementations in the wired interface.
/// </summary>
class PulsefireHaste2Configuration:ILightConfiguration,IKeyConfiguration,ISensorConfiguration,IGeneralConfiguration,ISettingConfiguration,IWiredMouseSettingConfiguration
{
    public bool EnableBlurKeys => false;
    
    public ObservableCollection<LightElement> GetLightKeyLayout(CountryCode countryCode)
    {
        return new ObservableCollection<LightElement>
        {
            new()
            {
                // The same rectangle as the last key element, so the lit scroll area lines up with
                // the button layout on the shared image.
                StartPosition = new Point(612, 90),
                Size = new Size(61, 144),
                Context = new LightKeyCode(LedKeyCode.Scroll,new Point(0,0))
            }
        };
    }

    /// <summary>
    /// countryCode is ignored; any colour other than white falls back to the black image.
    /// </summary>
    public Bitmap GetLightLayoutImage(CountryCode countryCode, SKUColor skuColor)
    {
        return skuColor switch
        {
            SKUColor.BlackBlack => GetBitmap(new Uri($"avares://BELDATIX.Assets/Mouses/PulsefireHaste2Series/Black.png")),
            SKUColor.WhiteWhite => GetBitmap(new Uri($"avares://BELDATIX.Assets/Mouses/PulsefireHaste2Series/White.png")),
            _ => GetBitmap(new Uri($"avares://BELDATIX.Assets/Mouses/PulsefireHaste2Series/Black.png"))
        };
    }

    /// <summary>
    /// No hardware effects are declared, so the empty defaults in ILightConfiguration apply.
    /// </summary>
    public ObservableCollection<EffectType> GetSupportSWEffects()
    {
        return
        [
            EffectType.Solid, EffectType.Breathing, EffectType.Rainbow,EffectType.Cycle, EffectType.LineWave,
            EffectType.Draw
        ];
    }

    /// <summary>
    /// Left boxes sit at x 0 and right boxes at x 1034, each 278×94. Each guide path leaves the box
    /// edge, runs level to a corner and ends on the button in the image, for example the left
    /// button goes (278,343)→(359,343)→(423,280). The sixth element has no assignment and is marked
    /// IsUnderImage; it covers the scroll wheel.
    /// </summary>
    public ObservableCollection<KeyElement> GetKeyLayout(CountryCode countryCode)
    {
        var elements= new ObservableCollection<KeyElement>
        {
            CreateKeyElement(new Point(0, 307),new Size(278,94),CreateKeyAssignment(MouseKeyCode.LeftButton), true, new GuidePathSegment{StartPosition = new Point(278, 343),CornerPosition = new Point(359, 343), EndPosition = new Point(423, 280)}),
            CreateKeyElement(new Point(0, 527),new Size(278,94),CreateKeyAssignment(MouseKeyCode.BackButton), true, new GuidePathSegment{StartPosition = new Point(278, 565),CornerPosition = new Point(359, 565), EndPosition = new Point(432, 493)}),
            CreateKeyElement(new Point(1034, 102),new Size(278,94),CreateKeyAssignment(MouseKeyCode.RightButton), true, new GuidePathSegment{StartPosition = new Point(1034, 138),CornerPosition = new Point(889, 138), EndPosition = new Point(804, 233)}),
            CreateKeyElement(new Point(1034, 307),new Size(278,94),CreateKeyAssignment(MouseKeyCode.ForwardButton), true, new GuidePathSegment{StartPosition = new Point(1034, 343),CornerPosition = new Point(839, 343), EndPosition = new Point(645, 150)}),
            CreateKeyElement(new Point(1034, 527),new Size(278,94),CreateKeyAssignment(MouseKeyCode.MiddleButton), true, new GuidePathSegment{StartPosition = new Point(1034, 565),CornerPosition = new Point(889, 565), EndPosition = new Point(640, 315)}),
            new()
            {
                StartPosition = new Point(612, 90),
                Size = new Size(61, 144),
                Context = new Point(0, 0),
                IsUnderImage = true
            }
        };
        return elements;
    }

    /// <summary>
    /// Buttons are drawn on the lighting image, so the same colour fallback applies.
    /// </summary>
    public Bitmap GetKeyLayoutImage(CountryCode countryCode, SKUColor skuColor)
    {
        return GetLightLayoutImage(countryCode, skuColor);
    }

    public ObservableCollection<KeyActionType> GetSupportedKeyActionTypes()
    {
        return [KeyActionType.DpiCycling, KeyActionType.Profile, KeyActionType.KeysAndButtons, KeyActionType.Disabled];
    }
    
    /// <summary>
    /// Seven rates from 125 Hz to 8 kHz, whatever isDongle is. This public method serves
    /// GetSupportedPollingRates for both ISensorConfiguration and ISettingConfiguration, and
    /// replaces the empty default of the latter.
    /// </summary>
    public  ObservableCollection<UniversalPollingRate> GetSupportedPollingRates(bool isDongle)
    {
        return
        [
            UniversalPollingRate.Rate125Hz,
            UniversalPollingRate.Rate250Hz,
            UniversalPollingRate.Rate500Hz,
            UniversalPollingRate.Rate1KHz,
            UniversalPollingRate.Rate2KHz,
            UniversalPollingRate.Rate4KHz,
            UniversalPollingRate.Rate8KHz
        ];
    }
    public Bitmap GetVirtualDemoImage(int height)
    {
        return DecodeBitmapFromAsset(new Uri("avares://BELDATIX.Assets/Mouses/PulsefireHaste2Series/RGB.png"), height);
    }
}
