/*
 * Turns a Products enum value into the model name shown to the user. The mapping is one large
 * switch with a string literal for each member. Nothing is localized or computed, so the text
 * appears exactly as written whatever the UI language. Callers get either a fixed string or an
 * exception, never null.
 */
using System;
using CommunicationHub;

namespace BELDATIX.Extensions;

/// <summary>
/// Adding a member to Products needs a matching arm here. The discard arm throws instead of falling
/// back to the enum name, so asking for the name of a new device without an arm raises
/// NotImplementedException at run time rather than at compile time.
/// </summary>
internal static class ProductsExtension
{
	/// <summary>
	/// The mapping is many to one: several members whose identifiers only add a suffix to a base
	/// model's name return the same string as that base model, and some platform variants of one
	/// model share a name too. The returned text therefore cannot be turned back into a unique
	/// Products value, and should not be used as a key where such members must be told apart. The
	/// text also does not always follow the identifier, so it cannot be derived by splitting the
	/// member name.
	/// </summary>
	internal static string GetDisplayName(this Products product)
	{
		// Unknown has its own arm and returns a fixed label. Only values that are neither listed
		// nor Unknown reach the discard arm and throw, such as a newly added member or an integer
		// cast to Products. The exception message includes the value as text, which helps locate
		// the missing arm.
		return product switch
		{
			Products.AlloyCore => "Alloy Core RGB",
			Products.AlloyCore2 => "Alloy Core 2 RGB",
			Products.AlloyElite2 => "Alloy Elite 2",
			Products.AlloyMKW100 => "Alloy MKW 100",
			Products.AlloyOrigins => "Alloy Origins",
			Products.AlloyOrigins2 => "Alloy Origins 2",
			Products.AlloyOrigins265 => "Alloy Origins 265",
			Products.AlloyOrigins2Core => "Alloy Origins 2 Core",
			Products.AlloyOrigins60 => "Alloy Origins 60",
			Products.AlloyOrigins65 => "Alloy Origins 65",
			Products.AlloyOriginsCore => "Alloy Origins Core",
			Products.AlloyRise => "Alloy Rise",
			Products.AlloyRise75 => "Alloy Rise 75",
			Products.AlloyRise75Wireless => "Alloy Rise 75 Wireless",
			Products.AudioMixer => "Audio Mixer",
			Products.CirroBuds => "Cirro Buds",
			Products.CloudAlphaS => "Cloud Alpha S",
			Products.CloudAlphaWireless => "Cloud Alpha Wireless",
			Products.CloudAlpha2Wireless => "Cloud Alpha 2 Wireless",
			Products.CloudBuds => "Cloud Buds",
			Products.CloudCoreWireless => "Cloud Core Wireless",
			Products.CloudFlight => "Cloud Flight",
			Products.CloudFlightForPS => "Cloud Flight For PS",
			Products.CloudII => "Cloud II",
			Products.CloudIICoreWireless => "Cloud II Core Wireless",
			Products.CloudIII => "Cloud III",
			Products.CloudIIIDTS => "Cloud III",
			Products.CloudIIISecondSource => "Cloud III",
			Products.CloudIIISWireless => "Cloud III S Wireless",
			Products.CloudIIISWirelessDTS => "Cloud III S Wireless",
			Products.CloudIIISWirelessInstantPair => "Cloud III S Wireless",
			Products.CloudIIIWireless => "Cloud III Wireless",
			Products.CloudIIIWirelessDTS => "Cloud III Wireless",
			Products.CloudIIWireless => "Cloud II Wireless",
			Products.CloudMIX => "Cloud MIX",
			Products.CloudMIX2 => "Cloud MIX 2",
			Products.CloudMIXBuds => "Cloud MIX Buds",
			Products.CloudMIXBuds2 => "Cloud MIX Buds 2",
			Products.CloudRevolverS => "Cloud Revolver S",
			Products.CloudStinger2Wireless => "Cloud Stinger 2 Wireless",
			Products.CloudStingerCoreWireless => "Cloud Stinger Core Wireless",
			Products.CloudStingerCoreWireless71 => "Cloud Stinger Core Wireless 7.1",
			Products.CloudStingerCoreWirelessForPS => "Cloud Stinger Core Wireless (PS4/PS5)",
			Products.CloudStingerS => "Cloud Stinger S",
			Products.CloudXFlight => "CloudX Flight",
			Products.CloudXStingerCoreWireless => "CloudX Stinger Core Wireless",
			Products.Clutch => "Clutch",
			Products.ClutchGladiate => "Clutch Gladiate",
			Products.ClutchGladiateRGB => "Clutch Gladiate RGB",
			Products.ClutchTanto => "Clutch Tanto",
			Products.DuoCast => "DuoCast",
			Products.FURYUltra => "FURY Ultra",
			Products.OrbitS => "Cloud Orbit S",
			Products.PulsefireCore => "Pulsefire Core",
			Products.PulsefireDart => "Pulsefire Dart",
			Products.PulsefireFPSPro => "Pulsefire FPS Pro",
			Products.PulsefireFuse => "Pulsefire Fuse",
			Products.PulsefireHaste => "Pulsefire Haste",
			Products.PulsefireHaste2 => "Pulsefire Haste 2",
			Products.PulsefireHaste2CoreWireless => "Pulsefire Haste 2 Core Wireless",
			Products.PulsefireHaste2Core => "Pulsefire Haste 2 Core",
			Products.PulsefireHaste2Mini => "Pulsefire Haste 2 Mini",
			Products.PulsefireHaste2S => "Pulsefire Haste 2 S",
			Products.PulsefireHaste2Pro => "Pulsefire Haste 2 Pro",
			Products.PulsefireHaste2ProInstantPair => "Pulsefire Haste 2 Pro",
			Products.PulsefireHaste2Wireless => "Pulsefire Haste 2 Wireless",
			Products.PulsefireHasteWireless => "Pulsefire Haste Wireless",
			Products.PulsefireHaste3Pro => "Pulsefire Haste 3 Pro",
			Products.PulsefireHaste3Wireless => "Pulsefire Haste 3 Wireless",
			Products.PulsefireHaste3 => "Pulsefire Haste 3",
			Products.PulsefireMatRGB => "Pulsefire Mat RGB",
			Products.PulsefireRaid => "Pulsefire Raid",
			Products.PulsefireSaga => "Pulsefire Saga",
			Products.PulsefireSagaPro => "Pulsefire Saga Pro",
			Products.PulsefireSagaProInstantPair => "Pulsefire Saga Pro",
			Products.PulsefireSurge => "Pulsefire Surge",
			Products.PulsefireWarp => "Pulsefire Warp",
			Products.QuadCast => "QuadCast",
			Products.QuadCast2 => "QuadCast 2",
			Products.QuadCast2S => "QuadCast 2 S",
			Products.QuadCastS => "QuadCast S",
			Products.SoloCast => "SoloCast",
			Products.SoloCast2 => "SoloCast 2",
			Products.Vision => "Vision",
			Products.VisionS => "Vision S",
			Products.FlipCast => "FlipCast",
			Products.CloudFlight2PCPS => "Cloud Flight 2",
			Products.CloudFlight2PCPSInstantPair => "Cloud Flight 2",
			Products.CloudXFlight2Xbox => "CloudX Flight 2",
			Products.Eve1800 => "Eve 1800",
			Products.Origins2_65 => "Origins 2 65",
			Products.Origins2_1800 => "Origins 2 1800",
			Products.ClutchTachi => "Clutch Tachi",
			Products.ClutchTalon => "Clutch Talon",
			Products.Origins2Pro65 => "Origins 2 Pro 65",
			Products.CloudStinger3WirelessPC => "Cloud Stinger 3 Wireless",
			Products.CloudXStinger3WirelessXbox => "CloudX Stinger 3 WL",
			Products.CloudStinger3WirelessPS => "Cloud Stinger 3 Wireless",
			Products.SoloCast2Pro => "SoloCast 2 Pro",
			Products.Emblems => "Instant Pair",
			Products.CloudAlphaAir => "Cloud Alpha Air",
			Products.Unknown => "Unknown",
			_ => throw new NotImplementedException(
				$"Display name for product '{product}' is not implemented.")
		};
	}
}
