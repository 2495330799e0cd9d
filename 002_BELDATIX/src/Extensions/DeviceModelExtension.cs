using BELDATIX.Configurations;
using BELDATIX.Configurations.Gamepads;
using BELDATIX.Configurations.Headsets;
using BELDATIX.Configurations.Keyboards;
using BELDATIX.Configurations.Microphones;
using BELDATIX.Configurations.Mouses;
using System;
using CommunicationHub;

namespace BELDATIX.Extensions
{
    /// <summary>
    /// Each lookup returns a fresh configuration object on every call, so no state is shared
    /// between two calls for the same model. A caller that needs to keep state must hold on to the
    /// instance it receives.
    /// </summary>
    internal static class DeviceModelExtension
    {
        /// <summary>
        /// Returns the lighting configuration for a model. Throws NotImplementedException for any
        /// model without an arm, so a caller must only ask for models known to have lighting.
        /// </summary>
        internal static ILightConfiguration GetDeviceLightConfiguration(this Products deviceModel)
        {
            // Each arm must name a class that implements ILightConfiguration. The same class may
            // appear in several of these switches because one configuration type can implement
            // several of the interfaces.
            return deviceModel switch
            {
                Products.SelviTec_Alloy_Rise => new AlloyRiseConfiguration(),
                Products.SelviTec_Alloy_Rise_75 => new AlloyRise75Configuration(),
                Products.SelviTec_Alloy_Rise_75_Wireless => new AlloyRise75WirelessConfiguration(),
                Products.SelviTec_QuadCast_2_S => new QuadCast2SConfiguration(),
                Products.SelviTec_Pulsefire_Haste_2 => new PulsefireHaste2Configuration(),
                Products.SelviTec_Cloud_Alpha_2_Wireless => new CloudAlpha2WirelessConfiguration(),
                Products.SelviTec_FlipCast => new FlipCastConfiguration(),
                Products.SelviTec_Pulsefire_Saga => new PulsefireSagaConfiguration(),
                Products.SelviTec_Cloud_Flight_2_PCPS => new CloudFlight2PCPSConfiguration(),
                Products.SelviTec_Cloud_Flight_2_PCPS_Instant_Pair => new CloudFlight2PCPSInstantPairConfiguration(),
                Products.SelviTec_CloudX_Flight_2_Xbox => new CloudXFlight2XboxConfiguration(),
                Products.SelviTec_Eve_1800 => new Eve1800Configuration(),
                Products.SelviTec_Origins_26_5 => new Origins265Configuration(),
                Products.SelviTec_Origins_21_800 => new Origins21800Configuration(),
                Products.SelviTec_Clutch_Tachi => new ClutchTachiConfiguration(),
                Products.SelviTec_Origins_2_Pro_65 => new Origins2Pro65Configuration(),
                Products.SelviTec_Pulsefire_Haste_2_S => new PulsefireHaste2SConfiguration(),
                Products.SelviTec_Pulsefire_Saga_Pro => new PulsefireSagaProConfiguration(),
                Products.SelviTec_Pulsefire_Saga_Pro_Instant_Pair => new PulsefireSagaProInstantPairConfiguration(),
                Products.SelviTec_Pulsefire_Haste_2_Pro => new PulsefireHaste2ProConfiguration(),
                Products.SelviTec_Pulsefire_Haste_2_Pro_Instant_Pair => new PulsefireHaste2ProInstantPairConfiguration(),
                Products.SelviTec_SoloCast_2_Pro => new SoloCast2ProConfiguration(),
                Products.SelviTec_Pulsefire_Haste_2_Wireless => new PulsefireHaste2WirelessConfiguration(),

                _ => throw new NotImplementedException($"{deviceModel} not implemented ILightConfiguration yet")
            };
        }

