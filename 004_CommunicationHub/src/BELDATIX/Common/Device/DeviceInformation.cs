/*
 * Builds the app's view of a connected device from the hub's raw device record. Hex strings are
 * parsed into IDs and firmware versions, and the raw support-flag lists are turned into the
 * ordered list of configuration tabs the device offers. InstantPairHelper decides whether a device
 * qualifies for the full feature set at all, and both constructors and tab building rely on it.
 * WirelessInformation holds connection, battery and charging state, and every change is broadcast
 * through the default weak-reference messenger, keyed by the device's base ID.
 */
namespace BELDATIX.Common.Device;

using CommunicationHub;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Common.Device.Enums;
using BELDATIX.Common.Messages.General;

using System.Collections.Generic;

public class DeviceInformation {
    /// <summary>
    /// A public mutable field, so unlike the get-only properties it can be changed after
    /// construction.
    /// </summary>
    public bool IsVirtualDevice;

    public ulong BaseId { get; }
    public uint VID { get; }
    public uint PID { get; }
    public uint PrimaryFirmwareVersion { get; private set; }
    public uint SecondaryFirmwareVersion { get; }
    public CommunicationHub.ProductCategory Category { get; }
    public CommunicationHub.Products DeviceModel { get; }
    public CommunicationHub.CountryCode CountryCode { get; }
    public CommunicationHub.SKUColor SKUColor { get; }
    public IReadOnlyList<ConfigFeature> SupportedFeatures { get; }
    public string DeviceId { get; } = string.Empty;

    public bool IsWirelessProduct { get; }
    public WirelessInformation? WirelessInfo { get; private set; }
    public CommunicationHub.MainHIDSourceWorkingState WorkingState { get; }

    public bool IsDongle { get; }

    public bool IsThreeInOneChild { get; }
    public bool IsUpdatedByFirmware { get; }
    public bool IsDfuMode { get; }
    public bool IsHardwareModeOnly { get; }

    /// <summary>
    /// Builds a device from values given directly, without parsing a hub record. DeviceId stays
    /// empty, PrimaryFirmwareVersion stays 0, and every bool flag except IsVirtualDevice and
    /// IsHardwareModeOnly stays false.
    /// </summary>
    public DeviceInformation(ulong baseId, uint vid, uint pid, CommunicationHub.ProductCategory category, CommunicationHub.Products deviceModel,
                             CommunicationHub.CountryCode countryCode, CommunicationHub.SKUColor skuColor,
                             List<ConfigFeature> supportedFeatures, bool isVirtualDevice = false) {
        BaseId = baseId;
        VID = vid;
        PID = pid;
        Category = category;
        DeviceModel = deviceModel;
        CountryCode = countryCode;
        SKUColor = skuColor;
        SupportedFeatures = supportedFeatures;
        // A wireless record is always created here, even though IsWirelessProduct stays false.
        WirelessInfo = new WirelessInformation(baseId);
        IsVirtualDevice = isVirtualDevice;
        IsHardwareModeOnly = IsProductHardwareModeOnly(deviceModel);
    }

    /// <summary>
    /// Builds a real device from the hub record and reuses a wireless record the caller already
    /// holds, so existing state and its messages carry over.
    /// </summary>
    public DeviceInformation(ulong baseId, CommunicationHub.DeviceInformation info, WirelessInformation wirelessInfo) {
        BaseId = baseId;

        VID = Convert.ToUInt32(info.UsbVendorId, 16);
        // A working state of 0 selects the primary USB product ID; any other state selects the
        // secondary one. Both IDs arrive as hex strings, so "00FF" parses to 255.
        PID = (byte)info.MainHidSourceWorkingState == 0x00 ? Convert.ToUInt32(info.PrimaryUsbProductId, 16) : Convert.ToUInt32(info.SecondaryUsbProductId, 16);
        PrimaryFirmwareVersion = Convert.ToUInt32(info.PrimaryFirmwareVersion, 16);
        SecondaryFirmwareVersion = Convert.ToUInt32(info.SecondaryFirmwareVersion, 16);

        Category = info.Category;
        DeviceModel = info.Product;
        CountryCode = info.CountryCode;
        SKUColor = info.SkuColor;
        // The tab list is worked out once at construction; later firmware updates through
        // UpdatePrimaryFirmwareVersion do not recompute it.
        SupportedFeatures = GetSupportedFeatures(info);
        DeviceId = info.DeviceId;
        IsWirelessProduct = info.IsWirelessProduct;
        WorkingState = info.MainHidSourceWorkingState;

        WirelessInfo = wirelessInfo;

        IsDongle = info.IsDongle;
        IsThreeInOneChild = info.IsThreeInOneChild;
        IsUpdatedByFirmware = info.IsUpdatedByFirmware;
        IsThreeInOneChild = info.IsThreeInOneChild;
        IsHardwareModeOnly = IsProductHardwareModeOnly(info.Product);
        IsDfuMode = info.IsDfuMode;
    }

