using Avalonia.Media;
using Avalonia.Platform;
using CommunicationHub;
using BELDATIX.Controls.Colors;
using System;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BELDATIX.Commons;

public static class VirtualProductResources
{
    public static readonly ReadOnlyDictionary<SKUColor, SKUOption> SKUOptions = new(new Dictionary<SKUColor, SKUOption>
    {
        [SKUColor.Unknown] = new SKUOption(SKUColor.Unknown, "Unknown", new ColorItem(ColorType.Solid, "DummyColor")),
        [SKUColor.Adaptive] = new SKUOption(SKUColor.Adaptive, "Brown", new ColorItem(ColorType.Solid, "AdaptiveColorV31")),
        [SKUColor.Aqua] = new SKUOption(SKUColor.Aqua, "Aqua", new ColorItem(ColorType.Solid, "AquaColor")),
        [SKUColor.Azure] = new SKUOption(SKUColor.Azure, "Azure", new ColorItem(ColorType.Solid, "AzureColor")),
        [SKUColor.Beige] = new SKUOption(SKUColor.Beige, "Beige", new ColorItem(ColorType.Solid, "BeigeColor")),
        [SKUColor.BlackBlack] = new SKUOption(SKUColor.BlackBlack, "Black", new ColorItem(ColorType.Solid, "BlackColorV31")),
        [SKUColor.Blue] = new SKUOption(SKUColor.Blue, "Blue", new ColorItem(ColorType.Solid, "BlueColor")),
        [SKUColor.Bronze] = new SKUOption(SKUColor.Bronze, "Bronze", new ColorItem(ColorType.Solid, "BronzeColor")),
        [SKUColor.Gold] = new SKUOption(SKUColor.Gold, "Gold", new ColorItem(ColorType.Solid, "GoldColor")),
        [SKUColor.Gray] = new SKUOption(SKUColor.Gray, "Graphite", new ColorItem(ColorType.Solid, "GrayColor")),
        [SKUColor.Green] = new SKUOption(SKUColor.Green, "Green", new ColorItem(ColorType.Solid, "GreenColor")),
        [SKUColor.Magenta] = new SKUOption(SKUColor.Magenta, "Magenta", new ColorItem(ColorType.Solid, "MagentaColor")),
        [SKUColor.Olive] = new SKUOption(SKUColor.Olive, "Olive", new ColorItem(ColorType.Solid, "OliveColor")),
        [SKUColor.Orange] = new SKUOption(SKUColor.Orange, "Orange", new ColorItem(ColorType.Solid, "OrangeColor")),
        [SKUColor.Pink] = new SKUOption(SKUColor.Pink, "Pink", new ColorItem(ColorType.Solid, "PinkColor")),
        [SKUColor.PurplePurple] = new SKUOption(SKUColor.PurplePurple, "Purple", new ColorItem(ColorType.Solid, "PurpleColor")),
        [SKUColor.Red] = new SKUOption(SKUColor.Red, "Red", new ColorItem(ColorType.Solid, "RedColor")),
        [SKUColor.Silver] = new SKUOption(SKUColor.Silver, "Silver", new ColorItem(ColorType.Solid, "SilverColor")),
        [SKUColor.Slate] = new SKUOption(SKUColor.Slate, "Slate", new ColorItem(ColorType.Solid, "SlateColor")),
        [SKUColor.WhiteWhite] = new SKUOption(SKUColor.WhiteWhite, "White", new ColorItem(ColorType.Solid, "WhiteColorV31")),
        [SKUColor.Yellow] = new SKUOption(SKUColor.Yellow, "Yellow", new ColorItem(ColorType.Solid, "YellowColor")),

        [SKUColor.EclipseBlack] = new SKUOption(SKUColor.EclipseBlack, "Black", new ColorItem(ColorType.Solid, "EclipseBlackColor")),
        [SKUColor.EclipseRed] = new SKUOption(SKUColor.EclipseRed, "Red", new ColorItem(ColorType.Solid, "EclipseRedColor")),
        [SKUColor.EclipseBlue] = new SKUOption(SKUColor.EclipseBlue, "Blue", new ColorItem(ColorType.Solid, "EclipseBlueColor")),

        [SKUColor.SunsetOrange] = new SKUOption(SKUColor.SunsetOrange, "Orange", new ColorItem(ColorType.Solid, "SunsetOrangeColor")),
        [SKUColor.SunsetOrange1] = new SKUOption(SKUColor.SunsetOrange1, "Orange", new ColorItem(ColorType.Solid, "SunsetOrange1Color")),
        [SKUColor.SunsetYellow] = new SKUOption(SKUColor.SunsetYellow, "Yellow", new ColorItem(ColorType.Solid, "SunsetYellowColor")),
        [SKUColor.SunsetPink] = new SKUOption(SKUColor.SunsetPink, "Pink", new ColorItem(ColorType.Solid, "SunsetPinkColor")),

        [SKUColor.MercuryMagenta] = new SKUOption(SKUColor.MercuryMagenta, "Magenta", new ColorItem(ColorType.Solid, "MercuryMagentaColor")),
        [SKUColor.MercuryGray] = new SKUOption(SKUColor.MercuryGray, "Gray", new ColorItem(ColorType.Solid, "MercuryGrayColor")),
        [SKUColor.MercurySilver] = new SKUOption(SKUColor.MercurySilver, "Silver", new ColorItem(ColorType.Solid, "MercurySilverColor")),
        [SKUColor.MercuryRed] = new SKUOption(SKUColor.MercuryRed, "Red", new ColorItem(ColorType.Solid, "MercuryRedColor")),

        [SKUColor.StellarIndigo] = new SKUOption(SKUColor.StellarIndigo, "Indigo", new ColorItem(ColorType.Solid, "StellarIndigoColor")),
        [SKUColor.StellarPurple] = new SKUOption(SKUColor.StellarPurple, "Purple", new ColorItem(ColorType.Solid, "StellarPurpleColor")),
        [SKUColor.StellarBlue] = new SKUOption(SKUColor.StellarBlue, "Blue", new ColorItem(ColorType.Solid, "StellarBlueColor")),

        [SKUColor.CosmicPurple] = new SKUOption(SKUColor.CosmicPurple, "Purple", new ColorItem(ColorType.Solid, "CosmicPurpleColor")),
        [SKUColor.CosmicSilver] = new SKUOption(SKUColor.CosmicSilver, "Silver", new ColorItem(ColorType.Solid, "CosmicSilverColor")),
        [SKUColor.CosmicBlack] = new SKUOption(SKUColor.CosmicBlack, "Black", new ColorItem(ColorType.Solid, "CosmicBlackColor")),
        [SKUColor.CosmicRed] = new SKUOption(SKUColor.CosmicRed, "Red", new ColorItem(ColorType.Solid, "CosmicRedColor")),

        [SKUColor.LunarGray] = new SKUOption(SKUColor.LunarGray, "Gray", new ColorItem(ColorType.Solid, "LunarGrayColor")),
        [SKUColor.LunarGreen] = new SKUOption(SKUColor.LunarGreen, "Green", new ColorItem(ColorType.Solid, "LunarGreenColor")),
        [SKUColor.LunarOlive] = new SKUOption(SKUColor.LunarOlive, "Olive", new ColorItem(ColorType.Solid, "LunarOliveColor")),
        [SKUColor.LunarRed] = new SKUOption(SKUColor.LunarRed, "Red", new ColorItem(ColorType.Solid, "LunarRedColor")),

        [SKUColor.JupyterYellow] = new SKUOption(SKUColor.JupyterYellow, "Yellow", new ColorItem(ColorType.Solid, "JupyterYellowColor")),
        [SKUColor.JupyterWhite] = new SKUOption(SKUColor.JupyterWhite, "White", new ColorItem(ColorType.Solid, "JupyterWhiteColor")),
        [SKUColor.JupyterGray] = new SKUOption(SKUColor.JupyterGray, "Gray", new ColorItem(ColorType.Solid, "JupyterGrayColor")),
        [SKUColor.JupyterBlack] = new SKUOption(SKUColor.JupyterBlack, "Black", new ColorItem(ColorType.Solid, "JupyterBlackColor")),

        [SKUColor.GalaxyRose] = new SKUOption(SKUColor.GalaxyRose, "Rose", new ColorItem(ColorType.Solid, "GalaxyRoseColor")),
        [SKUColor.GalaxyWhite] = new SKUOption(SKUColor.GalaxyWhite, "White", new ColorItem(ColorType.Solid, "GalaxyWhiteColor")),
        [SKUColor.GalaxyBlue] = new SKUOption(SKUColor.GalaxyBlue, "Blue", new ColorItem(ColorType.Solid, "GalaxyBlueColor")),
        [SKUColor.GalaxyBlack] = new SKUOption(SKUColor.GalaxyBlack, "Black", new ColorItem(ColorType.Solid, "GalaxyBlackColor")),

        [SKUColor.SpectrumRed] = new SKUOption(SKUColor.SpectrumRed, "Red", new ColorItem(ColorType.Solid, "SpectrumRedColor")),
        [SKUColor.SpectrumOrange] = new SKUOption(SKUColor.SpectrumOrange, "Orange", new ColorItem(ColorType.Solid, "SpectrumOrangeColor")),
        [SKUColor.SpectrumYellow] = new SKUOption(SKUColor.SpectrumYellow, "Yellow", new ColorItem(ColorType.Solid, "SpectrumYellowColor")),
        [SKUColor.SpectrumGreen] = new SKUOption(SKUColor.SpectrumGreen, "Green", new ColorItem(ColorType.Solid, "SpectrumGreenColor")),
        [SKUColor.SpectrumBlue] = new SKUOption(SKUColor.SpectrumBlue, "Blue", new ColorItem(ColorType.Solid, "SpectrumBlueColor")),
        [SKUColor.SpectrumAzure] = new SKUOption(SKUColor.SpectrumAzure, "Azure", new ColorItem(ColorType.Solid, "SpectrumAzureColor")),
        [SKUColor.SpectrumPurple] = new SKUOption(SKUColor.SpectrumPurple, "Purple", new ColorItem(ColorType.Solid, "SpectrumPurpleColor")),
        [SKUColor.SpectrumBlack] = new SKUOption(SKUColor.SpectrumBlack, "Black", new ColorItem(ColorType.Solid, "SpectrumBlackColor")),

        [SKUColor.EmberRuby] = new SKUOption(SKUColor.EmberRuby, "Red", new ColorItem(ColorType.Solid, "EmberRubyColor")),
        [SKUColor.EmberCitrine] = new SKUOption(SKUColor.EmberCitrine, "Yellow", new ColorItem(ColorType.Solid, "EmberCitrineColor")),
        [SKUColor.EmberPink] = new SKUOption(SKUColor.EmberPink, "Pink", new ColorItem(ColorType.Solid, "EmberPinkColor")),
        [SKUColor.EmberBlack] = new SKUOption(SKUColor.EmberBlack, "Black", new ColorItem(ColorType.Solid, "EmberBlackColor")),

        [SKUColor.HaloWhite] = new SKUOption(SKUColor.HaloWhite, "White", new ColorItem(ColorType.Solid, "HaloWhiteColor")),
        [SKUColor.HaloBlue] = new SKUOption(SKUColor.HaloBlue, "Blue", new ColorItem(ColorType.Solid, "HaloBlueColor")),
        [SKUColor.HaloOrange] = new SKUOption(SKUColor.HaloOrange, "Orange", new ColorItem(ColorType.Solid, "HaloOrangeColor")),
        [SKUColor.HaloBlack] = new SKUOption(SKUColor.HaloBlack, "Black", new ColorItem(ColorType.Solid, "HaloBlackColor")),

        [SKUColor.QuantumViolet] = new SKUOption(SKUColor.QuantumViolet, "Violet", new ColorItem(ColorType.Solid, "QuantumVioletColor")),
        [SKUColor.QuantumWhite] = new SKUOption(SKUColor.QuantumWhite, "White", new ColorItem(ColorType.Solid, "QuantumWhiteColor")),
        [SKUColor.QuantumBlue] = new SKUOption(SKUColor.QuantumBlue, "Blue", new ColorItem(ColorType.Solid, "QuantumBlueColor")),
        [SKUColor.QuantumBlack] = new SKUOption(SKUColor.QuantumBlack, "Black", new ColorItem(ColorType.Solid, "QuantumBlackColor")),

        [SKUColor.NetfireGray] = new SKUOption(SKUColor.NetfireGray, "Gray", new ColorItem(ColorType.Solid, "NetfireGrayColor")),
        [SKUColor.NetfireTeal] = new SKUOption(SKUColor.NetfireTeal, "Teal", new ColorItem(ColorType.Solid, "NetfireTealColor")),
        [SKUColor.NetfireBlue] = new SKUOption(SKUColor.NetfireBlue, "Blue", new ColorItem(ColorType.Solid, "NetfireBlueColor")),
        [SKUColor.NetfireBlack] = new SKUOption(SKUColor.NetfireBlack, "Black", new ColorItem(ColorType.Solid, "NetfireBlackColor")),

        [SKUColor.EmpyrianCrimson] = new SKUOption(SKUColor.EmpyrianCrimson, "Red", new ColorItem(ColorType.Solid, "EmpyrianCrimsonColor")),
        [SKUColor.EmpyrianGold] = new SKUOption(SKUColor.EmpyrianGold, "Yellow", new ColorItem(ColorType.Solid, "EmpyrianGoldColor")),
        [SKUColor.EmpyrianAzure] = new SKUOption(SKUColor.EmpyrianAzure, "Blue", new ColorItem(ColorType.Solid, "EmpyrianAzureColor")),
        [SKUColor.EmpyrianBlack] = new SKUOption(SKUColor.EmpyrianBlack, "Black", new ColorItem(ColorType.Solid, "EmpyrianBlackColor")),

        [SKUColor.SolarFlareOrange] = new SKUOption(SKUColor.SolarFlareOrange, "Orange", new ColorItem(ColorType.Solid, "SolarFlareOrangeColor")),
        [SKUColor.SolarFlareBlue] = new SKUOption(SKUColor.SolarFlareBlue, "Blue", new ColorItem(ColorType.Solid, "SolarFlareBlueColor")),

        [SKUColor.AstroSilver] = new SKUOption(SKUColor.AstroSilver, "Silver", new ColorItem(ColorType.Solid, "AstroSilverColor")),
        [SKUColor.AstroWhite] = new SKUOption(SKUColor.AstroWhite, "White", new ColorItem(ColorType.Solid, "AstroWhiteColor")),
        [SKUColor.AstroBlue] = new SKUOption(SKUColor.AstroBlue, "Blue", new ColorItem(ColorType.Solid, "AstroBlueColor")),
        [SKUColor.AstroBlack] = new SKUOption(SKUColor.AstroBlack, "Black", new ColorItem(ColorType.Solid, "AstroBlackColor")),

        [SKUColor.AetherBlack] = new SKUOption(SKUColor.AetherBlack, "Black", new ColorItem(ColorType.Solid, "AetherBlackColor")),
        [SKUColor.AetherRed] = new SKUOption(SKUColor.AetherRed, "Red", new ColorItem(ColorType.Solid, "AetherRedColor")),
        [SKUColor.AetherBlue] = new SKUOption(SKUColor.AetherBlue, "Blue", new ColorItem(ColorType.Solid, "AetherBlueColor")),
        [SKUColor.AetherWhite] = new SKUOption(SKUColor.AetherWhite, "White", new ColorItem(ColorType.Solid, "AetherWhiteColor")),
    });

