using System;
using CommunicationHub;

namespace BELDATIX.Extensions;

/// <summary>
/// Marketing names for product codes. Several codes share one name, so a name cannot be mapped back
/// to a single code.
/// </summary>
internal static class ProductsExtension
{
	/// <summary>
	/// Any product code without an entry throws NotImplementedException, so every new Products
	/// value needs a line here before its name is requested.
	/// </summary>
	internal static string GetDisplayName(this Products product)
	{
		// Variants that differ only in connection or platform, such as Storm, Bolt, 2.4GHz, 8kRF
		// or For PS, show the same name as the base model.
		return product switch
		{
			Products.Product_Alloy_Core_RGB => "Alloy Core RGB",
			Products.Product_Alloy_Core_2_RGB => "Alloy Core 2 RGB",
			Products.Product_Alloy_Elite_2 => "Alloy Elite 2",
			Products.Product_Alloy_MKW_100 => "Alloy MKW 100",
			Products.Product_Alloy_Origins => "Alloy Origins",
			Products.Product_Alloy_Origins_2 => "Alloy Origins 2",
			Products.Product_Alloy_Origins_265 => "Alloy Origins 265",
			Products.Product_Alloy_Origins_2_Core => "Alloy Origins 2 Core",
			Products.Product_Alloy_Origins_60 => "Alloy Origins 60",
			Products.Product_Alloy_Origins_65 => "Alloy Origins 65",
			Products.Product_Alloy_Origins_Core => "Alloy Origins Core",
			Products.Product_Alloy_Rise => "Alloy Rise",
			Products.Product_Alloy_Rise_75 => "Alloy Rise 75",
			Products.Product_Alloy_Rise_75_Wireless => "Alloy Rise 75 Wireless",
			Products.Product_Audio_Mixer => "Audio Mixer",
			Products.Product_Cirro_Buds => "Cirro Buds",
			Products.Product_Cloud_Alpha_S => "Cloud Alpha S",
			Products.Product_Cloud_Alpha_Wireless => "Cloud Alpha Wireless",
			Products.Product_Cloud_Alpha_2_Wireless => "Cloud Alpha 2 Wireless",
			Products.Product_Cloud_Buds => "Cloud Buds",
			Products.Product_Cloud_Core_Wireless => "Cloud Core Wireless",
			Products.Product_Cloud_Flight => "Cloud Flight",
			Products.Product_Cloud_Flight_For_PS => "Cloud Flight For PS",
			Products.Product_Cloud_II => "Cloud II",
			Products.Product_Cloud_II_Core_Wireless => "Cloud II Core Wireless",
			Products.Product_Cloud_II_Core_Wireless_Bolt => "Cloud III",
			Products.Product_Cloud_II_Core_Wireless_Strom => "Cloud III",
			Products.Product_Cloud_II_Core_Wireless_2_4GHz => "Cloud III",
			Products.Product_Cloud_III_S_Wireless => "Cloud III S Wireless",
			Products.Product_Cloud_III_S_Wireless_Bolt => "Cloud III S Wireless",
			Products.Product_Cloud_III_S_Wireless_Storm => "Cloud III S Wireless",
			Products.Product_Cloud_III_Wireless => "Cloud III Wireless",
			Products.Product_Cloud_III_Wireless_Storm => "Cloud III Wireless",
			Products.Product_Cloud_II_Wireless => "Cloud II Wireless",
			Products.Product_Cloud_MIX => "Cloud MIX",
			Products.Product_Cloud_MIX_2 => "Cloud MIX 2",
			Products.Product_Cloud_MIX_Buds => "Cloud MIX Buds",
			Products.Product_Cloud_MIX_Buds_2 => "Cloud MIX Buds 2",
			Products.Product_Cloud_Revolver_S => "Cloud Revolver S",
			Products.Product_Cloud_Stinger_2_Wireless => "Cloud Stinger 2 Wireless",
			Products.Product_Cloud_Stinger_Core_Wireless => "Cloud Stinger Core Wireless",
			Products.Product_Cloud_Stinger_Core_Wireless_7_1 => "Cloud Stinger Core Wireless 7.1",
			Products.Product_Cloud_Stinger_Core_Wireless_PS4_PS5 => "Cloud Stinger Core Wireless (PS4/PS5)",
			Products.Product_Cloud_Stinger_S => "Cloud Stinger S",
			Products.Product_CloudX_Flight => "CloudX Flight",
			Products.Product_CloudX_Stinger_Core_Wireless => "CloudX Stinger Core Wireless",
			Products.Product_Clutch => "Clutch",
			Products.Product_Clutch_Gladiate => "Clutch Gladiate",
			Products.Product_Clutch_Gladiate_RGB => "Clutch Gladiate RGB",
			Products.Product_Clutch_Tanto => "Clutch Tanto",
			Products.Product_DuoCast => "DuoCast",
			Products.Product_FURY_Ultra => "FURY Ultra",
			Products.Product_Cloud_Orbit_S => "Cloud Orbit S",
			Products.Product_Pulsefire_Core => "Pulsefire Core",
			Products.Product_Pulsefire_Dart => "Pulsefire Dart",
			Products.Product_Pulsefire_FPS_Pro => "Pulsefire FPS Pro",
			Products.Product_Pulsefire_Fuse => "Pulsefire Fuse",
			Products.Product_Pulsefire_Haste => "Pulsefire Haste",
			Products.Product_Pulsefire_Haste_2 => "Pulsefire Haste 2",
			Products.Product_Pulsefire_Haste_2_Core_Wireless => "Pulsefire Haste 2 Core Wireless",
			Products.Product_Pulsefire_Haste_2_Core => "Pulsefire Haste 2 Core",
			Products.Product_Pulsefire_Haste_2_Mini => "Pulsefire Haste 2 Mini",
			Products.Product_Pulsefire_Haste_2_S => "Pulsefire Haste 2 S",
			Products.Product_Pulsefire_Haste_2_Pro => "Pulsefire Haste 2 Pro",
			Products.Product_Pulsefire_Haste_2_Pro_2_4GHZ => "Pulsefire Haste 2 Pro",
			Products.Product_Pulsefire_Haste_2_Wireless => "Pulsefire Haste 2 Wireless",
			Products.Product_Pulsefire_Haste_Wireless => "Pulsefire Haste Wireless",
			Products.Product_Pulsefire_Haste_3_Pro => "Pulsefire Haste 3 Pro",
			Products.Product_Pulsefire_Haste_3_Wireless => "Pulsefire Haste 3 Wireless",
			Products.Product_Pulsefire_Haste_3 => "Pulsefire Haste 3",
			Products.Product_Pulsefire_Mat_RGB => "Pulsefire Mat RGB",
			Products.Product_Pulsefire_Raid => "Pulsefire Raid",
			Products.Product_Pulsefire_Saga => "Pulsefire Saga",
			Products.Product_Pulsefire_Saga_Pro => "Pulsefire Saga Pro",
			Products.Product_Pulsefire_Saga_Pro_8kRF => "Pulsefire Saga Pro",
			Products.Product_Pulsefire_Surge => "Pulsefire Surge",
			Products.Product_Pulsefire_Warp => "Pulsefire Warp",
			Products.Product_QuadCast => "QuadCast",
			Products.Product_QuadCast_2 => "QuadCast 2",
			Products.Product_QuadCast_2_S => "QuadCast 2 S",
			Products.Product_QuadCast_S => "QuadCast S",
			Products.Product_SoloCast => "SoloCast",
			Products.Product_SoloCast_2 => "SoloCast 2",
			Products.Product_Vision => "Vision",
			Products.Product_Vision_S => "Vision S",
			Products.Product_FlipCast => "FlipCast",
			Products.Product_Cloud_Flight_2 => "Cloud Flight 2",
			Products.Product_Cloud_Flight_2_For_PS => "Cloud Flight 2",
			Products.Product_CloudX_Flight_2 => "CloudX Flight 2",
			Products.Product_Eve_1800 => "Eve 1800",
			Products.Product_Origins_2_65 => "Origins 2 65",
			Products.Product_Origins_2_1800 => "Origins 2 1800",
			Products.Product_Clutch_Tachi => "Clutch Tachi",
			Products.Product_Clutch_Talon => "Clutch Talon",
			Products.Product_Origins_2_Pro_65 => "Origins 2 Pro 65",
			Products.Product_Cloud_Stinger_3_Wireless => "Cloud Stinger 3 Wireless",
			Products.Product_CloudX_Stinger_3_WL => "CloudX Stinger 3 WL",
			Products.Product_CloudX_Stinger_3_Wireless => "Cloud Stinger 3 Wireless",
			Products.Product_SoloCast_2_Pro => "SoloCast 2 Pro",
			Products.Product_Instant_Pair => "Instant Pair",
			Products.Product_Cloud_Alpha_Air => "Cloud Alpha Air",
			Products.Product_Unknown => "Unknown",
			_ => throw new NotImplementedException(
				$"Display name for product '{product}' is not implemented.")
		};
	}
}