    /// <summary>
    /// Builds a virtual device from a hub record; IsVirtualDevice is forced to true at the end.
    /// </summary>
    public DeviceInformation(ulong baseId, CommunicationHub.DeviceInformation info) {
        BaseId = baseId;

        VID = Convert.ToUInt32(info.UsbVendorId, 16);
        PID = (byte)info.MainHidSourceWorkingState == 0x00 ? Convert.ToUInt32(info.PrimaryUsbProductId, 16) : Convert.ToUInt32(info.SecondaryUsbProductId, 16);
        PrimaryFirmwareVersion = Convert.ToUInt32(info.PrimaryFirmwareVersion, 16);
        SecondaryFirmwareVersion = Convert.ToUInt32(info.SecondaryFirmwareVersion, 16);

        Category = info.Category;
        DeviceModel = info.Product;
        CountryCode = info.CountryCode;
        SKUColor = info.SkuColor;
        SupportedFeatures = GetSupportedFeatures(info);
        DeviceId = info.DeviceId;
        IsWirelessProduct = info.IsWirelessProduct;
        WorkingState = info.MainHidSourceWorkingState;

        // Wireless products get an invented state of connected, full battery and charging. The
        // object initializer runs the property setters, so creating it sends one connected, one
        // battery and one charging message; wired products get null.
        WirelessInfo = info.IsWirelessProduct ? new WirelessInformation(baseId) { IsConnected = true, BatteryLevel = 100, IsCharging = true } : null;

        IsDongle = info.IsDongle;
        IsThreeInOneChild = info.IsThreeInOneChild;
        IsUpdatedByFirmware = info.IsUpdatedByFirmware;
        IsThreeInOneChild = info.IsThreeInOneChild;
        IsHardwareModeOnly = IsProductHardwareModeOnly(info.Product);

        IsVirtualDevice = true;
    }

