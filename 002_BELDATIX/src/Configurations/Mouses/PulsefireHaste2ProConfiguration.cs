/*
 * Configures the wireless variant of the same mouse family. Its lighting, button layout and demo
 * image match the wired configuration, and it adds a silver-black image, the Starlight effect,
 * preview placement values and a narrower polling range. Its settings page comes from
 * IWirelessMouseSettingConfiguration, so the left column also shows a low-power alert panel.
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
/// Settings-page members come from the explicit implementations in the wireless interface.
/// GetSupportedPollingRates is virtual, so a subclass override is reached through
/// ISensorConfiguration and ISettingConfiguration alike.
/// </summary>
class PulsefireHaste2ProConfiguration:ILightConfiguration,IKeyConfiguration,ISensorConfiguration,IGeneralConfiguration, IWirelessMouseSettingConfiguration, IInstantPairConfiguration
{
    public bool EnableBlurKeys => false;
    /// <summary>
    /// A new PreviewProperty is built on every read, with scale 1.1 and offset (-25, -10).
    /// </summary>
    public PreviewProperty NotificationPreveiwProperty => new PreviewProperty{Scale = 1.1, X = -25, Y = -10};
    /// <summary>
    /// 0-10 evaluates to -10, which gives offset (-10, 0) at unit scale.
    /// </summary>
    public PreviewProperty CardPreveiwProperty => new PreviewProperty{Scale = 1, X = 0-10, Y = 0};
    
    public ObservableCollection<LightElement> GetLightKeyLayout(CountryCode countryCode)
    {
        return new ObservableCollection<LightElement>
        {
            new()
            {
                // The same scroll-wheel rectangle as the wired model and as the last key element
                // below.
                StartPosition = new Point(612, 90),
                Size = new Size(61, 144),
                Context = new LightKeyCode(LedKeyCode.Scroll,new Point(0,0))
            }
        };
    }

    /// <summary>
    /// Only SilverBlack reads from the Pro asset folder; black, white and any other value reuse the
    /// shared series images, with black as the fallback. countryCode is unused.
    /// </summary>
    public Bitmap GetLightLayoutImage(CountryCode countryCode, SKUColor skuColor)
    {
        return skuColor switch
        {
            SKUColor.BlackBlack =>  GetBitmap(new Uri($"avares://BELDATIX.Assets/Mouses/PulsefireHaste2Series/Black.png")),
            SKUColor.WhiteWhite =>  GetBitmap(new Uri($"avares://BELDATIX.Assets/Mouses/PulsefireHaste2Series/White.png")),
            SKUColor.SilverBlack =>  GetBitmap(new Uri($"avares://BELDATIX.Assets/Mouses/PulsefireHaste2ProSeries/SilverBlack.png")),
            _ =>  GetBitmap(new Uri($"avares://BELDATIX.Assets/Mouses/PulsefireHaste2Series/Black.png"))
        };
    }

    /// <summary>
    /// Starlight is offered here but not in the wired configuration.
    /// </summary>
    public ObservableCollection<EffectType> GetSupportSWEffects()
    {
        return
        [
            EffectType.Solid, EffectType.Breathing, EffectType.Rainbow, EffectType.Cycle, EffectType.Starlight,
            EffectType.LineWave,
            EffectType.Draw
        ];
    }

    /// <summary>
    /// The same coordinates as the wired model: five 278×94 callouts with guide paths, plus the
    /// unassigned scroll-wheel region.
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
    /// Key images follow the lighting image, so SilverBlack gets its own image here as well.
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
    /// Wireless model: 1000 to 8000 Hz, with or without the dongle.
    /// </summary>
    public virtual ObservableCollection<CommunicationHub.UniversalPollingRate> GetSupportedPollingRates(bool isDongle) =>
        [
            CommunicationHub.UniversalPollingRate.Rate1KHz,
            CommunicationHub.UniversalPollingRate.Rate2KHz,
            CommunicationHub.UniversalPollingRate.Rate4KHz,
            CommunicationHub.UniversalPollingRate.Rate8KHz,
        ];

    /// <summary>
    /// The same demo asset as the wired model, passed the requested height.
    /// </summary>
    public Bitmap GetVirtualDemoImage(int height)
    {
        return DecodeBitmapFromAsset(new Uri("avares://BELDATIX.Assets/Mouses/PulsefireHaste2Series/RGB.png"), height);
    }
}
