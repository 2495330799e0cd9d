/*
 * Holds static lookup tables for products and their colour variants. SKUOptions maps each SKUColor
 * to a display name and a one-stop solid colour read from application resources. ProductLinks maps
 * products to store page addresses, a private launch-date table drives the new and launched
 * checks, and FeaturedTarget lists products in written order, repeats included. The dictionaries
 * are built once when the class is first touched and are wrapped read-only, so callers cannot add
 * or replace entries. The helper methods only read these tables and change no state.
 */
using Avalonia.Media;
using Avalonia.Platform;
using CommunicationHub;
using BELDATIX.Controls.Colors;
using System;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BELDATIX.Commons;

/// <summary>
/// Static fields are initialised in the order they are written, so SKUOptions, and with it every
/// resource lookup in FromResource, runs before the link and date tables are built.
/// </summary>
public static class VirtualProductResources
{
    /// <summary>
    /// Each entry repeats its key inside SKUOption and pairs it with a display name and a solid
    /// ColorItem with one stop. Display names are not unique: several variants show as Black or
    /// Blue. Some names also differ from the enum name, such as Adaptive shown as Brown and Gray as
    /// Graphite, so look variants up by SKUColor, never by name. Colours are read once, when the
    /// class initialises. If Application.Current or a resource key is missing at that moment, the
    /// entry is built with the default Color and the table is not rebuilt later.
    /// </summary>
    public static readonly ReadOnlyDictionary<SKUColor, SKUOption> SKUOptions = new(new Dictionary<SKUColor, SKUOption>
    {
        [SKUColor.Unknown] = new SKUOption(SKUColor.Unknown, "Unknown", new ColorItem(ColorType.Solid, FromResource("DummyColor"))),
        [SKUColor.Adaptive] = new SKUOption(SKUColor.Adaptive, "Brown", new ColorItem(ColorType.Solid, FromResource("AdaptiveColorV31"))),
        [SKUColor.Aqua] = new SKUOption(SKUColor.Aqua, "Aqua", new ColorItem(ColorType.Solid, FromResource("AquaColor"))),
        [SKUColor.Azure] = new SKUOption(SKUColor.Azure, "Azure", new ColorItem(ColorType.Solid, FromResource("AzureColor"))),
        [SKUColor.Beige] = new SKUOption(SKUColor.Beige, "Beige", new ColorItem(ColorType.Solid, FromResource("BeigeColor"))),
        [SKUColor.BlackBlack] = new SKUOption(SKUColor.BlackBlack, "Black", new ColorItem(ColorType.Solid, FromResource("BlackColorV31"))),
        [SKUColor.Blue] = new SKUOption(SKUColor.Blue, "Blue", new ColorItem(ColorType.Solid, FromResource("BlueColor"))),
        [SKUColor.Bronze] = new SKUOption(SKUColor.Bronze, "Bronze", new ColorItem(ColorType.Solid, FromResource("BronzeColor"))),
        [SKUColor.Gold] = new SKUOption(SKUColor.Gold, "Gold", new ColorItem(ColorType.Solid, FromResource("GoldColor"))),
        [SKUColor.Gray] = new SKUOption(SKUColor.Gray, "Graphite", new ColorItem(ColorType.Solid, FromResource("GrayColor"))),
        [SKUColor.Green] = new SKUOption(SKUColor.Green, "Green", new ColorItem(ColorType.Solid, FromResource("GreenColor"))),
        [SKUColor.Magenta] = new SKUOption(SKUColor.Magenta, "Magenta", new ColorItem(ColorType.Solid, FromResource("MagentaColor"))),
        [SKUColor.Olive] = new SKUOption(SKUColor.Olive, "Olive", new ColorItem(ColorType.Solid, FromResource("OliveColor"))),
        [SKUColor.Orange] = new SKUOption(SKUColor.Orange, "Orange", new ColorItem(ColorType.Solid, FromResource("OrangeColor"))),
        [SKUColor.Pink] = new SKUOption(SKUColor.Pink, "Pink", new ColorItem(ColorType.Solid, FromResource("PinkColor"))),
        [SKUColor.PurplePurple] = new SKUOption(SKUColor.PurplePurple, "Purple", new ColorItem(ColorType.Solid, FromResource("PurpleColor"))),
        [SKUColor.Red] = new SKUOption(SKUColor.Red, "Red", new ColorItem(ColorType.Solid, FromResource("RedColor"))),
        [SKUColor.Silver] = new SKUOption(SKUColor.Silver, "Silver", new ColorItem(ColorType.Solid, FromResource("SilverColor"))),
        [SKUColor.Slate] = new SKUOption(SKUColor.Slate, "Slate", new ColorItem(ColorType.Solid, FromResource("SlateColor"))),
        [SKUColor.WhiteWhite] = new SKUOption(SKUColor.WhiteWhite, "White", new ColorItem(ColorType.Solid, FromResource("WhiteColorV31"))),
        [SKUColor.Yellow] = new SKUOption(SKUColor.Yellow, "Yellow", new ColorItem(ColorType.Solid, FromResource("YellowColor"))),

        [SKUColor.EclipseBlack] = new SKUOption(SKUColor.EclipseBlack, "Black", new ColorItem(ColorType.Solid, FromResource("EclipseBlackColor"))),
        [SKUColor.EclipseRed] = new SKUOption(SKUColor.EclipseRed, "Red", new ColorItem(ColorType.Solid, FromResource("EclipseRedColor"))),
        [SKUColor.EclipseBlue] = new SKUOption(SKUColor.EclipseBlue, "Blue", new ColorItem(ColorType.Solid, FromResource("EclipseBlueColor"))),

        [SKUColor.SunsetOrange] = new SKUOption(SKUColor.SunsetOrange, "Orange", new ColorItem(ColorType.Solid, FromResource("SunsetOrangeColor"))),
        [SKUColor.SunsetOrange1] = new SKUOption(SKUColor.SunsetOrange1, "Orange", new ColorItem(ColorType.Solid, FromResource("SunsetOrange1Color"))),
        [SKUColor.SunsetYellow] = new SKUOption(SKUColor.SunsetYellow, "Yellow", new ColorItem(ColorType.Solid, FromResource("SunsetYellowColor"))),
        [SKUColor.SunsetPink] = new SKUOption(SKUColor.SunsetPink, "Pink", new ColorItem(ColorType.Solid, FromResource("SunsetPinkColor"))),

        [SKUColor.MercuryMagenta] = new SKUOption(SKUColor.MercuryMagenta, "Magenta", new ColorItem(ColorType.Solid, FromResource("MercuryMagentaColor"))),
        [SKUColor.MercuryGray] = new SKUOption(SKUColor.MercuryGray, "Gray", new ColorItem(ColorType.Solid, FromResource("MercuryGrayColor"))),
        [SKUColor.MercurySilver] = new SKUOption(SKUColor.MercurySilver, "Silver", new ColorItem(ColorType.Solid, FromResource("MercurySilverColor"))),
        [SKUColor.MercuryRed] = new SKUOption(SKUColor.MercuryRed, "Red", new ColorItem(ColorType.Solid, FromResource("MercuryRedColor"))),

        [SKUColor.StellarIndigo] = new SKUOption(SKUColor.StellarIndigo, "Indigo", new ColorItem(ColorType.Solid, FromResource("StellarIndigoColor"))),
        [SKUColor.StellarPurple] = new SKUOption(SKUColor.StellarPurple, "Purple", new ColorItem(ColorType.Solid, FromResource("StellarPurpleColor"))),
        [SKUColor.StellarBlue] = new SKUOption(SKUColor.StellarBlue, "Blue", new ColorItem(ColorType.Solid, FromResource("StellarBlueColor"))),

        [SKUColor.CosmicPurple] = new SKUOption(SKUColor.CosmicPurple, "Purple", new ColorItem(ColorType.Solid, FromResource("CosmicPurpleColor"))),
        [SKUColor.CosmicSilver] = new SKUOption(SKUColor.CosmicSilver, "Silver", new ColorItem(ColorType.Solid, FromResource("CosmicSilverColor"))),
        [SKUColor.CosmicBlack] = new SKUOption(SKUColor.CosmicBlack, "Black", new ColorItem(ColorType.Solid, FromResource("CosmicBlackColor"))),
        [SKUColor.CosmicRed] = new SKUOption(SKUColor.CosmicRed, "Red", new ColorItem(ColorType.Solid, FromResource("CosmicRedColor"))),

        [SKUColor.LunarGray] = new SKUOption(SKUColor.LunarGray, "Gray", new ColorItem(ColorType.Solid, FromResource("LunarGrayColor"))),
        [SKUColor.LunarGreen] = new SKUOption(SKUColor.LunarGreen, "Green", new ColorItem(ColorType.Solid, FromResource("LunarGreenColor"))),
        [SKUColor.LunarOlive] = new SKUOption(SKUColor.LunarOlive, "Olive", new ColorItem(ColorType.Solid, FromResource("LunarOliveColor"))),
        [SKUColor.LunarRed] = new SKUOption(SKUColor.LunarRed, "Red", new ColorItem(ColorType.Solid, FromResource("LunarRedColor"))),

        [SKUColor.JupyterYellow] = new SKUOption(SKUColor.JupyterYellow, "Yellow", new ColorItem(ColorType.Solid, FromResource("JupyterYellowColor"))),
        [SKUColor.JupyterWhite] = new SKUOption(SKUColor.JupyterWhite, "White", new ColorItem(ColorType.Solid, FromResource("JupyterWhiteColor"))),
        [SKUColor.JupyterGray] = new SKUOption(SKUColor.JupyterGray, "Gray", new ColorItem(ColorType.Solid, FromResource("JupyterGrayColor"))),
        [SKUColor.JupyterBlack] = new SKUOption(SKUColor.JupyterBlack, "Black", new ColorItem(ColorType.Solid, FromResource("JupyterBlackColor"))),

        [SKUColor.GalaxyRose] = new SKUOption(SKUColor.GalaxyRose, "Rose", new ColorItem(ColorType.Solid, FromResource("GalaxyRoseColor"))),
        [SKUColor.GalaxyWhite] = new SKUOption(SKUColor.GalaxyWhite, "White", new ColorItem(ColorType.Solid, FromResource("GalaxyWhiteColor"))),
        [SKUColor.GalaxyBlue] = new SKUOption(SKUColor.GalaxyBlue, "Blue", new ColorItem(ColorType.Solid, FromResource("GalaxyBlueColor"))),
        [SKUColor.GalaxyBlack] = new SKUOption(SKUColor.GalaxyBlack, "Black", new ColorItem(ColorType.Solid, FromResource("GalaxyBlackColor"))),

        [SKUColor.SpectrumRed] = new SKUOption(SKUColor.SpectrumRed, "Red", new ColorItem(ColorType.Solid, FromResource("SpectrumRedColor"))),
        [SKUColor.SpectrumOrange] = new SKUOption(SKUColor.SpectrumOrange, "Orange", new ColorItem(ColorType.Solid, FromResource("SpectrumOrangeColor"))),
        [SKUColor.SpectrumYellow] = new SKUOption(SKUColor.SpectrumYellow, "Yellow", new ColorItem(ColorType.Solid, FromResource("SpectrumYellowColor"))),
        [SKUColor.SpectrumGreen] = new SKUOption(SKUColor.SpectrumGreen, "Green", new ColorItem(ColorType.Solid, FromResource("SpectrumGreenColor"))),
        [SKUColor.SpectrumBlue] = new SKUOption(SKUColor.SpectrumBlue, "Blue", new ColorItem(ColorType.Solid, FromResource("SpectrumBlueColor"))),
        [SKUColor.SpectrumAzure] = new SKUOption(SKUColor.SpectrumAzure, "Azure", new ColorItem(ColorType.Solid, FromResource("SpectrumAzureColor"))),
        [SKUColor.SpectrumPurple] = new SKUOption(SKUColor.SpectrumPurple, "Purple", new ColorItem(ColorType.Solid, FromResource("SpectrumPurpleColor"))),
        [SKUColor.SpectrumBlack] = new SKUOption(SKUColor.SpectrumBlack, "Black", new ColorItem(ColorType.Solid, FromResource("SpectrumBlackColor"))),

        [SKUColor.EmberRuby] = new SKUOption(SKUColor.EmberRuby, "Red", new ColorItem(ColorType.Solid, FromResource("EmberRubyColor"))),
        [SKUColor.EmberCitrine] = new SKUOption(SKUColor.EmberCitrine, "Yellow", new ColorItem(ColorType.Solid, FromResource("EmberCitrineColor"))),
        [SKUColor.EmberPink] = new SKUOption(SKUColor.EmberPink, "Pink", new ColorItem(ColorType.Solid, FromResource("EmberPinkColor"))),
        [SKUColor.EmberBlack] = new SKUOption(SKUColor.EmberBlack, "Black", new ColorItem(ColorType.Solid, FromResource("EmberBlackColor"))),

        [SKUColor.HaloWhite] = new SKUOption(SKUColor.HaloWhite, "White", new ColorItem(ColorType.Solid, FromResource("HaloWhiteColor"))),
        [SKUColor.HaloBlue] = new SKUOption(SKUColor.HaloBlue, "Blue", new ColorItem(ColorType.Solid, FromResource("HaloBlueColor"))),
        [SKUColor.HaloOrange] = new SKUOption(SKUColor.HaloOrange, "Orange", new ColorItem(ColorType.Solid, FromResource("HaloOrangeColor"))),
        [SKUColor.HaloBlack] = new SKUOption(SKUColor.HaloBlack, "Black", new ColorItem(ColorType.Solid, FromResource("HaloBlackColor"))),

        [SKUColor.QuantumViolet] = new SKUOption(SKUColor.QuantumViolet, "Violet", new ColorItem(ColorType.Solid, FromResource("QuantumVioletColor"))),
        [SKUColor.QuantumWhite] = new SKUOption(SKUColor.QuantumWhite, "White", new ColorItem(ColorType.Solid, FromResource("QuantumWhiteColor"))),
        [SKUColor.QuantumBlue] = new SKUOption(SKUColor.QuantumBlue, "Blue", new ColorItem(ColorType.Solid, FromResource("QuantumBlueColor"))),
        [SKUColor.QuantumBlack] = new SKUOption(SKUColor.QuantumBlack, "Black", new ColorItem(ColorType.Solid, FromResource("QuantumBlackColor"))),

        [SKUColor.NetfireGray] = new SKUOption(SKUColor.NetfireGray, "Gray", new ColorItem(ColorType.Solid, FromResource("NetfireGrayColor"))),
        [SKUColor.NetfireTeal] = new SKUOption(SKUColor.NetfireTeal, "Teal", new ColorItem(ColorType.Solid, FromResource("NetfireTealColor"))),
        [SKUColor.NetfireBlue] = new SKUOption(SKUColor.NetfireBlue, "Blue", new ColorItem(ColorType.Solid, FromResource("NetfireBlueColor"))),
        [SKUColor.NetfireBlack] = new SKUOption(SKUColor.NetfireBlack, "Black", new ColorItem(ColorType.Solid, FromResource("NetfireBlackColor"))),

        [SKUColor.EmpyrianCrimson] = new SKUOption(SKUColor.EmpyrianCrimson, "Red", new ColorItem(ColorType.Solid, FromResource("EmpyrianCrimsonColor"))),
        [SKUColor.EmpyrianGold] = new SKUOption(SKUColor.EmpyrianGold, "Yellow", new ColorItem(ColorType.Solid, FromResource("EmpyrianGoldColor"))),
        [SKUColor.EmpyrianAzure] = new SKUOption(SKUColor.EmpyrianAzure, "Blue", new ColorItem(ColorType.Solid, FromResource("EmpyrianAzureColor"))),
        [SKUColor.EmpyrianBlack] = new SKUOption(SKUColor.EmpyrianBlack, "Black", new ColorItem(ColorType.Solid, FromResource("EmpyrianBlackColor"))),

        [SKUColor.SolarFlareOrange] = new SKUOption(SKUColor.SolarFlareOrange, "Orange", new ColorItem(ColorType.Solid, FromResource("SolarFlareOrangeColor"))),
        [SKUColor.SolarFlareBlue] = new SKUOption(SKUColor.SolarFlareBlue, "Blue", new ColorItem(ColorType.Solid, FromResource("SolarFlareBlueColor"))),

        [SKUColor.AstroSilver] = new SKUOption(SKUColor.AstroSilver, "Silver", new ColorItem(ColorType.Solid, FromResource("AstroSilverColor"))),
        [SKUColor.AstroWhite] = new SKUOption(SKUColor.AstroWhite, "White", new ColorItem(ColorType.Solid, FromResource("AstroWhiteColor"))),
        [SKUColor.AstroBlue] = new SKUOption(SKUColor.AstroBlue, "Blue", new ColorItem(ColorType.Solid, FromResource("AstroBlueColor"))),
        [SKUColor.AstroBlack] = new SKUOption(SKUColor.AstroBlack, "Black", new ColorItem(ColorType.Solid, FromResource("AstroBlackColor"))),

        [SKUColor.AetherBlack] = new SKUOption(SKUColor.AetherBlack, "Black", new ColorItem(ColorType.Solid, FromResource("AetherBlackColor"))),
        [SKUColor.AetherRed] = new SKUOption(SKUColor.AetherRed, "Red", new ColorItem(ColorType.Solid, FromResource("AetherRedColor"))),
        [SKUColor.AetherBlue] = new SKUOption(SKUColor.AetherBlue, "Blue", new ColorItem(ColorType.Solid, FromResource("AetherBlueColor"))),
        [SKUColor.AetherWhite] = new SKUOption(SKUColor.AetherWhite, "White", new ColorItem(ColorType.Solid, FromResource("AetherWhiteColor"))),
    });

