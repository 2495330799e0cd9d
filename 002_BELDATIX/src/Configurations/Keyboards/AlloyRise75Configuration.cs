/*
 * Maps a keyboard country code to the images, key grids and lighting effects shown for this
 * keyboard model. Country codes fall into three layout groups, 87, 88 and 91 keys, which Is88Key
 * and Is91Key decide. Every code outside the 88 and 91 groups, including unlisted ones, is treated
 * as the 87 group. The light image picks a picture per country. The key image and both layout
 * builders pick only by group, so the two image methods and the two layout methods should agree on
 * which group a code belongs to.
 */
using System;
using System.Collections.ObjectModel;
using Avalonia.Media.Imaging;
using BELDATIX.Common.Lights;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Previews.Models;

namespace BELDATIX.Configurations.Keyboards;

public partial class AlloyRise75Configuration : ILightConfiguration, IKeyConfiguration, IGeneralConfiguration
{
    /// <summary>
    /// Always false for this model; no branch here reads it.
    /// </summary>
    public bool EnableBlurKeys => false;

    /// <summary>
    /// Membership test for the 88-key group. KEY_89_BR is deliberately in this list, so Brazil gets
    /// the 88 key image and the 88 layouts even though its light image is BR_89_LIGHT.png.
    /// </summary>
    private static bool Is88Key(CommunicationHub.CountryCode countryCode)
    {
        return countryCode
            is CommunicationHub.CountryCode.KEY_88_UK
            or CommunicationHub.CountryCode.KEY_88_LA
            or CommunicationHub.CountryCode.KEY_88_DE
            or CommunicationHub.CountryCode.KEY_88_NO
            or CommunicationHub.CountryCode.KEY_88_FR
            or CommunicationHub.CountryCode.KEY_89_BR
            or CommunicationHub.CountryCode.KEY_88_SWISS
            or CommunicationHub.CountryCode.KEY_88_TU
            or CommunicationHub.CountryCode.KEY_88_ES;
    }

    /// <summary>
    /// Only the Japanese code forms the 91-key group.
    /// </summary>
    private static bool Is91Key(CommunicationHub.CountryCode countryCode)
    {
        return countryCode is CommunicationHub.CountryCode.KEY_91_JP;
    }

    public Bitmap? GetLightLayoutImage(CommunicationHub.CountryCode countryCode, CommunicationHub.SKUColor skuColor)
    {
        // One light image per listed country. Any other code falls back to the US 87 image,
        // matching the 87 fallback used by the layout methods.
        var uri = countryCode switch
        {
            CommunicationHub.CountryCode.KEY_87_US => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75/US_87_LIGHT.png"),
            CommunicationHub.CountryCode.KEY_87_RU => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75/RU_87_LIGHT.png"),
            CommunicationHub.CountryCode.KEY_87_KR => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75/KR_87_LIGHT.png"),
            CommunicationHub.CountryCode.KEY_87_TW => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75/TW_87_LIGHT.png"),
            CommunicationHub.CountryCode.KEY_87_TH => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75/TH_87_LIGHT.png"),
            CommunicationHub.CountryCode.KEY_87_AE => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75/AR_87_LIGHT.png"),
            CommunicationHub.CountryCode.KEY_88_UK => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75/UK_88_LIGHT.png"),
            CommunicationHub.CountryCode.KEY_88_LA => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75/LA_88_LIGHT.png"),
            CommunicationHub.CountryCode.KEY_88_DE => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75/DE_88_LIGHT.png"),
            CommunicationHub.CountryCode.KEY_88_NO => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75/NO_88_LIGHT.png"),
            CommunicationHub.CountryCode.KEY_88_FR => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75/FR_88_LIGHT.png"),
            CommunicationHub.CountryCode.KEY_89_BR => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75/BR_89_LIGHT.png"),
            CommunicationHub.CountryCode.KEY_88_SWISS => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75/SW_88_LIGHT.png"),
            CommunicationHub.CountryCode.KEY_88_TU => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75/TU_88_LIGHT.png"),
            CommunicationHub.CountryCode.KEY_88_ES => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75/ES_88_LIGHT.png"),
            CommunicationHub.CountryCode.KEY_91_JP => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75/JP_91_LIGHT.png"),
            _ => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75/US_87_LIGHT.png")
        };

        // The result is nullable, so callers must handle a missing bitmap.
        return uri.GetBitmap();
    }