        /// <summary>
        /// Returns the key configuration for a model, and throws NotImplementedException for any
        /// model without an arm. Some models listed here, such as the Haste 3 family and Clutch
        /// Talon, are missing from the light lookup, so the two lists cannot be treated as the
        /// same.
        /// </summary>
        internal static IKeyConfiguration GetDeviceKeyConfiguration(this Products deviceModel)
        {
            // Each arm must name a class that implements IKeyConfiguration. The order of the arms
            // does not matter, because every pattern names a distinct enum value.
            return deviceModel switch
            {
                Products.SelviTec_Alloy_Rise => new AlloyRiseConfiguration(),
                Products.SelviTec_Alloy_Rise_75 => new AlloyRise75Configuration(),
                Products.SelviTec_Alloy_Rise_75_Wireless => new AlloyRise75WirelessConfiguration(),
                Products.SelviTec_Pulsefire_Haste_2 => new PulsefireHaste2Configuration(),
                Products.SelviTec_Cloud_Alpha_2_Wireless => new CloudAlpha2WirelessConfiguration(),
                Products.SelviTec_Pulsefire_Saga => new PulsefireSagaConfiguration(),
                Products.SelviTec_Eve_1800 => new Eve1800Configuration(),
                Products.SelviTec_Origins_26_5 => new Origins265Configuration(),
                Products.SelviTec_Origins_21_800 => new Origins21800Configuration(),
                Products.SelviTec_Clutch_Tachi => new ClutchTachiConfiguration(),
                Products.SelviTec_Origins_2_Pro_65 => new Origins2Pro65Configuration(),
                Products.SelviTec_Pulsefire_Haste_2_S => new PulsefireHaste2SConfiguration(),
                Products.SelviTec_Pulsefire_Saga_Pro => new PulsefireSagaProConfiguration(),
                Products.SelviTec_Pulsefire_Saga_Pro_Instant_Pair => new PulsefireSagaProInstantPairConfiguration(),
                Products.SelviTec_Pulsefire_Haste_2_Pro => new PulsefireHaste2ProConfiguration(),
                Products.SelviTec_Pulsefire_Haste_2_Pro_Instant_Pair => new PulsefireHaste2ProInstantPairConfiguration(),
                Products.SelviTec_Pulsefire_Haste_2_Wireless => new PulsefireHaste2WirelessConfiguration(),
                Products.SelviTec_Pulsefire_Haste_3_Pro => new PulsefireHaste3ProConfiguration(),
                Products.SelviTec_Pulsefire_Haste_3_Wireless => new PulsefireHaste3WirelessConfiguration(),
                Products.SelviTec_Clutch_Talon => new ClutchTalonConfiguration(),
                Products.SelviTec_Pulsefire_Haste_3 => new PulsefireHaste3Configuration(),

                _ => throw new NotImplementedException($"{deviceModel} not implemented IKeyConfiguration yet")
            };
        }