    /// <summary>
    /// The table is filled with indexer assignments, so a product listed on several lines does not
    /// throw. Each assignment replaces the previous one, and the product ends with the address on
    /// its last line, even where earlier lines held a different page. Products with no line are
    /// absent, so a lookup needs TryGetValue or a similar guard to avoid KeyNotFoundException.
    /// </summary>
    public static readonly ReadOnlyDictionary<Products, string> ProductLinks = new(new Dictionary<Products, string>
    {
        [Products.AlloyOriginsCore] = "https://store.example/products/selvitec-alloy-origins-core",
        [Products.AlloyOriginsCore] = "https://store.example/products/selvitec-alloy-origins-core-tkl",
        [Products.PulsefireCore] = "https://store.example/products/selvitec-pulsefire-core",
        [Products.PulsefireHaste2Mini] = "https://store.example/products/selvitec-pulsefire-haste-2-mini",
        [Products.PulsefireHaste2] = "https://store.example/products/selvitec-pulsefire-haste-2",
        [Products.QuadCast2] = "https://store.example/products/selvitec-quadcast-2",
        [Products.SelviTecThumbGripCore] = "https://store.example/products/selvitec-thumbgrips-core",
        [Products.CloudAlphaS] = "https://store.example/products/selvitec-cloud-alpha-s",
        [Products.SelviTecCloudAlpha] = "https://store.example/products/selvitec-cloud-alpha",
        [Products.CloudIII] = "https://store.example/products/selvitec-cloud-iii-gaming-headset",
        [Products.PulsefireCore] = "https://store.example/products/selvitec-pulsefire-core",
        [Products.AlloyOriginsCore] = "https://store.example/products/selvitec-alloy-origins-core",
        [Products.CloudIIISWireless] = "https://store.example/products/selvitec-cloud-iii-s",
        [Products.PulsefireHaste2Mini] = "https://store.example/products/selvitec-pulsefire-haste-2-mini",
        [Products.AlloyOriginsCore] = "https://store.example/products/selvitec-alloy-origins-core-tkl",
        [Products.PulsefireHaste2] = "https://store.example/products/selvitec-pulsefire-haste-2",
        [Products.SelviTecCloudStinger2Core] = "https://store.example/products/selvitec-cloud-stinger-2-core",
        [Products.SelviTecCloudIIIClassic] = "https://store.example/products/selvitec-cloud-iii-classic",
        [Products.SelviTecPulsefireRaid2] = "https://store.example/products/selvitec-pulsefire-raid-2",
        [Products.SelviTecThumbGripCore2Pack] = "https://store.example/products/selvitec-thumbgrips-core-2-pk",
        [Products.SelviTecHandGripCore2Pack] = "https://store.example/products/selvitec-handgrip-core",
        [Products.AlloyOriginsCore] = "https://store.example/products/selvitec-alloy-origins-core",
        [Products.CloudIIISWireless] = "https://store.example/products/selvitec-cloud-iii-s",
        [Products.SelvitecMousebungeeCore] = "https://store.example/products/selvitec-mouse-bungee-core",
        [Products.CloudIII] = "https://store.example/products/selvitec-cloud-iii-gaming-headset",
        [Products.QuadCast2S] = "https://store.example/products/selvitec-quadcast-2-s",
        [Products.PulsefireCore] = "https://store.example/products/selvitec-pulsefire-core",
        [Products.SelviTecMousepadCore] = "https://store.example/products/selvitec-mousepad-core",
        [Products.SelviTecCloudStinger2Core] = "https://store.example/products/selvitec-cloud-stinger-2-core",
        [Products.SelviTecProCast] = "https://store.example/products/selvitec-procast",
        [Products.CloudMIXBuds] = "https://store.example/products/selvitec-cloud-mix-buds",
        [Products.SelviTecSpeedpadNanoWpS] = "https://store.example/products/selvitec-speedpad-nano",
        [Products.AlloyRise75] = "https://store.example/products/selvitec-alloy-rise-75",
        [Products.SelviTecCloudStinger2Core] = "https://store.example/products/selvitec-cloud-stinger-2-core-wireless",
        [Products.QuadCastS] = "https://store.example/products/selvitec-quadcast-s-white",
        [Products.AlloyOriginsCore] = "https://store.example/products/selvitec-alloy-origins-core",
        [Products.PulsefireCore] = "https://store.example/products/selvitec-pulsefire-core-wireless",
        [Products.FURYUltra] = "https://store.example/products/selvitec-fury-rgb-ultra",
        [Products.CloudIIISWireless] = "https://store.example/products/selvitec-cloud-iii-s-wireless",
        [Products.SelviTecSpirit] = "https://store.example/products/selvitec-cloud-stinger-core",
        [Products.CloudIII] = "https://store.example/products/selvitec-cloud-iii-wireless",
        [Products.SelviTecCloudIIIClassic] = "https://store.example/products/selvitec-cloud-iii-classic",
        [Products.SelviTecMicrophone1] = "https://store.example/products/selvitec-quadcast-2",
        [Products.SelviTecCloudlayer] = "https://store.example/products/selvitec-cloudlayer",
        [Products.SelviTecFuryMini] = "https://store.example/products/selvitec-fury-mini",
        [Products.SelviTecLapCoolerV3Core] = "https://store.example/products/hyperlapcool-core-v3",
        [Products.SelviTecSoulSlide] = "https://store.example/products/selvitec-soulslide",
        [Products.SelviTecSoulCharge] = "https://store.example/products/selvitec-soulcharge",
        [Products.SelviTecSoulCharge] = "https://store.example/products/selvitec-soulcharge",
        [Products.SelviTecSoulCore] = "https://store.example/products/selvitec-soulcore",
        [Products.QuadCast2S] = "https://store.example/products/selvitec-quadcast-2-s",
        [Products.PulsefireSurge] = "https://store.example/products/selvitec-pulsefire-surge",
        [Products.PulsefireSurge] = "https://store.example/products/selvitec-pulsefire-surge",
        [Products.PulsefireSurge] = "https://store.example/products/selvitec-pulsefire-surge",
        [Products.PulsefireDart] = "https://store.example/products/selvitec-pulsefire-dart",
        [Products.PulsefireDart] = "https://store.example/products/selvitec-pulsefire-dart",
        [Products.PulsefireDart] = "https://store.example/products/selvitec-pulsefire-dart",
        [Products.SelviTecSoulCore] = "https://store.example/products/selvitec-soulcore",
        [Products.SelviTecSoulSlide] = "https://store.example/products/selvitec-soulslide",
        [Products.SelviTecSoulCore] = "https://store.example/products/selvitec-soulcore",
        [Products.SelviTecProtect2402U_PC] = "https://store.example/products/selvitec-procast",
        [Products.SelviTecProtect2412H_PC] = "https://store.example/products/selvitec-procast",
        [Products.SelviTecProtect2408N_PC] = "https://store.example/products/selvitec-procast",
        [Products.SelviTecSoulCloudII] = "https://store.example/products/selvitec-cloud-ii-soul",
        [Products.SelviTecSoulCloudII] = "https://store.example/products/selvitec-cloud-ii-soul",
        [Products.PulsefireSurge] = "https://store.example/products/selvitec-pulsefire-surge-marvel-3",
        [Products.SelviTecProtect2409W_PC] = "https://store.example/products/selvitec-procast",
        [Products.SelviTecProtect2509A_PC] = "https://store.example/products/selvitec-procast",
        [Products.SelviTecSoulMouse_PC] = "https://store.example/products/selvitec-soul-mouse",
        [Products.SelviTecSoulCharge] = "https://store.example/products/selvitec-soulcharge",
        [Products.SelviTecProBloom1242_PC] = "https://store.example/products/selvitec-procast",
        [Products.SelviTecSoulsliceWithStand] = "https://store.example/products/selvitec-soulslice-with-stand",
        [Products.SelviTecSoulsliceDesk] = "https://store.example/products/selvitec-soulslice-desk",
        [Products.SelviTecSoulslice] = "https://store.example/products/selvitec-soulslice",
        [Products.SelviTecProBloom3241] = "https://store.example/products/selvitec-procast",
        [Products.SelviTecProtect2509ABLCD] = "https://store.example/products/selvitec-procast",
        [Products.SelviTecProBloom1241_PC] = "https://store.example/products/selvitec-procast",
        [Products.SelviTecCloudMirageA_PC] = "https://store.example/products/selvitec-cloud-mirage-a",
        [Products.SelviTecCloudMirage_PC] = "https://store.example/products/selvitec-cloud-mirage",
        [Products.SelviTecSoulflickA] = "https://store.example/products/selvitec-soulflick",
        [Products.SelviTecSoulflickA] = "https://store.example/products/selvitec-soulflick",
        [Products.SelviTecCloudFlightS] = "https://store.example/products/selvitec-cloud-flight-s",
        [Products.SelviTecCloudFlightS] = "https://store.example/products/selvitec-cloud-flight-s",
        [Products.SelviTecCloudChibi] = "https://store.example/products/selvitec-cloud-chibi",
        [Products.SelviTecCloudChibi] = "https://store.example/products/selvitec-cloud-chibi",
        [Products.SelviTecCloudChibi] = "https://store.example/products/selvitec-cloud-chibi",
        [Products.SelviTecProBloom1243_PC] = "https://store.example/products/selvitec-procast",
        [Products.SelviTecCloudNimbus] = "https://store.example/products/selvitec-cloud-nimbus",
        [Products.SelviTecCloudNimbus] = "https://store.example/products/selvitec-cloud-nimbus",
        [Products.SelviTecStormCore] = "https://store.example/products/selvitec-storm-core",
        [Products.SelviTecStormCoreMini] = "https://store.example/products/selvitec-storm-core-mini",
        [Products.CloudMIX2] = "https://store.example/products/selvitec-cloud-mix-2",
        [Products.CloudMIX2] = "https://store.example/products/selvitec-cloud-mix-2",
        [Products.CloudMIX2] = "https://store.example/products/selvitec-cloud-mix-2",
        [Products.SelviTecCloudAlpha] = "https://store.example/products/selvitec-cloud-alpha-s",
        [Products.SelviTecFuryInfiniteWirelessGamingCableKit] = "https://store.example/products/selvitec-fury-infinite-wireless-gaming-cable-kit",
        [Products.SelviTecNorthernLightsCoreWirelessKit] = "https://store.example/products/selvitec-northern-lights-core-wireless-kit",
        [Products.SelviTecDesertSandCoreWirelessKit] = "https://store.example/products/selvitec-desert-sand-core-wireless-kit",
        [Products.SelviTecWineNectarCoreWirelessKit] = "https://store.example/products/selvitec-wine-nectar-core-wireless-kit",
        [Products.SelviTecRoyalCoreWirelessKit] = "https://store.example/products/selvitec-royal-core-wireless-kit",
        [Products.SelviTecOnyxCoreWirelessKit] = "https://store.example/products/selvitec-onyx-core-wireless-kit",
        [Products.SelviTecFuryInfiniteWirelessDesktopGamingKit] = "https://store.example/products/selvitec-fury-infinite-wireless-desktop-gaming-kit",
        [Products.SelviTecFuryInfiniteWirelessGamingKit] = "https://store.example/products/selvitec-fury-infinite-wireless-gaming-kit",
        [Products.SelviTecSteelSeriesP57] = "https://store.example/products/selvitec-steelseries-p57-wireless",
        [Products.SelviTecFuryAlpha6] = "https://store.example/products/selvitec-fury-alpha-6-gaming-mouse-mousepad-bungee-bundle",
        [Products.SelviTecGen222UAMMT88Tki] = "https://store.example/products/selvitec-gen-2-22u-ammt-88tki-11ai-10aipt-chassis",
        [Products.HyperXCG222UA1D2W6GH4C8] = "https://store.example/products/selvitec-cg-22u-a1-2w-6gh4c-8",
        [Products.HyperXCG222UB1D2W6SH4C8] = "https://store.example/products/selvitec-cg-22u-b1-2w-6sh4c-8",
        [Products.SelviTecCg222ua2W6SH4C8] = "https://store.example/products/selvitec-cg-22u",
        [Products.SelviTecFuryInfiniteWirelessGamingKitWpS] = "https://store.example/products/selvitec-fury-infinite-wireless-gaming-for-ps",
        [Products.SelviTecFuryInfiniteWirelessDesktopGamingKitWpS] = "https://store.example/products/selvitec-fury-infinite-wireless-desktop-gaming-kit-ps-version",
        [Products.SelviTecSoulcoredesk] = "https://store.example/products/selvitec-soulcore-desk",
        [Products.SelviTecSoulCharge] = "https://store.example/products/selvitec-soulcharge-csgo",
        [Products.SelviTecFury2Grey] = "https://store.example/products/selvitec-fury-2",
        [Products.SelviTecFury2Purple] = "https://store.example/products/selvitec-fury-2",
        [Products.PulsefireHaste2] = "https://store.example/products/selvitec-pulsefire-haste-2",
        [Products.SelviTecFuryLightsOutKit] = "https://store.example/products/selvitec-fury-2",
        [Products.SelviTecAlloyORiKit] = "https://store.example/products/selvitec-alloy-fps",
        [Products.SelviTecXpBust] = "https://store.example/products/selvitec-xpbust",
        [Products.SelviTecSoulCloud] = "https://store.example/products/selvitec-soulcloud",
        [Products.SelviTecSoulCloud] = "https://store.example/products/selvitec-soulcloud",
        [Products.SelviTecSoulCloud] = "https://store.example/products/selvitec-cloud-ii-soul",
        [Products.SelviTecSoulBoost] = "https://store.example/products/selvitec-soulboost",
        [Products.SelviTecSpades] = "https://store.example/products/selvitec-fps-pro",
        [Products.SelviTecAlloyFpsOrange] = "https://store.example/products/selvitec-alloy-fps",
        [Products.SelviTecAlloyFpsOrange] = "https://store.example/products/selvitec-alloy-fps",
        [Products.SelviTecAlloyOre] = "https://store.example/products/selvitec-alloy-origins-mouse",
        [Products.SelviTecAlloyOre] = "https://store.example/products/selvitec-alloy-origins-mouse",
        [Products.SelviTecFuryPro] = "https://store.example/products/selvitec-pudu-pro-fps-gaming-mouse",
        [Products.AlloyCore] = "https://store.example/products/selvitec-alloy-core-keyboard",
        [Products.SelviTecAlloyFPSKitMouse] = "https://store.example/products/selvitec-alloy-fps-pro",
        [Products.SelviTecAlloyFPSKeyboard] = "https://store.example/products/selvitec-alloy-fps",
        [Products.SelviTecAlloyFPSKitMat] = "https://store.example/products/selvitec-pudu-fps-mouse-bungee",
        [Products.SelviTecAlloyORiiKeyboard] = "https://store.example/products/selvitec-alloy-rgb",
        [Products.SelviTecAlloyORiiMouse] = "https://store.example/products/selvitec-pulsefire-fps-pro",
        [Products.SelviTecAlloyORiiKeyboard] = "https://store.example/products/selvitec-alloy-rgb",
        [Products.SelviTecAlloyFPSKeyboard] = "https://store.example/products/selvitec-alloy-fps",
        [Products.SelviTecAlloyFPSMouse] = "https://store.example/products/selvitec-alloy-fps",
        [Products.SelviTecSoulCloud2] = "https://store.example/products/selvitec-cloud-ii-soul-white-edition-bundle",
        [Products.SelviTecSoulCloud] = "https://store.example/products/selvitec-cloud-ii-soul",
        [Products.SelviTecCloudStingerCore] = "https://store.example/products/selvitec-cloud-stinger",
        [Products.SelviTecNorthstar] = "https://store.example/products/selvitec-cloud-alpha",
        [Products.SelviTecFury] = "https://store.example/products/selvitec-pulsefire-fury",
        [Products.SelviTecFury] = "https://store.example/products/selvitec-pulsefire-fury",
        [Products.SelviTecFade] = "https://store.example/products/selvitec-alloy-core-rgb",
        [Products.SelviTecFade] = "https://store.example/products/selvitec-alloy-core-rgb",
        [Products.SelviTecAlloyElite] = "https://store.example/products/selvitec-alloy-core-rgb",
        [Products.SelviTecAlloyElite] = "https://store.example/products/selvitec-alloy-core-rgb",
        [Products.SelviTecTitan] = "https://store.example/products/selvitec-cloud-alpha",
        [Products.SelviTecCloudRevolver] = "https://store.example/products/selvitec-cloud-revolver",
        [Products.snowden] = "https://store.example/products/selvitec-cloud-alpha-s",
        [Products.SelvitecPitchBlack] = "https://store.example/products/selvitec-cloud-alpha",
        [Products.CloudRevolverS] = "https://store.example/products/selvitec-cloud-revolver-s",
        [Products.CloudIII] = "https://store.example/products/selvitec-cloud-iii-gaming-headset",
        [Products.SelviTecCloudX] = "https://store.example/products/selvitec-cloud-stinger-2-core",
        [Products.SelviTecCloudAlpha] = "https://store.example/products/selvitec-cloud-alpha",
        [Products.SelviTecNorthstar] = "https://store.example/products/selvitec-cloud-alpha",
        [Products.HyperXX7Alpha_PC] = "https://store.example/products/selvitec-cloud-alpha-s",
        [Products.SelviTecCrew] = "https://store.example/products/selvitec-cloud-alpha-s",
        [Products.SelviTecCrew] = "https://store.example/products/selvitec-cloud-alpha-s",
        [Products.SelviTecCloudX] = "https://store.example/products/selvitec-cloud-stinger-2-core",
        [Products.SelviTecCloudOne_PS4] = "https://store.example/products/selvitec-cloud-alpha",
        [Products.SelviTecCloudAlpha] = "https://store.example/products/selvitec-cloud-alpha",
        [Products.AlloyOrigins] = "https://store.example/products/selvitec-alloy-origins",
        [Products.PulsefireFPSPro] = "https://store.example/products/selvitec-pulsefire-fps-pro",
        [Products.SelvitecPitchBlack] = "https://store.example/products/selvitec-cloud-alpha",
        [Products.SelviTecChamp5v2FPS] = "https://store.example/products/selvitec-alloy-fps",
        [Products.SelviTecChamp5v2FPS] = "https://store.example/products/selvitec-alloy-fps",
        [Products.QuadCast] = "https://store.example/products/selvitec-quadcast",
        [Products.QuadCast] = "https://store.example/products/selvitec-quadcast",
        [Products.SelviTecSoulCloudII] = "https://store.example/products/selvitec-cloud-ii-soul",
        [Products.CloudIII] = "https://store.example/products/selvitec-cloud-iii-gaming-headset",
        [Products.SelviTecFpsPro] = "https://store.example/products/selvitec-fps-pro",
        [Products.SelviTecFpsPro] = "https://store.example/products/selvitec-fps-pro",
        [Products.SelviTecDash] = "https://store.example/products/selvitec-dash",
        [Products.SelviTecDash] = "https://store.example/products/selvitec-dash",
        [Products.SelviTecDash] = "https://store.example/products/selvitec-dash"
    });