    public static readonly ReadOnlyDictionary<Products, string> ProductLinks = new(new Dictionary<Products, string>
    {
        [Products.AlloyOriginsCore] = "https://store.example/products/selvitec-alloy-origins-core",
        [Products.SelviTecAlloyOriginsCoreTKL] = "https://store.example/products/selvitec-alloy-origins-core-tkl",
        [Products.PulsefireCore] = "https://store.example/products/selvitec-pulsefire-core",
        [Products.PulsefireHaste2Mini] = "https://store.example/products/selvitec-pulsefire-haste-2-mini",
        [Products.PulsefireHaste2] = "https://store.example/products/selvitec-pulsefire-haste-2",
        [Products.QuadCast2] = "https://store.example/products/selvitec-quadcast-2",
        [Products.SelviTecThumbGripCore] = "https://store.example/products/selvitec-thumbgrips-core",
        [Products.SelviTecCloudAlphaSWpS] = "https://store.example/products/selvitec-cloud-alpha-s",
        [Products.SelviTecCloudAlpha] = "https://store.example/products/selvitec-cloud-alpha",
        [Products.SelviTecCloudIII_PC] = "https://store.example/products/selvitec-cloud-iii-gaming-headset",
        [Products.SelviTecPulsefireCore_PC] = "https://store.example/products/selvitec-pulsefire-core",
        [Products.SelviTecAlloyOriginsCore_PC] = "https://store.example/products/selvitec-alloy-origins-core",
        [Products.SelviTecCloudIIIS_PC] = "https://store.example/products/selvitec-cloud-iii-s",
        [Products.SelviTecPulsefireHaste2Mini_PC] = "https://store.example/products/selvitec-pulsefire-haste-2-mini",
        [Products.SelviTecAlloyOriginsCoreTKL_PC] = "https://store.example/products/selvitec-alloy-origins-core-tkl",
        [Products.PulsefireHaste2] = "https://store.example/products/selvitec-pulsefire-haste-2",
        [Products.SelviTecCloudStinger2Core_PC] = "https://store.example/products/selvitec-cloud-stinger-2-core",
        [Products.SelviTecCloudIIIClassic_PC] = "https://store.example/products/selvitec-cloud-iii-classic",
        [Products.SelviTecPulsefireRaid2] = "https://store.example/products/selvitec-pulsefire-raid-2",
        [Products.SelviTecThumbGripCore2Pack] = "https://store.example/products/selvitec-thumbgrips-core-2-pk",
        [Products.SelviTecHandGripCore2Pack] = "https://store.example/products/selvitec-handgrip-core",
        [Products.SelviTecAlloyOriginsCore_ps4] = "https://store.example/products/selvitec-alloy-origins-core",
        [Products.SelviTecCloudIIIS] = "https://store.example/products/selvitec-cloud-iii-s",
        [Products.SelvitecMousebungeeCore] = "https://store.example/products/selvitec-mouse-bungee-core",
        [Products.SelviTecCloudIII_PS4] = "https://store.example/products/selvitec-cloud-iii-gaming-headset",
        [Products.QuadCast2S] = "https://store.example/products/selvitec-quadcast-2-s",
        [Products.SelviTecPulsefireCore_PS4] = "https://store.example/products/selvitec-pulsefire-core",
        [Products.SelviTecMousepadCore] = "https://store.example/products/selvitec-mousepad-core",
        [Products.SelviTecCloudStinger2Core_PS4] = "https://store.example/products/selvitec-cloud-stinger-2-core",
        [Products.SelviTecProCast] = "https://store.example/products/selvitec-procast",
        [Products.CloudMIXBuds] = "https://store.example/products/selvitec-cloud-mix-buds",
        [Products.SelviTecSpeedpadNanoWpS] = "https://store.example/products/selvitec-speedpad-nano",
        [Products.AlloyRise75] = "https://store.example/products/selvitec-alloy-rise-75",
        [Products.SelviTecCloudStinger2Core_XBOX] = "https://store.example/products/selvitec-cloud-stinger-2-core-wireless",
        [Products.SelviTecQuadcastSWpS] = "https://store.example/products/selvitec-quadcast-s-white",
        [Products.SelviTecAlloyOriginsCore_XBOX] = "https://store.example/products/selvitec-alloy-origins-core",
        [Products.SelviTecPulsefireCore_XBOX] = "https://store.example/products/selvitec-pulsefire-core-wireless",
        [Products.SelviTecFuryUltraWpS] = "https://store.example/products/selvitec-fury-rgb-ultra",
        [Products.SelviTecCloudIIIS_XBOX] = "https://store.example/products/selvitec-cloud-iii-s-wireless",
        [Products.SelviTecSpirit] = "https://store.example/products/selvitec-cloud-stinger-core",
        [Products.SelviTecCloudIII_XBOX] = "https://store.example/products/selvitec-cloud-iii-wireless",
        [Products.SelviTecCloudIIIClassic_XBOX] = "https://store.example/products/selvitec-cloud-iii-classic",
        [Products.SelviTecMicrophone1] = "https://store.example/products/selvitec-quadcast-2",
        [Products.SelviTecCloudlayer] = "https://store.example/products/selvitec-cloudlayer",
        [Products.SelviTecFuryMini] = "https://store.example/products/selvitec-fury-mini",
        [Products.SelviTecLapCoolerV3Core] = "https://store.example/products/hyperlapcool-core-v3",
        [Products.SelviTecSoulSlide_PC] = "https://store.example/products/selvitec-soulslide",
        [Products.SelviTecSoulCharge_PS4] = "https://store.example/products/selvitec-soulcharge",
        [Products.SelviTecSoulCharge_XBOX] = "https://store.example/products/selvitec-soulcharge",
        [Products.SelviTecSoulCore_PC] = "https://store.example/products/selvitec-soulcore",
        [Products.SelviTecQuadCast2S_PC] = "https://store.example/products/selvitec-quadcast-2-s",
        [Products.SelviTecPulseFire_Surge_PC] = "https://store.example/products/selvitec-pulsefire-surge",
        [Products.SelviTecPulsefireSurge_PS4] = "https://store.example/products/selvitec-pulsefire-surge",
        [Products.SelviTecPulseFire_Surge_XBOX] = "https://store.example/products/selvitec-pulsefire-surge",
        [Products.SelviTecPulseFire_Dart_PC] = "https://store.example/products/selvitec-pulsefire-dart",
        [Products.SelviTecPulseFire_Dart_PS4] = "https://store.example/products/selvitec-pulsefire-dart",
        [Products.SelviTecPulsefireDart_XBOX] = "https://store.example/products/selvitec-pulsefire-dart",
        [Products.SelviTecSoulcore_PS4] = "https://store.example/products/selvitec-soulcore",
        [Products.SelviTecSoulslide_PS4] = "https://store.example/products/selvitec-soulslide",
        [Products.SelviTecSoulCore_XBOX] = "https://store.example/products/selvitec-soulcore",
        [Products.SelviTecProtect2402U_PC] = "https://store.example/products/selvitec-procast",
        [Products.SelviTecProtect2412H_PC] = "https://store.example/products/selvitec-procast",
        [Products.SelviTecProtect2408N_PC] = "https://store.example/products/selvitec-procast",
        [Products.SelviTecSoulCloudII_PC] = "https://store.example/products/selvitec-cloud-ii-soul",
        [Products.SelviTecSoulCloudII_PS4] = "https://store.example/products/selvitec-cloud-ii-soul",
        [Products.SelviTecPulseFireSurge_Marvel3_PC] = "https://store.example/products/selvitec-pulsefire-surge-marvel-3",
        [Products.SelviTecProtect2409W_PC] = "https://store.example/products/selvitec-procast",
        [Products.SelviTecProtect2509A_PC] = "https://store.example/products/selvitec-procast",
        [Products.SelviTecSoulMouse_PC] = "https://store.example/products/selvitec-soul-mouse",
        [Products.SelviTecSoulCharge_XBOX_GRX] = "https://store.example/products/selvitec-soulcharge",
        [Products.SelviTecProBloom1242_PC] = "https://store.example/products/selvitec-procast",
        [Products.SelviTecSoulsliceWithStand] = "https://store.example/products/selvitec-soulslice-with-stand",
        [Products.SelviTecSoulsliceDesk] = "https://store.example/products/selvitec-soulslice-desk",
        [Products.SelviTecSoulslice] = "https://store.example/products/selvitec-soulslice",
        [Products.SelviTecProBloom3241] = "https://store.example/products/selvitec-procast",
        [Products.SelviTecProtect2509ABLCD] = "https://store.example/products/selvitec-procast",
        [Products.SelviTecProBloom1241_PC] = "https://store.example/products/selvitec-procast",
        [Products.SelviTecCloudMirageA_PC] = "https://store.example/products/selvitec-cloud-mirage-a",
        [Products.SelviTecCloudMirage_PC] = "https://store.example/products/selvitec-cloud-mirage",
        [Products.SelviTecSoulflickA_PS4] = "https://store.example/products/selvitec-soulflick",
        [Products.SelviTecSoulflickA_XBOX] = "https://store.example/products/selvitec-soulflick",
        [Products.SelviTecCloudFlightS_PC] = "https://store.example/products/selvitec-cloud-flight-s",
        [Products.SelviTecCloudFlightS_PS4] = "https://store.example/products/selvitec-cloud-flight-s",
        [Products.SelviTecCloudChibi_PC] = "https://store.example/products/selvitec-cloud-chibi",
        [Products.SelviTecCloudChibi_PS4] = "https://store.example/products/selvitec-cloud-chibi",
        [Products.SelviTecCloudChibi_XBOX] = "https://store.example/products/selvitec-cloud-chibi",
        [Products.SelviTecProBloom1243_PC] = "https://store.example/products/selvitec-procast",
        [Products.SelviTecCloudNimbus_XBOX] = "https://store.example/products/selvitec-cloud-nimbus",
        [Products.SelviTecCloudNimbus_PC] = "https://store.example/products/selvitec-cloud-nimbus",
        [Products.SelviTecStormCore] = "https://store.example/products/selvitec-storm-core",
        [Products.SelviTecStormCoreMini] = "https://store.example/products/selvitec-storm-core-mini",
        [Products.SelviTecCloudMix2_PC] = "https://store.example/products/selvitec-cloud-mix-2",
        [Products.SelviTecCloudMix2_XBOX] = "https://store.example/products/selvitec-cloud-mix-2",
        [Products.SelviTecCloudMix2_PS4] = "https://store.example/products/selvitec-cloud-mix-2",
        [Products.SelviTecCloudAlphaPurple_PC] = "https://store.example/products/selvitec-cloud-alpha-s",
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
        [Products.SelvitecCsGoSoulCharge] = "https://store.example/products/selvitec-soulcharge-csgo",
        [Products.SelviTecFury2Grey] = "https://store.example/products/selvitec-fury-2",
        [Products.SelviTecFury2Purple] = "https://store.example/products/selvitec-fury-2",
        [Products.SelviTecPulsefireHaste2PC] = "https://store.example/products/selvitec-pulsefire-haste-2",
        [Products.SelviTecFuryLightsOutKit] = "https://store.example/products/selvitec-fury-2",
        [Products.SelviTecAlloyORiKit] = "https://store.example/products/selvitec-alloy-fps",
        [Products.SelviTecXpBust] = "https://store.example/products/selvitec-xpbust",
        [Products.SelviTecSoulCloudRed] = "https://store.example/products/selvitec-soulcloud",
        [Products.SelviTecSoulCloudPurple] = "https://store.example/products/selvitec-soulcloud",
        [Products.SelviTecSoulCloudBlack] = "https://store.example/products/selvitec-cloud-ii-soul",
        [Products.SelviTecSoulBoost] = "https://store.example/products/selvitec-soulboost",
        [Products.SelviTecSpades] = "https://store.example/products/selvitec-fps-pro",
        [Products.SelviTecAlloyFpsOrangeKit] = "https://store.example/products/selvitec-alloy-fps",
        [Products.SelviTecAlloyFpsOrange] = "https://store.example/products/selvitec-alloy-fps",
        [Products.SelviTecAlloyOreKit] = "https://store.example/products/selvitec-alloy-origins-mouse",
        [Products.SelviTecAlloyOre] = "https://store.example/products/selvitec-alloy-origins-mouse",
        [Products.SelviTecFuryPro] = "https://store.example/products/selvitec-pudu-pro-fps-gaming-mouse",
        [Products.AlloyCore] = "https://store.example/products/selvitec-alloy-core-keyboard",
        [Products.SelviTecAlloyFPSKitMouse] = "https://store.example/products/selvitec-alloy-fps-pro",
        [Products.SelviTecAlloyFPSKit] = "https://store.example/products/selvitec-alloy-fps",
        [Products.SelviTecAlloyFPSKitMat] = "https://store.example/products/selvitec-pudu-fps-mouse-bungee",
        [Products.SelviTecAlloyORiiKit] = "https://store.example/products/selvitec-alloy-rgb",
        [Products.SelviTecAlloyORiiMouse] = "https://store.example/products/selvitec-pulsefire-fps-pro",
        [Products.SelviTecAlloyORiiKeyboard] = "https://store.example/products/selvitec-alloy-rgb",
        [Products.SelviTecAlloyFPSKeyboard] = "https://store.example/products/selvitec-alloy-fps",
        [Products.SelviTecAlloyFPSMouse] = "https://store.example/products/selvitec-alloy-fps",
        [Products.SelviTecSoulCloud2] = "https://store.example/products/selvitec-cloud-ii-soul-white-edition-bundle",
        [Products.SelviTecSoulCloud] = "https://store.example/products/selvitec-cloud-ii-soul",
        [Products.SelviTecCloudStingerCore] = "https://store.example/products/selvitec-cloud-stinger",
        [Products.SelviTecNorthstar] = "https://store.example/products/selvitec-cloud-alpha",
        [Products.SelviTecFuryKit] = "https://store.example/products/selvitec-pulsefire-fury",
        [Products.SelviTecFury] = "https://store.example/products/selvitec-pulsefire-fury",
        [Products.SelviTecFadeKit] = "https://store.example/products/selvitec-alloy-core-rgb",
        [Products.SelviTecFade] = "https://store.example/products/selvitec-alloy-core-rgb",
        [Products.SelviTecAlloyElite_Kit] = "https://store.example/products/selvitec-alloy-core-rgb",
        [Products.SelviTecAlloyElite] = "https://store.example/products/selvitec-alloy-core-rgb",
        [Products.SelviTecTitan] = "https://store.example/products/selvitec-cloud-alpha",
        [Products.SelviTecCloudRevolver] = "https://store.example/products/selvitec-cloud-revolver",
        [Products.snowden] = "https://store.example/products/selvitec-cloud-alpha-s",
        [Products.SelvitecPitchBlack] = "https://store.example/products/selvitec-cloud-alpha",
        [Products.SelvitecCsGoCloudRevolver] = "https://store.example/products/selvitec-cloud-revolver-s",
        [Products.CloudIII] = "https://store.example/products/selvitec-cloud-iii-gaming-headset",
        [Products.SelviTecCloudX_PC] = "https://store.example/products/selvitec-cloud-stinger-2-core",
        [Products.SelviTecCloudAlpha_PC] = "https://store.example/products/selvitec-cloud-alpha",
        [Products.SelviTecNorthstar_PC] = "https://store.example/products/selvitec-cloud-alpha",
        [Products.HyperXX7Alpha_PC] = "https://store.example/products/selvitec-cloud-alpha-s",
        [Products.SelviTecCrew_PC] = "https://store.example/products/selvitec-cloud-alpha-s",
        [Products.SelviTecCrew_PS4] = "https://store.example/products/selvitec-cloud-alpha-s",
        [Products.SelviTecCloudXPS4] = "https://store.example/products/selvitec-cloud-stinger-2-core",
        [Products.SelviTecCloudOne_PS4] = "https://store.example/products/selvitec-cloud-alpha",
        [Products.SelviTecCloudAlpha_PS4] = "https://store.example/products/selvitec-cloud-alpha",
        [Products.SelviTecAlloyOrigins_PC] = "https://store.example/products/selvitec-alloy-origins",
        [Products.SelviTecPulsefire_FPS_Pro_PC] = "https://store.example/products/selvitec-pulsefire-fps-pro",
        [Products.SelvitecPitchBlack_PC] = "https://store.example/products/selvitec-cloud-alpha",
        [Products.SelviTecChamp5v2FPSKit] = "https://store.example/products/selvitec-alloy-fps",
        [Products.SelviTecChamp5v2FPS] = "https://store.example/products/selvitec-alloy-fps",
        [Products.SelviTecQuadcast_PC] = "https://store.example/products/selvitec-quadcast",
        [Products.SelviTecQuadcastPS4] = "https://store.example/products/selvitec-quadcast",
        [Products.SelviTecSoulcloudIIJackBlack] = "https://store.example/products/selvitec-cloud-ii-soul",
        [Products.SelviTecCloudIII_3pkJacketKit] = "https://store.example/products/selvitec-cloud-iii-gaming-headset",
        [Products.SelviTecFpsPro] = "https://store.example/products/selvitec-fps-pro",
        [Products.SelviTecFpsProKit] = "https://store.example/products/selvitec-fps-pro",
        [Products.SelviTecDash_PC] = "https://store.example/products/selvitec-dash",
        [Products.SelviTecDash_Ps4] = "https://store.example/products/selvitec-dash",
        [Products.SelviTecDash_Xbox] = "https://store.example/products/selvitec-dash"
    });