        /// <summary>
        /// Several enum values share one configuration type here, and those types receive
        /// deviceModel so one class can serve every listed variant. When adding a variant to such a
        /// group, add it to the "or" pattern rather than as a separate arm, or it will get a
        /// different object.
        /// </summary>
        internal static IAudioConfiguration GetDeviceAudioConfiguration(this Products deviceModel)
        {
            // The set of models here is not the same as the light or key sets, so a model that has
            // audio settings may still throw from the other lookups. Check each lookup on its own
            // before assuming a model is covered.
            return deviceModel switch
            {
                Products.SelviTec_QuadCast_2_S => new QuadCast2SConfiguration(),
                Products.SelviTec_DuoCast => new SoloCast2Configuration(),
                Products.SelviTec_Cloud_Alpha_2_Wireless => new CloudAlpha2WirelessConfiguration(),
                Products.SelviTec_FlipCast => new FlipCastConfiguration(),
                Products.SelviTec_Cloud_III_Gaming_S_Headset_7_1_Surround_Sound_Denon_USB_Headset_PC_PS5_Black_DTS_Headphone_X_v2_0_PS5 or Products.SelviTec_Cloud_III_Gaming_S_Headset_7_1_Surround_Sound_Denon_USB_Headset_PC_PS5_DTS_Headphone_X_v2_0_PS5 or Products.SelviTec_Cloud_III_Gaming_S_Headset_7_1_Surround_Sound_Denon_USB_Headset_PC_PS5_Wireless_DTS_Headphone_X_v2_0_PS5 => new Cloud3SWirelessConfiguration(deviceModel),
                Products.SelviTec_Cloud_Flight_2_PCPS => new CloudFlight2PCPSConfiguration(),
                Products.SelviTec_Cloud_Flight_2_PCPS_Instant_Pair => new CloudFlight2PCPSInstantPairConfiguration(),
                Products.SelviTec_CloudX_Flight_2_Xbox => new CloudXFlight2XboxConfiguration(),
                Products.SelviTec_Cloud_III_Gaming_Headset_Black_DTS_Headphone_X_v2_0_1 or Products.SelviTec_Cloud_III_Gaming_Headset_Ice_White_DTS_Headphone_X_v2_0_1 or Products.SelviTec_Cloud_III_Gaming_Headset_Red_DTS_Headphone_X_v2_0_1 => new Cloud3Configuration(deviceModel),
                Products.SelviTec_Cloud_III_Wireless_Gaming_Headset_BLACK_DTS_Headphone_X_v2_0_USB_C_1 or Products.SelviTec_Cloud_III_Wireless_Gaming_Headset_WHITE_DTS_Headphone_X_v2_0_USB_C_1 => new Cloud3WirelessConfiguration(deviceModel),
                Products.SelviTec_Cloud_Stinger_2_Wireless or Products.SelviTec_Cloud_Stinger_2_Wireless_BLACK or Products.SelviTec_Cloud_Stinger_2_Wireless_WHITE => new CloudStinger3WirelessConfiguration(deviceModel),
                Products.SelviTec_SoloCast_2_Pro => new SoloCast2ProConfiguration(),
                Products.SelviTec_Cloud_Alpha_Air_Gaming_Headset_Black_DTS_Headphone_X_v2_0_1 => new CloudAlphaAirConfiguration(),

                _ => throw new NotImplementedException($"{deviceModel} not implemented IAudioConfiguration yet")
            };
        }

        /// <summary>
        /// Returns the sensor configuration. Only the Pulsefire models are listed; every other
        /// model throws NotImplementedException.
        /// </summary>
        internal static ISensorConfiguration GetSensorConfiguration(this Products deviceModel)
        {
            // A new Pulsefire model needs an arm here as well as in the key, general and setting
            // lookups, because each of those switches is separate.
            return deviceModel switch
            {
                Products.SelviTec_Pulsefire_Haste_2 => new PulsefireHaste2Configuration(),
                Products.SelviTec_Pulsefire_Saga => new PulsefireSagaConfiguration(),
                Products.SelviTec_Pulsefire_Haste_2_S => new PulsefireHaste2SConfiguration(),
                Products.SelviTec_Pulsefire_Saga_Pro => new PulsefireSagaProConfiguration(),
                Products.SelviTec_Pulsefire_Saga_Pro_Instant_Pair => new PulsefireSagaProInstantPairConfiguration(),
                Products.SelviTec_Pulsefire_Haste_2_Pro => new PulsefireHaste2ProConfiguration(),
                Products.SelviTec_Pulsefire_Haste_2_Pro_Instant_Pair => new PulsefireHaste2ProInstantPairConfiguration(),
                Products.SelviTec_Pulsefire_Haste_2_Wireless => new PulsefireHaste2WirelessConfiguration(),
                Products.SelviTec_Pulsefire_Haste_3_Pro => new PulsefireHaste3ProConfiguration(),
                Products.SelviTec_Pulsefire_Haste_3_Wireless => new PulsefireHaste3WirelessConfiguration(),
                Products.SelviTec_Pulsefire_Haste_3 => new PulsefireHaste3Configuration(),

                _ => throw new NotImplementedException($"{deviceModel} not implemented ISensorConfiguration yet")
            };
        }