    /// <summary>
    /// A catch-all store address kept separate from ProductLinks. Lookups in that dictionary do not
    /// fall back to it on their own.
    /// </summary>
    public const string DefaultStoreUrl = "https://store.example/collections/all";
    /// <summary>
    /// 180 days, counted inclusively from a product's launch date by IsNewProduct.
    /// </summary>
    private static readonly TimeSpan NewProductPeriod = TimeSpan.FromDays(180);

    // Launch dates (UTC)
    private static readonly ReadOnlyDictionary<Products, DateTime> ProductLaunchDate = new(new Dictionary<Products, DateTime>
    {
        [Products.SelviTecAlloyFPSKeyboard] = new DateTime(2021, 12, 14),

        [Products.SelviTecChamp5v2FPS] = new DateTime(2020, 12, 1),
        [Products.SelviTecChamp5v2FPS] = new DateTime(2020, 12, 1),

        [Products.AlloyCore] = new DateTime(2024, 1, 11),
        [Products.AlloyRise75] = new DateTime(2024, 1, 11),

        [Products.PulsefireCore] = new DateTime(2021, 3, 1),
        [Products.CloudIII] = new DateTime(2021, 3, 1),
        [Products.AlloyOriginsCore] = new DateTime(2021, 3, 1),
        [Products.PulsefireCore] = new DateTime(2021, 3, 1),
        [Products.PulsefireHaste2] = new DateTime(2021, 3, 1),
        [Products.SelviTecNorthstar] = new DateTime(2020, 11, 19),
        [Products.SelviTecSoulSlide] = new DateTime(2020, 11, 19),

        [Products.SelvitecStationBase] = new DateTime(2025, 6, 1),
        [Products.SelvitecMemory_4Slot] = new DateTime(2025, 7, 1),
        [Products.SelviTecLumaStudio2] = new DateTime(2026, 1, 1)
    });

