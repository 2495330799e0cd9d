/*
 * Maps a Products value to objects describing what that device model can do, with one lookup per
 * capability: lighting, keys, audio, sensor, general, settings, calibration and instant pairing,
 * plus two yes/no feature checks. Each lookup is a switch expression that builds a new
 * configuration object on every call, so nothing is cached or shared between callers. One
 * configuration class often serves several lookups; AlloyRise, for example, gets
 * AlloyRiseConfiguration as its light, key and general configuration. A model missing from a
 * lookup throws NotImplementedException, while the two boolean checks fall back to a default
 * instead.
 */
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
    /// Which tables list a model is what defines its capabilities here. A configuration class can
    /// only appear in a table whose interface it implements, because each switch arm must convert
    /// to that method's return type. Adding a model therefore means adding it to each table that
    /// matches its class.
    /// </summary>
    internal static class DeviceModelExtension
    {
        /// <summary>
        /// Returns the lighting configuration for a model by pattern matching on the enum, with no
        /// lookup table or reflection.
        /// </summary>
        internal static ILightConfiguration GetDeviceLightConfiguration(this Products deviceModel)
        {
            // Every arm allocates a fresh instance, so two calls for the same model give two
            // distinct objects. ClutchTalon and the PulsefireHaste3 models appear in the key table
            // but not here, so GetDeviceLightConfiguration(Products.ClutchTalon) reaches the
            // default arm and throws.
            return deviceModel switch
            {
                Products.AlloyRise => new AlloyRiseConfiguration(),
                Products.AlloyRise75 => new AlloyRise75Configuration(),
                Products.AlloyRise75Wireless => new AlloyRise75WirelessConfiguration(),
                Products.QuadCast2S => new QuadCast2SConfiguration(),
                Products.PulsefireHaste2 => new PulsefireHaste2Configuration(),
                Products.CloudAlpha2Wireless => new CloudAlpha2WirelessConfiguration(),
                Products.FlipCast => new FlipCastConfiguration(),
                Products.PulsefireSaga => new PulsefireSagaConfiguration(),
                Products.CloudFlight2PCPS => new CloudFlight2PCPSConfiguration(),
                Products.CloudFlight2PCPSInstantPair => new CloudFlight2PCPSInstantPairConfiguration(),
                Products.CloudXFlight2Xbox => new CloudXFlight2XboxConfiguration(),
                Products.Eve1800 => new Eve1800Configuration(),
                Products.Origins2_65 => new Origins265Configuration(),
                Products.Origins2_1800 => new Origins21800Configuration(),
                Products.ClutchTachi => new ClutchTachiConfiguration(),
                Products.Origins2Pro65 => new Origins2Pro65Configuration(),
                Products.PulsefireHaste2S => new PulsefireHaste2SConfiguration(),
                Products.PulsefireSagaPro => new PulsefireSagaProConfiguration(),
                Products.PulsefireSagaProInstantPair => new PulsefireSagaProInstantPairConfiguration(),
                Products.PulsefireHaste2Pro => new PulsefireHaste2ProConfiguration(),
                Products.PulsefireHaste2ProInstantPair => new PulsefireHaste2ProInstantPairConfiguration(),
                Products.SoloCast2Pro => new SoloCast2ProConfiguration(),
                Products.PulsefireHaste2Wireless => new PulsefireHaste2WirelessConfiguration(),

                _ => throw new NotImplementedException($"{deviceModel} not implemented ILightConfiguration yet")
            };
        }

        /// <summary>
        /// Returns the key configuration, covering keyboards, mice and CloudAlpha2Wireless. Callers
        /// must only ask for models listed here or handle the exception.
        /// </summary>
        internal static IKeyConfiguration GetDeviceKeyConfiguration(this Products deviceModel)
        {
            // QuadCast2S, FlipCast and SoloCast2Pro have light configurations but no arm here, so
            // asking them for a key configuration throws NotImplementedException instead of
            // returning an empty result.
            return deviceModel switch
            {
                Products.AlloyRise => new AlloyRiseConfiguration(),
                Products.AlloyRise75 => new AlloyRise75Configuration(),
                Products.AlloyRise75Wireless => new AlloyRise75WirelessConfiguration(),
                Products.PulsefireHaste2 => new PulsefireHaste2Configuration(),
                Products.CloudAlpha2Wireless => new CloudAlpha2WirelessConfiguration(),
                Products.PulsefireSaga => new PulsefireSagaConfiguration(),
                Products.Eve1800 => new Eve1800Configuration(),
                Products.Origins2_65 => new Origins265Configuration(),
                Products.Origins2_1800 => new Origins21800Configuration(),
                Products.ClutchTachi => new ClutchTachiConfiguration(),
                Products.Origins2Pro65 => new Origins2Pro65Configuration(),
                Products.PulsefireHaste2S => new PulsefireHaste2SConfiguration(),
                Products.PulsefireSagaPro => new PulsefireSagaProConfiguration(),
                Products.PulsefireSagaProInstantPair => new PulsefireSagaProInstantPairConfiguration(),
                Products.PulsefireHaste2Pro => new PulsefireHaste2ProConfiguration(),
                Products.PulsefireHaste2ProInstantPair => new PulsefireHaste2ProInstantPairConfiguration(),
                Products.PulsefireHaste2Wireless => new PulsefireHaste2WirelessConfiguration(),
                Products.PulsefireHaste3Pro => new PulsefireHaste3ProConfiguration(),
                Products.PulsefireHaste3Wireless => new PulsefireHaste3WirelessConfiguration(),
                Products.ClutchTalon => new ClutchTalonConfiguration(),
                Products.PulsefireHaste3 => new PulsefireHaste3Configuration(),

                _ => throw new NotImplementedException($"{deviceModel} not implemented IKeyConfiguration yet")
            };
        }

        /// <summary>
        /// Returns the audio configuration for headsets and microphones. Some arms cover a family
        /// of enum values with one class and pass the model into its constructor, so the instance
        /// can tell the variants apart.
        /// </summary>
        internal static IAudioConfiguration GetDeviceAudioConfiguration(this Products deviceModel)
        {
            // DuoCast is served by SoloCast2Configuration, not a class of its own. The "or"
            // patterns group variants: CloudIIIDTS matches the Cloud3Configuration arm and is
            // built as new Cloud3Configuration(Products.CloudIIIDTS). Any mouse or keyboard value
            // falls through and throws.
            return deviceModel switch
            {
                Products.QuadCast2S => new QuadCast2SConfiguration(),
                Products.DuoCast => new SoloCast2Configuration(),
                Products.CloudAlpha2Wireless => new CloudAlpha2WirelessConfiguration(),
                Products.FlipCast => new FlipCastConfiguration(),
                Products.CloudIIISWireless or Products.CloudIIISWirelessDTS or Products.CloudIIISWirelessInstantPair => new Cloud3SWirelessConfiguration(deviceModel),
                Products.CloudFlight2PCPS => new CloudFlight2PCPSConfiguration(),
                Products.CloudFlight2PCPSInstantPair => new CloudFlight2PCPSInstantPairConfiguration(),
                Products.CloudXFlight2Xbox => new CloudXFlight2XboxConfiguration(),
                Products.CloudIII or Products.CloudIIIDTS or Products.CloudIIISecondSource => new Cloud3Configuration(deviceModel),
                Products.CloudIIIWireless or Products.CloudIIIWirelessDTS => new Cloud3WirelessConfiguration(deviceModel),
                Products.CloudStinger3WirelessPC or Products.CloudXStinger3WirelessXbox or Products.CloudStinger3WirelessPS => new CloudStinger3WirelessConfiguration(deviceModel),
                Products.SoloCast2Pro => new SoloCast2ProConfiguration(),
                Products.CloudAlphaAir => new CloudAlphaAirConfiguration(),

                _ => throw new NotImplementedException($"{deviceModel} not implemented IAudioConfiguration yet")
            };
        }

        /// <summary>
        /// Returns the sensor configuration. Only Pulsefire mouse models are listed, so every
        /// keyboard, headset or microphone throws here.
        /// </summary>
        internal static ISensorConfiguration GetSensorConfiguration(this Products deviceModel)
        {
            // PulsefireSaga and PulsefireHaste2 get the same classes they get in the light, key
            // and general tables, so one object type answers all of these capability queries for a
            // mouse.
            return deviceModel switch
            {
                Products.PulsefireHaste2 => new PulsefireHaste2Configuration(),
                Products.PulsefireSaga => new PulsefireSagaConfiguration(),
                Products.PulsefireHaste2S => new PulsefireHaste2SConfiguration(),
                Products.PulsefireSagaPro => new PulsefireSagaProConfiguration(),
                Products.PulsefireSagaProInstantPair => new PulsefireSagaProInstantPairConfiguration(),
                Products.PulsefireHaste2Pro => new PulsefireHaste2ProConfiguration(),
                Products.PulsefireHaste2ProInstantPair => new PulsefireHaste2ProInstantPairConfiguration(),
                Products.PulsefireHaste2Wireless => new PulsefireHaste2WirelessConfiguration(),
                Products.PulsefireHaste3Pro => new PulsefireHaste3ProConfiguration(),
                Products.PulsefireHaste3Wireless => new PulsefireHaste3WirelessConfiguration(),
                Products.PulsefireHaste3 => new PulsefireHaste3Configuration(),

                _ => throw new NotImplementedException($"{deviceModel} not implemented ISensorConfiguration yet")
            };
        }

        /// <summary>
        /// Returns the general configuration, the widest table, with every model that any other
        /// configuration lookup lists. A model that passes IsFrontSupported can still throw here:
        /// Emblems is reported as supported but has no arm in this switch.
        /// </summary>
        internal static IGeneralConfiguration GetGeneralConfiguration(this Products deviceModel)
        {
            // Model families are grouped the same way as in the audio table, so a
            // CloudIIISWirelessInstantPair request builds Cloud3SWirelessConfiguration with that
            // exact model. The general and audio lookups therefore carry the same variant.
            return deviceModel switch
            {
                Products.CloudAlpha2Wireless => new CloudAlpha2WirelessConfiguration(),
                Products.AlloyRise => new AlloyRiseConfiguration(),
                Products.AlloyRise75 => new AlloyRise75Configuration(),
                Products.AlloyRise75Wireless => new AlloyRise75WirelessConfiguration(),
                Products.FlipCast => new FlipCastConfiguration(),
                Products.QuadCast2S => new QuadCast2SConfiguration(),
                Products.DuoCast => new SoloCast2Configuration(),
                Products.PulsefireHaste2 => new PulsefireHaste2Configuration(),
                Products.PulsefireSaga => new PulsefireSagaConfiguration(),
                Products.CloudIIISWireless or Products.CloudIIISWirelessDTS or Products.CloudIIISWirelessInstantPair => new Cloud3SWirelessConfiguration(deviceModel),
                Products.CloudFlight2PCPS => new CloudFlight2PCPSConfiguration(),
                Products.CloudFlight2PCPSInstantPair => new CloudFlight2PCPSInstantPairConfiguration(),
                Products.CloudXFlight2Xbox => new CloudXFlight2XboxConfiguration(),
                Products.Eve1800 => new Eve1800Configuration(),
                Products.Origins2_65 => new Origins265Configuration(),
                Products.Origins2_1800 => new Origins21800Configuration(),
                Products.ClutchTachi => new ClutchTachiConfiguration(),
                Products.Origins2Pro65 => new Origins2Pro65Configuration(),
                Products.PulsefireHaste2S => new PulsefireHaste2SConfiguration(),
                Products.CloudIII or Products.CloudIIIDTS or Products.CloudIIISecondSource => new Cloud3Configuration(deviceModel),
                Products.CloudIIIWireless or Products.CloudIIIWirelessDTS => new Cloud3WirelessConfiguration(deviceModel),
                Products.CloudStinger3WirelessPC or Products.CloudXStinger3WirelessXbox or Products.CloudStinger3WirelessPS => new CloudStinger3WirelessConfiguration(deviceModel),
                Products.PulsefireSagaPro => new PulsefireSagaProConfiguration(),
                Products.PulsefireSagaProInstantPair => new PulsefireSagaProInstantPairConfiguration(),
                Products.PulsefireHaste2Pro => new PulsefireHaste2ProConfiguration(),
                Products.PulsefireHaste2ProInstantPair => new PulsefireHaste2ProInstantPairConfiguration(),
                Products.PulsefireHaste3Pro => new PulsefireHaste3ProConfiguration(),
                Products.PulsefireHaste3Wireless => new PulsefireHaste3WirelessConfiguration(),
                Products.PulsefireHaste3 => new PulsefireHaste3Configuration(),
                Products.SoloCast2Pro => new SoloCast2ProConfiguration(),
                Products.PulsefireHaste2Wireless => new PulsefireHaste2WirelessConfiguration(),
                Products.CloudAlphaAir => new CloudAlphaAirConfiguration(),
                Products.ClutchTalon => new ClutchTalonConfiguration(),

                _ => throw new NotImplementedException($"{deviceModel} not implemented for IGeneralConfiguration yet")
            };
        }

        /// <summary>
        /// Returns the settings configuration for the subset of models listed here. Wired Cloud III
        /// models are not in it, so GetDeviceSettingConfiguration(Products.CloudIIIDTS) throws even
        /// though the same model resolves in the audio and general tables.
        /// </summary>
        internal static ISettingConfiguration GetDeviceSettingConfiguration(this Products deviceModel)
        {
            // Arm order has no effect on the result, because each enum value matches at most one
            // arm; the list is not sorted.
            return deviceModel switch
            {
                Products.CloudFlight2PCPS => new CloudFlight2PCPSConfiguration(),
                Products.CloudFlight2PCPSInstantPair => new CloudFlight2PCPSInstantPairConfiguration(),
                Products.CloudXFlight2Xbox => new CloudXFlight2XboxConfiguration(),
                Products.PulsefireHaste3Pro => new PulsefireHaste3ProConfiguration(),
                Products.PulsefireHaste3 => new PulsefireHaste3Configuration(),
                Products.PulsefireHaste3Wireless => new PulsefireHaste3WirelessConfiguration(),
                Products.PulsefireHaste2 => new PulsefireHaste2Configuration(),
                Products.PulsefireHaste2S => new PulsefireHaste2SConfiguration(),
                Products.PulsefireHaste2Wireless => new PulsefireHaste2WirelessConfiguration(),
                Products.PulsefireHaste2Pro => new PulsefireHaste2ProConfiguration(),
                Products.PulsefireHaste2ProInstantPair => new PulsefireHaste2ProInstantPairConfiguration(),
                Products.PulsefireSagaPro => new PulsefireSagaProConfiguration(),
                Products.PulsefireSagaProInstantPair => new PulsefireSagaProInstantPairConfiguration(),
                Products.PulsefireSaga => new PulsefireSagaConfiguration(),
                Products.CloudAlpha2Wireless => new CloudAlpha2WirelessConfiguration(),
                Products.CloudIIIWireless or Products.CloudIIIWirelessDTS => new Cloud3WirelessConfiguration(deviceModel),
                Products.CloudStinger3WirelessPC or Products.CloudXStinger3WirelessXbox or Products.CloudStinger3WirelessPS => new CloudStinger3WirelessConfiguration(deviceModel),
                Products.CloudIIISWireless or Products.CloudIIISWirelessDTS or Products.CloudIIISWirelessInstantPair => new Cloud3SWirelessConfiguration(deviceModel),
                Products.ClutchTalon => new ClutchTalonConfiguration(),
                Products.SoloCast2Pro => new SoloCast2ProConfiguration(),
                Products.Origins2Pro65 => new Origins2Pro65Configuration(),

                _ => throw new NotImplementedException($"{deviceModel} not implemented ISettingConfiguration yet")
            };
        }

        /// <summary>
        /// The return type is nullable, but the switch below never yields null: any model other
        /// than the three listed throws. Callers must limit calls to those models or catch the
        /// exception, not test the result for null.
        /// </summary>
        internal static ICalibrationConfiguration? GetDeviceCalibrationConfiguration(this Products deviceModel)
        {
            // Origins2Pro65, ClutchTachi and ClutchTalon are the only models with a calibration
            // configuration. Each call builds a new instance, like the other lookups.
            return deviceModel switch
            {
                Products.Origins2Pro65 => new Origins2Pro65Configuration(),
                Products.ClutchTachi => new ClutchTachiConfiguration(),
                Products.ClutchTalon => new ClutchTalonConfiguration(),

                _ => throw new NotImplementedException($"{deviceModel} not implemented ICalibrationConfiguration yet")
            };
        }

        /// <summary>
        /// Returns the instant-pair configuration. The enum values that end in InstantPair are
        /// separate models, so a base model such as PulsefireSagaPro is not matched here and
        /// throws.
        /// </summary>
        internal static IInstantPairConfiguration? GetInstantPairConfiguration(this Products deviceModel)
        {
            // CloudIIISWirelessInstantPair reuses the shared Cloud3SWirelessConfiguration class,
            // built with its own model value. The other three arms use dedicated InstantPair
            // classes.
            return deviceModel switch
            {
                Products.CloudIIISWirelessInstantPair => new Cloud3SWirelessConfiguration(deviceModel),
                Products.CloudFlight2PCPSInstantPair => new CloudFlight2PCPSInstantPairConfiguration(),
                Products.PulsefireHaste2ProInstantPair => new PulsefireHaste2ProInstantPairConfiguration(),
                Products.PulsefireSagaProInstantPair => new PulsefireSagaProInstantPairConfiguration(),

                _ => throw new NotImplementedException($"{deviceModel} not implemented IInstantPairConfiguration yet")
            };
        }

        /// <summary>
        /// Reports whether a model is supported, returning false for unlisted models instead of
        /// throwing. Unlike the configuration lookups, it is safe to call with any enum value,
        /// including ones added later.
        /// </summary>
        internal static bool IsFrontSupported(this Products deviceModel)
        {
            // The list includes Emblems and DuoCast, so a true result does not mean every
            // configuration lookup will succeed. Emblems, for instance, throws from each of them.
            return deviceModel switch
            {
                Products.AlloyRise => true,
                Products.AlloyRise75 => true,
                Products.AlloyRise75Wireless => true,
                Products.PulsefireHaste2 => true,
                Products.QuadCast2S => true,
                Products.DuoCast => true,
                Products.CloudAlpha2Wireless => true,
                Products.FlipCast => true,
                Products.PulsefireSaga => true,
                Products.CloudIIISWirelessDTS => true,
                Products.CloudIIISWireless => true,
                Products.CloudIIISWirelessInstantPair => true,
                Products.CloudFlight2PCPS => true,
                Products.CloudFlight2PCPSInstantPair => true,
                Products.CloudXFlight2Xbox => true,
                Products.Eve1800 => true,
                Products.Origins2_65 => true,
                Products.Origins2_1800 => true,
                Products.ClutchTachi => true,
                Products.Origins2Pro65 => true,
                Products.PulsefireHaste2S => true,
                Products.CloudIII => true,
                Products.CloudIIISecondSource => true,
                Products.CloudIIIWireless => true,
                Products.CloudIIIWirelessDTS => true,
                Products.CloudStinger3WirelessPC => true,
                Products.CloudXStinger3WirelessXbox => true,
                Products.CloudStinger3WirelessPS => true,
                Products.PulsefireSagaPro => true,
                Products.PulsefireSagaProInstantPair => true,
                Products.Emblems => true,
                Products.PulsefireHaste2Pro => true,
                Products.PulsefireHaste2ProInstantPair => true,
                Products.PulsefireHaste3Pro => true,
                Products.PulsefireHaste3Wireless => true,
                Products.PulsefireHaste3 => true,
                Products.SoloCast2Pro => true,
                Products.PulsefireHaste2Wireless => true,
                Products.CloudAlphaAir => true,
                Products.CloudIIIDTS => true,
                Products.ClutchTalon => true,

                _ => false
            };
        }

        /// <summary>
        /// Reports whether hold-to-repeat is supported. Only CloudAlpha2Wireless is excluded, so
        /// every other value, including any model missing from all the tables above, returns true.
        /// </summary>
        internal static bool IsSupportedHoldRepeat(this Products deviceModel)
        {
            // The default arm is true, the reverse of IsFrontSupported, so a new model gets
            // hold-repeat unless it is added here as false.
            return deviceModel switch
            {
                Products.CloudAlpha2Wireless => false,

                _ => true
            };
        }
    }
}