    public const string DefaultStoreUrl = "https://store.example/collections/all";
    private static readonly TimeSpan NewProductPeriod = TimeSpan.FromDays(180);

    // Launch dates (UTC)
    private static readonly ReadOnlyDictionary<Products, DateTime> ProductLaunchDate = new(new Dictionary<Products, DateTime>
    {
        [Products.SelviTecAlloyFPSKeyboard] = new DateTime(2021, 12, 14),

        [Products.SelviTecChamp5v2FPS] = new DateTime(2020, 12, 1),
        [Products.SelviTecChamp5v2FPSKit] = new DateTime(2020, 12, 1),

        [Products.AlloyCore] = new DateTime(2024, 1, 11),
        [Products.AlloyRise75] = new DateTime(2024, 1, 11),

        [Products.SelviTecPulsefireCore_PS5] = new DateTime(2021, 3, 1),
        [Products.SelviTecCloudIII_PS5] = new DateTime(2021, 3, 1),
        [Products.SelviTecAlloyOriginsCore_Ps5] = new DateTime(2021, 3, 1),
        [Products.SelviTecPulsefireCore_Ps5] = new DateTime(2021, 3, 1),
        [Products.SelviTecPulsefireHaste2Ps5] = new DateTime(2021, 3, 1),
        [Products.SelviTecNorthStar_PS5] = new DateTime(2020, 11, 19),
        [Products.SelviTecSoulSlide_PS5] = new DateTime(2020, 11, 19),

        [Products.SelvitecStationBase] = new DateTime(2025, 6, 1),
        [Products.SelvitecMemory_4Slot] = new DateTime(2025, 7, 1),
        [Products.SelviTecLumaStudio2] = new DateTime(2026, 1, 1)
    });