    /// <summary>
    /// Collects configuration tabs in a fixed natural order: Lights, Buttons or Keys, Audios,
    /// Sensor, Calibration, AudioEngineSpatialSound, Settings. Then it applies any per-product
    /// reordering.
    /// </summary>
    private static List<ConfigFeature> GetSupportedFeatures(CommunicationHub.DeviceInformation communicationHubDeviceInfo) {
        List<ConfigFeature> configFeatures = [];

        // A device that is neither a standard product nor an Emblems receiver or child on a high
        // enough firmware gets no tabs at all.
        if (InstantPairHelper.IsStandardProduct(communicationHubDeviceInfo) ||
            InstantPairHelper.EmblemsReceiverSupportsFullFeatureSet(communicationHubDeviceInfo) ||
            InstantPairHelper.EmblemsDeviceSupportsFullFeatureSet(communicationHubDeviceInfo)) {
            var supportFeatureAs = GetSupportFeatureA(communicationHubDeviceInfo);

            // Lights needs all three lighting flags and is withheld from three-in-one children
            // even when they report the flags.
            if (supportFeatureAs.Contains(CommunicationHub.SupportFeaturesA.LEDBrightnessConfigSupported) &&
                supportFeatureAs.Contains(CommunicationHub.SupportFeaturesA.LightingPresetModeSupported) &&
                supportFeatureAs.Contains(CommunicationHub.SupportFeaturesA.LightingDirectModeSupported) &&
                !communicationHubDeviceInfo.IsThreeInOneChild)
                configFeatures.Add(ConfigFeature.Lights);

            if (supportFeatureAs.Contains(CommunicationHub.SupportFeaturesA.GeneralKeyAssignmentSupported)) {
                // Gamepads get Buttons from the general assignment flag alone; other categories
                // get Keys only if macro assignment is also supported, otherwise neither.
                if (communicationHubDeviceInfo.Category == CommunicationHub.ProductCategory.Gamepad)
                    configFeatures.Add(ConfigFeature.Buttons);
                else if (supportFeatureAs.Contains(CommunicationHub.SupportFeaturesA.MacroKeyAssignmentSupported))
                    configFeatures.Add(ConfigFeature.Keys);
            }

            var supportFeatureBs = GetSupportFeatureB(communicationHubDeviceInfo);

            if (supportFeatureBs.Contains(CommunicationHub.SupportFeaturesB.GeneralAudioSettingsSupported))
                configFeatures.Add(ConfigFeature.Audios);

            // Sensor needs a flag from list A and one from list B together.
            if (supportFeatureAs.Contains(CommunicationHub.SupportFeaturesA.DPISettingsSupported) &&
                supportFeatureBs.Contains(CommunicationHub.SupportFeaturesB.MouseSensorAdditionalFunctionsSupported))
                configFeatures.Add(ConfigFeature.Sensor);

            var supportFeatureCs = GetSupportFeatureC(communicationHubDeviceInfo);

            // Calibration is offered when either rapid trigger or SOCD is supported, and
            // ClutchTalon gets it by product even without those flags; either way it is added at
            // most once.
            if (supportFeatureCs.Contains(CommunicationHub.SupportFeaturesC.RapidTriggerSupported) ||
                supportFeatureCs.Contains(CommunicationHub.SupportFeaturesC.SOCDFeatureSupported)) {
                configFeatures.Add(ConfigFeature.Calibration);
            } else if (communicationHubDeviceInfo.Product == CommunicationHub.Products.ClutchTalon &&
                     !configFeatures.Contains(ConfigFeature.Calibration)) {
                configFeatures.Add(ConfigFeature.Calibration);
            }
            
            // Headsets and audio DACs both get the spatial sound tab; other categories get nothing
            // from this switch.
            switch(communicationHubDeviceInfo.Category) {
                case CommunicationHub.ProductCategory.Headset:
                    configFeatures.Add(ConfigFeature.AudioEngineSpatialSound);
                    break;
                case CommunicationHub.ProductCategory.AudioDAC:
                    configFeatures.Add(ConfigFeature.AudioEngineSpatialSound);
                    break;
            }

            // Settings is granted by an explicit product list, not by any support flag.
            switch (communicationHubDeviceInfo.Product) {
                case CommunicationHub.Products.CloudFlight2PCPS:
                case CommunicationHub.Products.CloudFlight2PCPSInstantPair:
                case CommunicationHub.Products.CloudXFlight2Xbox:
                case CommunicationHub.Products.CloudAlpha2Wireless:
                case CommunicationHub.Products.CloudIIIWireless:
                case CommunicationHub.Products.CloudIIIWirelessDTS:
                case CommunicationHub.Products.CloudStinger3WirelessPC:
                case CommunicationHub.Products.CloudXStinger3WirelessXbox:
                case CommunicationHub.Products.CloudStinger3WirelessPS:
                case CommunicationHub.Products.CloudIIISWireless:
                case CommunicationHub.Products.CloudIIISWirelessDTS:
                case CommunicationHub.Products.CloudIIISWirelessInstantPair:
                case CommunicationHub.Products.PulsefireHaste3Pro:
                case CommunicationHub.Products.PulsefireHaste3:
                case CommunicationHub.Products.PulsefireHaste3Wireless:
                case CommunicationHub.Products.PulsefireHaste2:
                case CommunicationHub.Products.PulsefireHaste2S:
                case CommunicationHub.Products.PulsefireHaste2Wireless:
                case CommunicationHub.Products.PulsefireHaste2Pro:
                case CommunicationHub.Products.PulsefireHaste2ProInstantPair:
                case CommunicationHub.Products.PulsefireSagaPro:
                case CommunicationHub.Products.PulsefireSagaProInstantPair:
                case CommunicationHub.Products.PulsefireSaga:
                case CommunicationHub.Products.ClutchTalon:
                case CommunicationHub.Products.SoloCast2Pro:
                case CommunicationHub.Products.Origins2Pro65:
                    configFeatures.Add(ConfigFeature.Settings);
                    break;
            }
        }

        // Runs even when no tabs were collected, so an empty list is returned in that case.
        return SortFeaturesForTabDisplay(communicationHubDeviceInfo.Product, configFeatures);
    }