        /// <summary>
        /// Returns the general configuration. This is the widest of the lookups, but a model
        /// missing from it still throws NotImplementedException.
        /// </summary>
        internal static IGeneralConfiguration GetGeneralConfiguration(this Products deviceModel)
        {
            // Grouped headset variants pass deviceModel into their shared configuration type, the
            // same as in the audio and setting lookups. Keep those groups identical across the
            // switches so a variant resolves to the same type everywhere.
            return deviceModel switch
            {
                Products.SelviTec_Cloud_Alpha_2_Wireless => new CloudAlpha2WirelessConfiguration(),
                Products.SelviTec_Alloy_Rise => new AlloyRiseConfiguration(),
                Products.SelviTec_Alloy_Rise_75 => new AlloyRise75Configuration(),
                Products.SelviTec_Alloy_Rise_75_Wireless => new AlloyRise75WirelessConfiguration(),
                Products.SelviTec_FlipCast => new FlipCastConfiguration(),
                Products.SelviTec_QuadCast_2_S => new QuadCast2SConfiguration(),
                Products.SelviTec_DuoCast => new SoloCast2Configuration(),
                Products.SelviTec_Pulsefire_Haste_2 => new PulsefireHaste2Configuration(),
                Products.SelviTec_Pulsefire_Saga => new PulsefireSagaConfiguration(),
                Products.SelviTec_Cloud_III_Gaming_S_Headset_7_1_Surround_Sound_Denon_USB_Headset_PC_PS5_Black_DTS_Headphone_X_v2_0_PS5 or Products.SelviTec_Cloud_III_Gaming_S_Headset_7_1_Surround_Sound_Denon_USB_Headset_PC_PS5_DTS_Headphone_X_v2_0_PS5 or Products.SelviTec_Cloud_III_Gaming_S_Headset_7_1_Surround_Sound_Denon_USB_Headset_PC_PS5_Wireless_DTS_Headphone_X_v2_0_PS5 => new Cloud3SWirelessConfiguration(deviceModel),
                Products.SelviTec_Cloud_Flight_2_PCPS => new CloudFlight2PCPSConfiguration(),
                Products.SelviTec_Cloud_Flight_2_PCPS_Instant_Pair => new CloudFlight2PCPSInstantPairConfiguration(),
                Products.SelviTec_CloudX_Flight_2_Xbox => new CloudXFlight2XboxConfiguration(),
                Products.SelviTec_Eve_1800 => new Eve1800Configuration(),
                Products.SelviTec_Origins_26_5 => new Origins265Configuration(),
                Products.SelviTec_Origins_21_800 => new Origins21800Configuration(),
                Products.SelviTec_Clutch_Tachi => new ClutchTachiConfiguration(),
                Products.SelviTec_Origins_2_Pro_65 => new Origins2Pro65Configuration(),
                Products.SelviTec_Pulsefire_Haste_2_S => new PulsefireHaste2SConfiguration(),
                Products.SelviTec_Cloud_III_Gaming_Headset_Black_DTS_Headphone_X_v2_0_1 or Products.SelviTec_Cloud_III_Gaming_Headset_Ice_White_DTS_Headphone_X_v2_0_1 or Products.SelviTec_Cloud_III_Gaming_Headset_Red_DTS_Headphone_X_v2_0_1 => new Cloud3Configuration(deviceModel),
                Products.SelviTec_Cloud_III_Wireless_Gaming_Headset_BLACK_DTS_Headphone_X_v2_0_USB_C_1 or Products.SelviTec_Cloud_III_Wireless_Gaming_Headset_WHITE_DTS_Headphone_X_v2_0_USB_C_1 => new Cloud3WirelessConfiguration(deviceModel),
                Products.SelviTec_Cloud_Stinger_2_Wireless or Products.SelviTec_Cloud_Stinger_2_Wireless_BLACK or Products.SelviTec_Cloud_Stinger_2_Wireless_WHITE => new CloudStinger3WirelessConfiguration(deviceModel),
                Products.SelviTec_Pulsefire_Saga_Pro => new PulsefireSagaProConfiguration(),
                Products.SelviTec_Pulsefire_Saga_Pro_Instant_Pair => new PulsefireSagaProInstantPairConfiguration(),
                Products.SelviTec_Pulsefire_Haste_2_Pro => new PulsefireHaste2ProConfiguration(),
                Products.SelviTec_Pulsefire_Haste_2_Pro_Instant_Pair => new PulsefireHaste2ProInstantPairConfiguration(),
                Products.SelviTec_Pulsefire_Haste_3_Pro => new PulsefireHaste3ProConfiguration(),
                Products.SelviTec_Pulsefire_Haste_3_Wireless => new PulsefireHaste3WirelessConfiguration(),
                Products.SelviTec_Pulsefire_Haste_3 => new PulsefireHaste3Configuration(),
                Products.SelviTec_SoloCast_2_Pro => new SoloCast2ProConfiguration(),
                Products.SelviTec_Pulsefire_Haste_2_Wireless => new PulsefireHaste2WirelessConfiguration(),
                Products.SelviTec_Cloud_Alpha_Air_Gaming_Headset_Black_DTS_Headphone_X_v2_0_1 => new CloudAlphaAirConfiguration(),
                Products.SelviTec_Clutch_Talon => new ClutchTalonConfiguration(),

                _ => throw new NotImplementedException($"{deviceModel} not implemented for IGeneralConfiguration yet")
            };
        }