    public Bitmap? GetKeyLayoutImage(CommunicationHub.CountryCode countryCode, CommunicationHub.SKUColor skuColor)
    {
        // Only three key images exist, one per layout group. The groups here repeat the lists in
        // Is88Key and Is91Key, so adding a country means updating both places.
        var uri = countryCode switch
        {
            CommunicationHub.CountryCode.KEY_87_US or
                CommunicationHub.CountryCode.KEY_87_RU or
                CommunicationHub.CountryCode.KEY_87_KR or
                CommunicationHub.CountryCode.KEY_87_TW or
                CommunicationHub.CountryCode.KEY_87_TH or
                CommunicationHub.CountryCode.KEY_87_AE => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75/KEY_87.png"),
            CommunicationHub.CountryCode.KEY_88_UK or
                CommunicationHub.CountryCode.KEY_88_LA or
                CommunicationHub.CountryCode.KEY_88_DE or
                CommunicationHub.CountryCode.KEY_88_NO or
                CommunicationHub.CountryCode.KEY_88_FR or
                CommunicationHub.CountryCode.KEY_89_BR or
                CommunicationHub.CountryCode.KEY_88_SWISS or
                CommunicationHub.CountryCode.KEY_88_TU or
                CommunicationHub.CountryCode.KEY_88_ES => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75/KEY_88.png"),
            CommunicationHub.CountryCode.KEY_91_JP => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75/KEY_91.png"),
            _ => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75/KEY_87.png")
        };

        return uri.GetBitmap();
    }

    public ObservableCollection<EffectType> GetSupportSWEffects()
    {
        // The collection expression builds a new collection on every call, so a caller that edits
        // the returned list does not change what later calls return.
        return [EffectType.Perlin, EffectType.Glow, EffectType.Ripple, EffectType.Wheel, EffectType.Snow, EffectType.Rolling,
            EffectType.Morph, EffectType.Thunder, EffectType.Starlight];
    }

    /// <summary>
    /// Starts with an empty collection and lets exactly one builder fill it. The builder is chosen
    /// by the same group tests as the key layout, so the lights and keys for one code come from the
    /// same group.
    /// </summary>
    public ObservableCollection<LightElement> GetLightKeyLayout(CommunicationHub.CountryCode countryCode)
    {
        var lights = new ObservableCollection<LightElement>();

        // The 88 test runs before the 91 test. Because the two groups share no codes, the order
        // does not change the result. Anything matching neither group, for example an unknown
        // code, gets the 87 light layout.
        if (Is88Key(countryCode))
        {
            Layout88Light(ref lights);
        }
        else if (Is91Key(countryCode))
        {
            Layout91Light(ref lights);
        }
        else
        {
            Layout87Light(ref lights);
        }

        return lights;
    }

    /// <summary>
    /// Same group dispatch as GetLightKeyLayout, but the country code is also passed to the
    /// builder. Within one group the key builder may therefore differ per country, for example
    /// KEY_88_DE versus KEY_88_UK, while the light builder cannot.
    /// </summary>
    public ObservableCollection<KeyElement> GetKeyLayout(CommunicationHub.CountryCode countryCode)
    {
        var keys = new ObservableCollection<KeyElement>();

        if (Is88Key(countryCode))
        {
            Layout88Key(ref keys, countryCode);
        }
        else if (Is91Key(countryCode))
        {
            Layout91Key(ref keys, countryCode);
        }
        else
        {
            Layout87Key(ref keys, countryCode);
        }

        return keys;
    }
}