    /// <summary>
    /// Copies the hub's indexed flag list into a set so later checks are simple lookups; repeated
    /// flags collapse and a zero length gives an empty set. The B and C readers below work the same
    /// way.
    /// </summary>
    private static HashSet<CommunicationHub.SupportFeaturesA> GetSupportFeatureA(
        CommunicationHub.DeviceInformation communicationHubDeviceInfo) {
        HashSet<CommunicationHub.SupportFeaturesA> supportFeatureAs = [];

        for (var i = 0; i < communicationHubDeviceInfo.SupportFeaturesALength; ++i) {
            var supportFeature = communicationHubDeviceInfo.SupportFeaturesA(i);

            supportFeatureAs.Add(supportFeature);
        }

        return supportFeatureAs;
    }

    private static HashSet<CommunicationHub.SupportFeaturesB>
        GetSupportFeatureB(CommunicationHub.DeviceInformation rawDeviceInfo) {
        HashSet<CommunicationHub.SupportFeaturesB> supportFeatureBs = [];

        for (var i = 0; i < rawDeviceInfo.SupportFeaturesBLength; ++i) {
            var supportFeature = rawDeviceInfo.SupportFeaturesB(i);

            supportFeatureBs.Add(supportFeature);
        }

        return supportFeatureBs;
    }

    private static HashSet<CommunicationHub.SupportFeaturesC>
        GetSupportFeatureC(CommunicationHub.DeviceInformation rawDeviceInfo) {
        HashSet<CommunicationHub.SupportFeaturesC> supportFeatureCs = [];

        for (var i = 0; i < rawDeviceInfo.SupportFeaturesCLength; ++i) {
            var supportFeature = rawDeviceInfo.SupportFeaturesC(i);

            supportFeatureCs.Add(supportFeature);
        }

        return supportFeatureCs;
    }

    /// <summary>
    /// Only the two listed products are hardware-mode-only; every other product maps to false.
    /// </summary>
    private bool IsProductHardwareModeOnly(CommunicationHub.Products product) =>
        product switch {
            CommunicationHub.Products.PMW3395 => true,
            CommunicationHub.Products.PAW3335 => true,
            _ => false
        };

    /// <summary>
    /// Replaces the wireless record as a whole; this call itself sends no messages.
    /// </summary>
    public void UpdateWirelessInfo(WirelessInformation wirelessInformation) {
        WirelessInfo = wirelessInformation;
    }

    /// <summary>
    /// Changes the parsed version that the InstantPairHelper overloads taking this type read, but
    /// leaves SupportedFeatures as computed at construction.
    /// </summary>
    public void UpdatePrimaryFirmwareVersion(uint firmwareVersion) {
        PrimaryFirmwareVersion = firmwareVersion;
    }

    /// <summary>
    /// Defines per-product tab ordering. Features not listed here are
    /// placed after the listed features, in their natural order.
    /// </summary>
    private static readonly Dictionary<CommunicationHub.Products, ConfigFeature[]> _productTabOrderOverrides = new() {
        [CommunicationHub.Products.KatarWirelessDynamic] = [
            ConfigFeature.Calibration,
            ConfigFeature.Buttons,
        ],
    };

    /// <summary>
    /// Reorders tabs so that:
    /// 1. Products with an entry in _productTabOrderOverrides get their
    ///    specified order (matched by feature type).
    /// 2. All other products keep the feature list as-is.
    /// </summary>
    private static List<ConfigFeature> SortFeaturesForTabDisplay(
        CommunicationHub.Products product,
        List<ConfigFeature> features) {
        // Products without an override get back the same list instance, unchanged.
        if (!_productTabOrderOverrides.TryGetValue(product, out var desiredOrder))
            return features;

        // Override entries come first, in override order, and only if the device actually has
        // them. For KatarWirelessDynamic with [Lights, Buttons, Calibration, Settings] the result
        // is [Calibration, Buttons, Lights, Settings].
        var result = new List<ConfigFeature>(features.Count);
        foreach (var f in desiredOrder) {
            if (features.Contains(f))
                result.Add(f);
        }
        // Append any features not in the override list
        foreach (var f in features) {
            // Remaining features keep their natural order, and the check also stops any feature
            // from appearing twice.
            if (!result.Contains(f))
                result.Add(f);
        }
        return result;
    }
}