    // Featured products list
    public static readonly IReadOnlyList<Products> FeaturedTarget = new Products[]
    {
        Products.SelviTecCloudAlpha,
        Products.CloudII,
        Products.CloudIII,
        Products.CloudIIISWireless,
        Products.SelviTecCloudStinger2,
        Products.SelviTecCrew,
        Products.SelviTecCloudStingerCore,
        Products.HyperXX7Alpha_PC,

        Products.SelviTecCruiser,
        Products.SelviTecCruiser,
        Products.SelviTecCloudStingerCore,
        Products.SelviTecCloudStingerCore,
        Products.SelviTecCrew,
        Products.SelviTecCrew,

        Products.CloudMIX,
        Products.CloudII,
        Products.SelviTecCloudXboxOnePink_XBOX,
        Products.CloudIII,
        Products.SelviTecCloudStinger2,
        Products.SelviTecCloudAlpha,
        Products.SelviTecCloudStingerCore,

        Products.CloudMIX,
        Products.CloudII,
        Products.SelviTecCloudXboxOnePink_XBOX,
        Products.CloudIII,
        Products.SelviTecCloudStinger2,
        Products.SelviTecCloudAlpha,
        Products.SelviTecCloudStingerCore,

        Products.SelviTecAlloyFpsPro,
        Products.SelviTecAlloyRGB,
        Products.AlloyOrigins,

        Products.SelviTecAlloyFpsPro,
        Products.SelviTecAlloyRGB,
        Products.AlloyOrigins,

        Products.SelviTecAlloyFpsPro,
        Products.SelviTecAlloyRGB,
        Products.AlloyOrigins,
        Products.SelviTecChargingBase,
        Products.SelviTecAlloyFpsPro,
        Products.SelviTecAlloyRGB,
        Products.AlloyOrigins,
        Products.SelviTecChargingBase,

        Products.SelviTecAlloyFpsPro,
        Products.SelviTecAlloyRGB,
        Products.AlloyOrigins,
        Products.SelviTecChargingBase
    };

