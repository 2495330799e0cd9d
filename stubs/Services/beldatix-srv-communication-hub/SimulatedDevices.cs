// Part of the stand-in for beldatix-srv-communication-hub (see Program.cs): the simulated
// devices, one of each product category the app's Configurations hold and one for each job those
// do not reach (wireless, calibration, instant pair, firmware update ...), each with the product,
// USB ids, firmware versions and supported features that its configuration expects, and the
// starting values of the settings the app reads from it. Enum values are given by name.
namespace BELDATIX.Stubs.Services.CommunicationHubService;

internal sealed record SimulatedDevice(ulong BaseId, Dictionary<string, object?> Information,
                                       Dictionary<string, Dictionary<string, object?>> Settings)
{
    /// <summary>
    /// What the device holds before any set: its own value of the reply, else the common one.
    /// </summary>
    public IReadOnlyDictionary<string, object?> StartingValues(string reply) =>
        reply == "DeviceInformation" ? Information
        : Settings.GetValueOrDefault(reply) ?? SimulatedDevices.Common.GetValueOrDefault(reply) ?? [];
}

internal static class SimulatedDevices
{
    public static readonly List<SimulatedDevice> All =
    [
        Device(1001, "AlloyRise75", "Keyboard", "0A01", "0100",
            a: ["LEDBrightnessConfigSupported", "LightingPresetModeSupported", "LightingDirectModeSupported", "GeneralKeyAssignmentSupported", "MacroKeyAssignmentSupported"], b: [], c: []),
        Device(1002, "PulsefireHaste2", "Mouse", "0B01", "0100",
            a: ["LEDBrightnessConfigSupported", "LightingPresetModeSupported", "LightingDirectModeSupported", "GeneralKeyAssignmentSupported", "MacroKeyAssignmentSupported", "DPISettingsSupported"], b: ["MouseSensorAdditionalFunctionsSupported"], c: []),
        Device(1003, "CloudIII", "Headset", "03CC", "0100",
            a: [], b: ["GeneralAudioSettingsSupported"], c: []),
        Device(1004, "QuadCast2S", "Microphone", "0D84", "0100",
            a: ["LEDBrightnessConfigSupported", "LightingPresetModeSupported", "LightingDirectModeSupported"], b: ["GeneralAudioSettingsSupported"], c: []),
        // ClutchTalonConfiguration asks for primary firmware 24900 (0x6144) or later.
        Device(1005, "ClutchTalon", "Gamepad", "0C01", "6200",
            a: ["GeneralKeyAssignmentSupported"], b: [], c: ["RapidTriggerSupported"]),
        // One device for each job the five above do not reach.
        // Hardware lighting effects (SoloCast2ProConfiguration.GetSupportHWEffects).
        Device(1006, "SoloCast2Pro", "Microphone", "02C8", "0100",
            a: ["LEDBrightnessConfigSupported", "LightingPresetModeSupported", "LightingDirectModeSupported"], b: ["GeneralAudioSettingsSupported"], c: []),
        // Keyboard calibration: actuation point, rapid trigger and SOCD.
        Device(1007, "Origins2Pro65", "Keyboard", "0A02", "0100",
            a: ["LEDBrightnessConfigSupported", "LightingPresetModeSupported", "LightingDirectModeSupported", "GeneralKeyAssignmentSupported", "MacroKeyAssignmentSupported"], b: [], c: ["RapidTriggerSupported", "SOCDFeatureSupported"]),
        // Wireless mouse: battery status and low-power threshold.
        Device(1008, "PulsefireHaste2Wireless", "Mouse", "0B02", "0100", wireless: true,
            a: ["LEDBrightnessConfigSupported", "LightingPresetModeSupported", "LightingDirectModeSupported", "GeneralKeyAssignmentSupported", "MacroKeyAssignmentSupported", "DPISettingsSupported"], b: ["MouseSensorAdditionalFunctionsSupported", "WirelessRFCommandsSupported"], c: []),
        // Wireless headset with lights and audio: sleep time, control mode (hardware mode), audio prompts.
        Device(1009, "CloudFlight2PCPS", "Headset", "0AC1", "0100", wireless: true,
            a: ["LEDBrightnessConfigSupported", "LightingPresetModeSupported", "LightingDirectModeSupported"], b: ["GeneralAudioSettingsSupported", "AdvancedAudioSettingsSupported", "WirelessRFCommandsSupported"], c: []),
        // Its dongle, under the headset's device id, as a wireless headset comes (the device
        // manager lists the headset as the dongle's component, the home page the headset).
        Device(1013, "CloudFlight2PCPS", "Headset", "0AC2", "0100", wireless: true, dongleOf: 1009,
            a: [], b: ["WirelessRFCommandsSupported"], c: []),
        // Instant pair: the receiver (at the lowest firmware InstantPairHelper accepts, 4118) and
        // the mouse paired under it, in its first client slot.
        Device(1010, "Emblems", "Dongle3in1", "0E01", "4118",
            a: [], b: [], c: ["ThreeInOneDongleCommandsSupported"], settings: new()
            {
                ["ThreeInOneDongleModeStatusResponse"] = new()
                {
                    ["DongleModeStatus"] = "MultipleConnection",
                    ["ClientDeviceInfo"] = new object[] { new Dictionary<string, object?> { ["ClientDevice"] = "Device1", ["DeviceType"] = "Mouse", ["ConnectionStatus"] = "connected", ["Product"] = "PulsefireHaste2ProInstantPair" } },
                },
            }),
        Device(1011, "PulsefireHaste2ProInstantPair", "Mouse", "0B03", "4118", wireless: true, pairedChild: true,
            a: ["LEDBrightnessConfigSupported", "LightingPresetModeSupported", "LightingDirectModeSupported", "GeneralKeyAssignmentSupported", "MacroKeyAssignmentSupported", "DPISettingsSupported"], b: ["MouseSensorAdditionalFunctionsSupported", "WirelessRFCommandsSupported"], c: []),
        // Firmware update: the summary offers 0200 in place of its 0100 (see Program.FirmwareSteps).
        Device(1012, "PulsefireHaste2S", "Mouse", "0B04", "0100",
            a: ["LEDBrightnessConfigSupported", "LightingPresetModeSupported", "LightingDirectModeSupported", "GeneralKeyAssignmentSupported", "MacroKeyAssignmentSupported", "DPISettingsSupported"], b: ["MouseSensorAdditionalFunctionsSupported"], c: [], settings: new()
            {
                ["DeviceFirmwareUpdateStatus"] = new() { ["State"] = "UpdateAvalable", ["LatestVersion"] = 0x0200 },
            }),
    ];