        /// <summary>
        /// Returns the setting configuration. Models without an arm, such as the Alloy Rise
        /// keyboards and Eve 1800, throw NotImplementedException here even though they have light
        /// and general configurations.
        /// </summary>
        internal static ISettingConfiguration GetDeviceSettingConfiguration(this Products deviceModel)
        {
            // Each arm must name a class that implements ISettingConfiguration. The text of the
            // exception message includes the model name, which helps when tracing which lookup
            // failed.
            return deviceModel switch
            {
                Products.SelviTec_Cloud_Flight_2_PCPS => new CloudFlight2PCPSConfiguration(),
                Products.SelviTec_Cloud_Flight_2_PCPS_Instant_Pair => new CloudFlight2PCPSInstantPairConfiguration(),
                Products.SelviTec_CloudX_Flight_2_Xbox => new CloudXFlight2XboxConfiguration(),
                Products.SelviTec_Pulsefire_Haste_3_Pro => new PulsefireHaste3ProConfiguration(),
                Products.SelviTec_Pulsefire_Haste_3 => new PulsefireHaste3Configuration(),
                Products.SelviTec_Pulsefire_Haste_3_Wireless => new PulsefireHaste3WirelessConfiguration(),
                Products.SelviTec_Pulsefire_Haste_2 => new PulsefireHaste2Configuration(),
                Products.SelviTec_Pulsefire_Haste_2_S => new PulsefireHaste2SConfiguration(),
                Products.SelviTec_Pulsefire_Haste_2_Wireless => new PulsefireHaste2WirelessConfiguration(),
                Products.SelviTec_Pulsefire_Haste_2_Pro => new PulsefireHaste2ProConfiguration(),
                Products.SelviTec_Pulsefire_Haste_2_Pro_Instant_Pair => new PulsefireHaste2ProInstantPairConfiguration(),
                Products.SelviTec_Pulsefire_Saga_Pro => new PulsefireSagaProConfiguration(),
                Products.SelviTec_Pulsefire_Saga_Pro_Instant_Pair => new PulsefireSagaProInstantPairConfiguration(),
                Products.SelviTec_Pulsefire_Saga => new PulsefireSagaConfiguration(),
                Products.SelviTec_Cloud_Alpha_2_Wireless => new CloudAlpha2WirelessConfiguration(),
                Products.SelviTec_Cloud_III_Wireless_Gaming_Headset_BLACK_DTS_Headphone_X_v2_0_USB_C_1 or Products.SelviTec_Cloud_III_Wireless_Gaming_Headset_WHITE_DTS_Headphone_X_v2_0_USB_C_1 => new Cloud3WirelessConfiguration(deviceModel),
                Products.SelviTec_Cloud_Stinger_2_Wireless or Products.SelviTec_Cloud_Stinger_2_Wireless_BLACK or Products.SelviTec_Cloud_Stinger_2_Wireless_WHITE => new CloudStinger3WirelessConfiguration(deviceModel),
                Products.SelviTec_Cloud_III_Gaming_S_Headset_7_1_Surround_Sound_Denon_USB_Headset_PC_PS5_Black_DTS_Headphone_X_v2_0_PS5 or Products.SelviTec_Cloud_III_Gaming_S_Headset_7_1_Surround_Sound_Denon_USB_Headset_PC_PS5_DTS_Headphone_X_v2_0_PS5 or Products.SelviTec_Cloud_III_Gaming_S_Headset_7_1_Surround_Sound_Denon_USB_Headset_PC_PS5_Wireless_DTS_Headphone_X_v2_0_PS5 => new Cloud3SWirelessConfiguration(deviceModel),
                Products.SelviTec_Clutch_Talon => new ClutchTalonConfiguration(),
                Products.SelviTec_SoloCast_2_Pro => new SoloCast2ProConfiguration(),
                Products.SelviTec_Origins_2_Pro_65 => new Origins2Pro65Configuration(),

                _ => throw new NotImplementedException($"{deviceModel} not implemented ISettingConfiguration yet")
            };
        }