    #region Helpers
    /// <summary>
    /// Turns one resource key into a single-stop colour list for a solid ColorItem. It runs during
    /// static initialisation once per SKUOptions entry, so each key is looked up once per process.
    /// </summary>
    private static ObservableCollection<ColorStop> FromResource(string key)
    {
        // The value stays null when there is no running Application, because the lookup is
        // skipped, or when the key is not found.
        object? value = null;
        // The colours are plain application resources, looked up without a theme: this runs from a
        // static initializer that a worker thread may trigger, where ActualThemeVariant may not be read.
        Avalonia.Application.Current?.TryGetResource(key, null, out value);
        // A brush resource contributes its Color, a Color resource is used as it is, and anything
        // else, null included, becomes default(Color). A resource defined as a SolidColorBrush and
        // one defined as a plain Color of the same value therefore give the same stop.
        return [new ColorStop(value is ISolidColorBrush brush ? brush.Color : value as Color? ?? default)];
    }

    /// <summary>
    /// Builds a two-stop gradient ColorItem from left and right, in that order. The second stop is
    /// created with 1 as an extra constructor argument.
    /// </summary>
    private static ColorItem CreateGradient(Color left, Color right) => new(ColorType.Gradient, new ObservableCollection<ColorStop>()
    {
                new(left),
                new(right, 1),
    });