/// <summary>
/// Pairs of overloads answer the same questions for the raw hub record and for the parsed
/// DeviceInformation. The raw form parses the hex firmware string each time; the parsed form reads
/// the stored version.
/// </summary>
public class InstantPairHelper {
    /// <summary>
    /// The firmware gate compares the parsed numeric version, so a raw "00FF" (255) is below it and
    /// fails.
    /// </summary>
    private const uint EMBLEMS_MINIMUN_REQUIRED_VERSION = 16664;
    /// <summary>
    /// A standard product is one that is neither in the three-in-one dongle category nor a
    /// three-in-one child.
    /// </summary>
    public static bool IsStandardProduct(CommunicationHub.DeviceInformation deviceInformation) {
        return deviceInformation.Category != ProductCategory.Dongle3in1 &&
            !deviceInformation.IsThreeInOneChild;
    }
    
    public static bool IsStandardProduct(DeviceInformation deviceInformation) {
        return deviceInformation.Category != ProductCategory.Dongle3in1 &&
            !deviceInformation.IsThreeInOneChild;
    }

    public static bool EmblemsReceiverSupportsFullFeatureSet(CommunicationHub.DeviceInformation deviceInformation) {
        uint primaryFirmwareVersion = Convert.ToUInt32(deviceInformation.PrimaryFirmwareVersion, 16);
        
        // Passes only for the Emblems product; the negated less-than means a version equal to the
        // minimum also passes.
        return deviceInformation.Product == CommunicationHub.Products.Emblems &&
            !(primaryFirmwareVersion < EMBLEMS_MINIMUN_REQUIRED_VERSION);
    }

    public static bool EmblemsDeviceSupportsFullFeatureSet(CommunicationHub.DeviceInformation deviceInformation) {
        uint primaryFirmwareVersion = Convert.ToUInt32(deviceInformation.PrimaryFirmwareVersion, 16);
        
        // Unlike the receiver check, this applies to any three-in-one child regardless of product.
        return deviceInformation.IsThreeInOneChild &&
            !(primaryFirmwareVersion < EMBLEMS_MINIMUN_REQUIRED_VERSION);
    }

    /// <summary>
    /// Reads PrimaryFirmwareVersion, which UpdatePrimaryFirmwareVersion may have changed since
    /// construction.
    /// </summary>
    public static bool EmblemsReceiverSupportsFullFeatureSet(DeviceInformation deviceInformation) {
        return deviceInformation.DeviceModel == CommunicationHub.Products.Emblems &&
            !(deviceInformation.PrimaryFirmwareVersion < EMBLEMS_MINIMUN_REQUIRED_VERSION);
    }

    public static bool EmblemsDeviceSupportsFullFeatureSet(DeviceInformation deviceInformation) {
        return deviceInformation.IsThreeInOneChild && 
            !(deviceInformation.PrimaryFirmwareVersion < EMBLEMS_MINIMUN_REQUIRED_VERSION);
    }
}

/// <summary>
/// Each setter stores the value and then sends a message tagged with the base ID, even when the
/// value is unchanged. Subscribers learn of every assignment, and the base ID tells them which
/// device it concerns.
/// </summary>
public class WirelessInformation {
    private bool _isConnected;
    private int _batteryLevel;
    private bool? _isCharging;
    private readonly ulong _baseId;

    public bool IsConnected {
        get => _isConnected;
        set {
            _isConnected = value;
            WeakReferenceMessenger.Default.Send(new WirelessDeviceConnectedMessage((_baseId, _isConnected)));
        }
    }

    public int BatteryLevel {
        get => _batteryLevel;
        set {
            _batteryLevel = value;
            WeakReferenceMessenger.Default.Send(new WirelessDeviceBatteryLevelMessage((_baseId, _batteryLevel)));
        }
    }

    public bool? IsCharging {
        get => _isCharging;
        set {
            _isCharging = value;
            WeakReferenceMessenger.Default.Send(new WirelessDeviceChargingMessage((_baseId, _isCharging)));
        }
    }

    /// <summary>
    /// Fields are set directly rather than through the setters, so constructing an instance sends
    /// no messages.
    /// </summary>
    public WirelessInformation(ulong baseId) {
        _baseId = baseId;
        _isCharging = false;
        _batteryLevel = 0xFF;
    }
}