    /// <summary>
    /// Starting values shared by every device, by reply type.
    /// </summary>
    public static readonly Dictionary<string, Dictionary<string, object?>> Common = new()
    {
        ["LightingEffectControlLEDBrightnessInformationResponse"] = new() { ["Brightness"] = 100 },
        ["WirelessRFConnectionStatus"] = new() { ["Connected"] = true },
        ["WirelessRFBatteryInformation"] = new() { ["BatteryLevel"] = 100, ["LowBatteryWarningThreshold"] = 10 },
        ["AudioInputLevelResponse"] = new() { ["Level"] = 50 },
        ["AudioOutputLevelResponse"] = new() { ["Level"] = 50 },
        ["AudioInputMonitoringLevelResponse"] = new() { ["Level"] = 50 },
        ["AudioInputMonitoringBalanceLevelResponse"] = new() { ["Level"] = 3 },
        ["AudioOutputChatMixSettingsResponse"] = new() { ["Level"] = 50 },
    };

    private static SimulatedDevice Device(ulong baseId, string product, string category, string productId, string firmware,
                                          string[] a, string[] b, string[] c, bool wireless = false, bool pairedChild = false,
                                          Dictionary<string, Dictionary<string, object?>>? settings = null, ulong? dongleOf = null) =>
        new(baseId, new()
        {
            ["DeviceId"] = (dongleOf ?? baseId).ToString(),
            ["Product"] = product,
            ["Category"] = category,
            ["UsbVendorId"] = "1209",
            ["PrimaryUsbProductId"] = productId,
            ["SecondaryUsbProductId"] = productId,
            ["PrimaryFirmwareVersion"] = firmware,
            ["SecondaryFirmwareVersion"] = firmware,
            ["MainHidSourceWorkingState"] = 0,
            ["SkuColor"] = 0,
            ["CountryCode"] = 0,
            ["SupportFeaturesA"] = a,
            ["SupportFeaturesB"] = b,
            ["SupportFeaturesC"] = c,
            ["IsWirelessProduct"] = wireless,
            ["IsThreeInOneChild"] = pairedChild,
            ["IsDongle"] = dongleOf is not null,
        }, new(settings ?? []) { ["DeviceSerialNumberResponse"] = new() { ["SerialNumber"] = "SN" + baseId } });

    /// <summary>
    /// A device's entry in the firmware update summary: its own status, else the state left at
    /// its first value, as no update is known.
    /// </summary>
    public static Dictionary<string, object?> FirmwareStatus(SimulatedDevice device) =>
        new(device.StartingValues("DeviceFirmwareUpdateStatus")) { ["BaseId"] = device.BaseId };

    /// <summary>
    /// The information of a product shown in the virtual demo, under its own id: that of the
    /// simulated device of the product, else the product with the category its name tells and the
    /// features of the simulated device of that category; products that are no device of a known
    /// category (accessories, store items, the instant-pair receiver) are left out.
    /// </summary>
    public static Dictionary<string, object?>? VirtualDevice(object product)
    {
        var id = (900000 + Convert.ToInt32(product)).ToString();
        if (CategoryOf(product.ToString()!) is not { } category)
            return null;
        if (All.FirstOrDefault(d => string.Equals((string)d.Information["Product"]!, product.ToString(), StringComparison.OrdinalIgnoreCase)) is { } device)
            return new(device.Information) { ["DeviceId"] = id };
        var like = All.FirstOrDefault(d => (string)d.Information["Category"]! == category)?.Information;
        return new()
        {
            ["DeviceId"] = id, ["Product"] = product, ["Category"] = category,
            ["SupportFeaturesA"] = like?["SupportFeaturesA"], ["SupportFeaturesB"] = like?["SupportFeaturesB"], ["SupportFeaturesC"] = like?["SupportFeaturesC"],
        };
    }

    private static string? CategoryOf(string product) => product switch
    {
        _ when product.StartsWith("PulsefireMat") => "MousePad",
        _ when product.StartsWith("Pulsefire") => "Mouse",
        _ when product.StartsWith("Alloy") || product.StartsWith("Origins") || product.StartsWith("Eve") => "Keyboard",
        _ when product.StartsWith("Cloud") || product.StartsWith("Cirro") => "Headset",
        _ when product.EndsWith("Cast") || product.Contains("Cast2") || product.Contains("CastS") => "Microphone",
        _ when product.StartsWith("Clutch") => "Gamepad",
        _ => null,
    };
}