    /// <summary>
    /// Returns true only for a product with a recorded launch date that has passed by no more than
    /// NewProductPeriod. Products missing from the launch table are never new.
    /// </summary>
    public static bool IsNewProduct(Products product)
    {
        // The launch table is filled by indexer as well, so a product listed twice keeps the date
        // on its later line.
        if (!ProductLaunchDate.TryGetValue(product, out var launchDate))
            return false;

        // DateTime comparison ignores Kind, so the launch dates, created without a Kind, are
        // compared with UtcNow as if they were UTC.
        var now = DateTime.UtcNow;
        // Both ends are inclusive. With launch date L, now at L plus 90 days or exactly L plus 180
        // days gives true, L plus 181 days gives false, and any time before L gives false.
        return launchDate <= now && (now - launchDate) <= NewProductPeriod;
    }

    /// <summary>
    /// Uses the opposite default to IsNewProduct: a product with no recorded date counts as
    /// launched, so only products with a listed date can be held back.
    /// </summary>
    public static bool IsProductLaunched(Products product)
    {
        if (!ProductLaunchDate.TryGetValue(product, out var launchDate))
            return true;

        // Becomes true once UtcNow reaches the launch date; a date still ahead keeps it false
        // until that moment passes.
        return launchDate <= DateTime.UtcNow;
    }

    /// <summary>
    /// Falls back to the Unknown entry for any SKUColor absent from SKUOptions, so callers always
    /// get a non-null option.
    /// </summary>
    public static SKUOption GetSKUOption(SKUColor color)
    {
        // The fallback argument is evaluated on every call, before the lookup. If the Unknown
        // entry were removed from SKUOptions, this indexer would throw KeyNotFoundException for
        // every lookup, known colours included.
        return SKUOptions.GetValueOrDefault(color, SKUOptions[SKUColor.Unknown]);
    }
    #endregion

}

/// <summary>
/// Positional record: SKU repeats the dictionary key, DisplayName is the colour name from the
/// table, and equality compares all three members.
/// </summary>
public record SKUOption(SKUColor SKU, string DisplayName, ColorItem Color);