        /// <summary>
        /// The return type allows null, but every listed model returns a new object and any other
        /// model throws. Callers should catch the exception or check the model first; a null check
        /// alone does not cover unlisted models.
        /// </summary>
        internal static ICalibrationConfiguration? GetDeviceCalibrationConfiguration(this Products deviceModel)
        {
            // Only three models have calibration. Adding a model requires its configuration class
            // to implement ICalibrationConfiguration, or this arm will not compile.
            return deviceModel switch
            {
                Products.SelviTec_Origins_2_Pro_65 => new Origins2Pro65Configuration(),
                Products.SelviTec_Clutch_Tachi => new ClutchTachiConfiguration(),
                Products.SelviTec_Clutch_Talon => new ClutchTalonConfiguration(),

                _ => throw new NotImplementedException($"{deviceModel} not implemented ICalibrationConfiguration yet")
            };
        }

        /// <summary>
        /// Only the instant-pair variants are listed. The plain models with the same family name
        /// throw here, because they fall to the default arm.
        /// </summary>
        internal static IInstantPairConfiguration? GetInstantPairConfiguration(this Products deviceModel)
        {
            // For the Cloud III S family, only the Wireless value is matched. The two other values
            // that GetDeviceAudioConfiguration groups with it are not listed, so they throw here.
            return deviceModel switch
            {
                Products.SelviTec_Cloud_III_Gaming_S_Headset_7_1_Surround_Sound_Denon_USB_Headset_PC_PS5_Wireless_DTS_Headphone_X_v2_0_PS5 => new Cloud3SWirelessConfiguration(deviceModel),
                Products.SelviTec_Cloud_Flight_2_PCPS_Instant_Pair => new CloudFlight2PCPSInstantPairConfiguration(),
                Products.SelviTec_Pulsefire_Haste_2_Pro_Instant_Pair => new PulsefireHaste2ProInstantPairConfiguration(),
                Products.SelviTec_Pulsefire_Saga_Pro_Instant_Pair => new PulsefireSagaProInstantPairConfiguration(),

                _ => throw new NotImplementedException($"{deviceModel} not implemented IInstantPairConfiguration yet")
            };
        }