    // Featured products list
    public static readonly IReadOnlyList<Products> FeaturedTarget = new Products[]
    {
        Products.SelviTecCloudAlphaWhite_PC,
        Products.SelviTecCloudII_PC,
        Products.SelviTecCloudIII_PC,
        Products.SelviTecCloudIIIS_PC,
        Products.SelviTecCloudStinger2_PC,
        Products.SelviTecCrew_PC,
        Products.SelviTecStingerCore_PC,
        Products.HyperXX7Alpha_PC,

        Products.SelviTecCruiser_PS4,
        Products.SelviTecCruiser_PS5,
        Products.SelviTecStingerCore_PS4,
        Products.SelviTecStingerCore_PS5,
        Products.SelviTecCrew_PS4,
        Products.SelviTecCrew_PS5,

        Products.SelviTecCloudMix_XBOX_GRX,
        Products.SelviTecCloudII_XBOX_GRX,
        Products.SelviTecCloudXboxOnePink_XBOX,
        Products.SelviTecCloudIII_XBOX,
        Products.SelviTecCloudStinger2_XBOX,
        Products.SelviTecCloudAlphaWhite_XBOX,
        Products.SelviTecStingerCore_XBOX,

        Products.SelviTecCloudMix_XBOX_GRX,
        Products.SelviTecCloudII_XBOX_GRX,
        Products.SelviTecCloudXboxOnePink_XBOX,
        Products.SelviTecCloudIII_XBOX,
        Products.SelviTecCloudStinger2_XBOX,
        Products.SelviTecCloudAlphaWhite_XBOX,
        Products.SelviTecStingerCore_XBOX,

        Products.SelviTecAlloyFpsPro,
        Products.SelviTecAlloyRGB,
        Products.SelviTecAlloyOrigins_PC,

        Products.SelviTecAlloyFpsPro_PC,
        Products.SelviTecAlloyRGB_PC,
        Products.SelviTecAlloyOrigins_PC,

        Products.SelviTecAlloyFpsPro_PS4,
        Products.SelviTecAlloyRGB_PS4,
        Products.SelviTecAlloyOrigins_PS4,
        Products.SelviTecChargingBase_PS4,
        Products.SelviTecAlloyFpsPro_PS5,
        Products.SelviTecAlloyRGB_PS5,
        Products.SelviTecAlloyOrigins_PS5,
        Products.SelviTecChargingBase_PS5,

        Products.SelviTecAlloyFpsPro_XBOX,
        Products.SelviTecAlloyRGB_XBOX,
        Products.SelviTecAlloyOrigins_XBOX,
        Products.SelviTecChargingBase_XBOX
    };

    #region Helpers
    private static ColorItem CreateGradient(Color left, Color right) => new(ColorType.LinearGradient, new ObservableCollection<ColorStop>()
    {
                new(left),
                new(right, 1),
    });

    public static bool IsNewProduct(Products product)
    {
        if (!ProductLaunchDate.TryGetValue(product, out var launchDate))
            return false;

        var now = DateTime.UtcNow;
        return launchDate <= now && (now - launchDate) <= NewProductPeriod;
    }

    public static bool IsProductLaunched(Products product)
    {
        if (!ProductLaunchDate.TryGetValue(product, out var launchDate))
            return true;

        return launchDate <= DateTime.UtcNow;
    }

    public static SKUOption GetSKUOption(SKUColor color)
    {
        return SKUOptions.GetValueOrDefault(color, SKUOptions[SKUColor.Unknown]);
    }
    #endregion

}

public record SKUOption(SKUColor SKU, string DisplayName, ColorItem Color);