        /// <summary>
        /// Reports whether a model has a front-end view. Any model not listed returns false instead
        /// of throwing, so this check is safe to call before the configuration lookups.
        /// </summary>
        internal static bool IsFrontSupported(this Products deviceModel)
        {
            // Every arm yields true, so the list is the whole supported set. A new model with a
            // view must be added explicitly, or it falls to false.
            return deviceModel switch
            {
                Products.SelviTec_Alloy_Rise => true,
                Products.SelviTec_Alloy_Rise_75 => true,
                Products.SelviTec_Alloy_Rise_75_Wireless => true,
                Products.SelviTec_Pulsefire_Haste_2 => true,
                Products.SelviTec_QuadCast_2_S => true,
                Products.SelviTec_DuoCast => true,
                Products.SelviTec_Cloud_Alpha_2_Wireless => true,
                Products.SelviTec_FlipCast => true,
                Products.SelviTec_Pulsefire_Saga => true,
                Products.SelviTec_Cloud_III_Gaming_S_Headset_7_1_Surround_Sound_Denon_USB_Headset_PC_PS5_DTS_Headphone_X_v2_0_PS5 => true,
                Products.SelviTec_Cloud_III_Gaming_S_Headset_7_1_Surround_Sound_Denon_USB_Headset_PC_PS5_Black_DTS_Headphone_X_v2_0_PS5 => true,
                Products.SelviTec_Cloud_III_Gaming_S_Headset_7_1_Surround_Sound_Denon_USB_Headset_PC_PS5_Wireless_DTS_Headphone_X_v2_0_PS5 => true,
                Products.SelviTec_Cloud_Flight_2_PCPS => true,
                Products.SelviTec_Cloud_Flight_2_PCPS_Instant_Pair => true,
                Products.SelviTec_CloudX_Flight_2_Xbox => true,
                Products.SelviTec_Eve_1800 => true,
                Products.SelviTec_Origins_26_5 => true,
                Products.SelviTec_Origins_21_800 => true,
                Products.SelviTec_Clutch_Tachi => true,
                Products.SelviTec_Origins_2_Pro_65 => true,
                Products.SelviTec_Pulsefire_Haste_2_S => true,
                Products.SelviTec_Cloud_III_Gaming_Headset_Black_DTS_Headphone_X_v2_0_1 => true,
                Products.SelviTec_Cloud_III_Gaming_Headset_Red_DTS_Headphone_X_v2_0_1 => true,
                Products.SelviTec_Cloud_III_Wireless_Gaming_Headset_BLACK_DTS_Headphone_X_v2_0_USB_C_1 => true,
                Products.SelviTec_Cloud_III_Wireless_Gaming_Headset_WHITE_DTS_Headphone_X_v2_0_USB_C_1 => true,
                Products.SelviTec_Cloud_Stinger_2_Wireless => true,
                Products.SelviTec_Cloud_Stinger_2_Wireless_BLACK => true,
                Products.SelviTec_Cloud_Stinger_2_Wireless_WHITE => true,
                Products.SelviTec_Pulsefire_Saga_Pro => true,
                Products.SelviTec_Pulsefire_Saga_Pro_Instant_Pair => true,
                Products.SelviTec_MicrophoneIsOnMute => true,
                Products.SelviTec_Pulsefire_Haste_2_Pro => true,
                Products.SelviTec_Pulsefire_Haste_2_Pro_Instant_Pair => true,
                Products.SelviTec_Pulsefire_Haste_3_Pro => true,
                Products.SelviTec_Pulsefire_Haste_3_Wireless => true,
                Products.SelviTec_Pulsefire_Haste_3 => true,
                Products.SelviTec_SoloCast_2_Pro => true,
                Products.SelviTec_Pulsefire_Haste_2_Wireless => true,
                Products.SelviTec_Cloud_Alpha_Air_Gaming_Headset_Black_DTS_Headphone_X_v2_0_1 => true,
                Products.SelviTec_Cloud_III_Gaming_Headset_Ice_White_DTS_Headphone_X_v2_0_1 => true,
                Products.SelviTec_Clutch_Talon => true,

                _ => false
            };
        }

        /// <summary>
        /// Reports whether holding a key repeats it. Every model returns true except Cloud Alpha 2
        /// Wireless, including models with no key configuration at all.
        /// </summary>
        internal static bool IsSupportedHoldRepeat(this Products deviceModel)
        {
            // This is an exclusion list. To disable hold-repeat for another model, add an arm that
            // returns false.
            return deviceModel switch
            {
                Products.SelviTec_Cloud_Alpha_2_Wireless => false,

                _ => true
            };
        }
    }
}
