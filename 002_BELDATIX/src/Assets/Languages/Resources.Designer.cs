namespace BELDATIX.Assets.Languages {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELDATIX.Assets.Languages.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string About {
            get {
                return ResourceManager.GetString("About", resourceCulture);
            }
        }
        
        public static string AboutTitle {
            get {
                return ResourceManager.GetString("AboutTitle", resourceCulture);
            }
        }
        
        public static string ActuationPointDescription {
            get {
                return ResourceManager.GetString("ActuationPointDescription", resourceCulture);
            }
        }
        
        public static string ActuationPointHelper {
            get {
                return ResourceManager.GetString("ActuationPointHelper", resourceCulture);
            }
        }
        
        public static string ActuationPointSubtitle {
            get {
                return ResourceManager.GetString("ActuationPointSubtitle", resourceCulture);
            }
        }
        
        public static string ActuationPointTitle {
            get {
                return ResourceManager.GetString("ActuationPointTitle", resourceCulture);
            }
        }
        
        public static string AddEQPreset {
            get {
                return ResourceManager.GetString("AddEQPreset", resourceCulture);
            }
        }
        
        public static string AddEqualizerPreset {
            get {
                return ResourceManager.GetString("AddEqualizerPreset", resourceCulture);
            }
        }
        
        public static string AddLightEffect {
            get {
                return ResourceManager.GetString("AddLightEffect", resourceCulture);
            }
        }
        
        public static string AdvancedEqualizerTitle {
            get {
                return ResourceManager.GetString("AdvancedEqualizerTitle", resourceCulture);
            }
        }
        
        public static string AdvancedSettings {
            get {
                return ResourceManager.GetString("AdvancedSettings", resourceCulture);
            }
        }
        
        public static string AdvancedSubtile {
            get {
                return ResourceManager.GetString("AdvancedSubtile", resourceCulture);
            }
        }
        
        public static string AdvancedTitle {
            get {
                return ResourceManager.GetString("AdvancedTitle", resourceCulture);
            }
        }
        
        public static string AIImage {
            get {
                return ResourceManager.GetString("AIImage", resourceCulture);
            }
        }
        
        public static string AIImageGenerateTitle {
            get {
                return ResourceManager.GetString("AIImageGenerateTitle", resourceCulture);
            }
        }
        
        public static string AINoiseReduction {
            get {
                return ResourceManager.GetString("AINoiseReduction", resourceCulture);
            }
        }
        
        public static string Alpha2Functions {
            get {
                return ResourceManager.GetString("Alpha2Functions", resourceCulture);
            }
        }
        
        public static string AlphanumericKeys {
            get {
                return ResourceManager.GetString("AlphanumericKeys", resourceCulture);
            }
        }
        
        public static string Alternating {
            get {
                return ResourceManager.GetString("Alternating", resourceCulture);
            }
        }
        
        public static string AngleAdjustmentHelper {
            get {
                return ResourceManager.GetString("AngleAdjustmentHelper", resourceCulture);
            }
        }
        
        public static string AngleAdjustmentTitle {
            get {
                return ResourceManager.GetString("AngleAdjustmentTitle", resourceCulture);
            }
        }
        
        public static string AngleSnappingHelper {
            get {
                return ResourceManager.GetString("AngleSnappingHelper", resourceCulture);
            }
        }
        
        public static string AngleSnappingTitle {
            get {
                return ResourceManager.GetString("AngleSnappingTitle", resourceCulture);
            }
        }
        
        public static string AppsTitle {
            get {
                return ResourceManager.GetString("AppsTitle", resourceCulture);
            }
        }
        
        public static string AssignmentsHelper {
            get {
                return ResourceManager.GetString("AssignmentsHelper", resourceCulture);
            }
        }
        
        public static string AssignmentsTitle {
            get {
                return ResourceManager.GetString("AssignmentsTitle", resourceCulture);
            }
        }
        
        public static string Audio {
            get {
                return ResourceManager.GetString("Audio", resourceCulture);
            }
        }
        
        public static string Audio12ChWarningDesc {
            get {
                return ResourceManager.GetString("Audio12ChWarningDesc", resourceCulture);
            }
        }
        
        public static string Audio12ChWarningTitle {
            get {
                return ResourceManager.GetString("Audio12ChWarningTitle", resourceCulture);
            }
        }
        
        public static string AudioEffectsHelper {
            get {
                return ResourceManager.GetString("AudioEffectsHelper", resourceCulture);
            }
        }
        
        public static string AudioEffectsTitle {
            get {
                return ResourceManager.GetString("AudioEffectsTitle", resourceCulture);
            }
        }
        
        public static string AudioEqualizerHelper {
            get {
                return ResourceManager.GetString("AudioEqualizerHelper", resourceCulture);
            }
        }
        
        public static string AudioEqualizerTitle {
            get {
                return ResourceManager.GetString("AudioEqualizerTitle", resourceCulture);
            }
        }
        
        public static string AudioHeightsHelper {
            get {
                return ResourceManager.GetString("AudioHeightsHelper", resourceCulture);
            }
        }
        
        public static string AudioHeightsTitle {
            get {
                return ResourceManager.GetString("AudioHeightsTitle", resourceCulture);
            }
        }
        
        public static string AudioPoweredBy {
            get {
                return ResourceManager.GetString("AudioPoweredBy", resourceCulture);
            }
        }
        
        public static string AudioTitle {
            get {
                return ResourceManager.GetString("AudioTitle", resourceCulture);
            }
        }
        
        public static string AutoLaunch {
            get {
                return ResourceManager.GetString("AutoLaunch", resourceCulture);
            }
        }
        
        public static string AutoLaunchSubtitle {
            get {
                return ResourceManager.GetString("AutoLaunchSubtitle", resourceCulture);
            }
        }
        
        public static string AutomaticUpdates {
            get {
                return ResourceManager.GetString("AutomaticUpdates", resourceCulture);
            }
        }
        
        public static string AutomaticUpdatesDescription {
            get {
                return ResourceManager.GetString("AutomaticUpdatesDescription", resourceCulture);
            }
        }
        
        public static string AutoPowerOffHelper {
            get {
                return ResourceManager.GetString("AutoPowerOffHelper", resourceCulture);
            }
        }
        
        public static string AutoPowerOffTitle {
            get {
                return ResourceManager.GetString("AutoPowerOffTitle", resourceCulture);
            }
        }
        
        public static string AutoStart {
            get {
                return ResourceManager.GetString("AutoStart", resourceCulture);
            }
        }
        
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        public static string Balanced {
            get {
                return ResourceManager.GetString("Balanced", resourceCulture);
            }
        }
        
        public static string BaseStationFunctions {
            get {
                return ResourceManager.GetString("BaseStationFunctions", resourceCulture);
            }
        }
        
        public static string Bass {
            get {
                return ResourceManager.GetString("Bass", resourceCulture);
            }
        }
        
        public static string BellTitle {
            get {
                return ResourceManager.GetString("BellTitle", resourceCulture);
            }
        }
        
        public static string BidirectionalSubtitle {
            get {
                return ResourceManager.GetString("BidirectionalSubtitle", resourceCulture);
            }
        }
        
        public static string BidirectionalTitle {
            get {
                return ResourceManager.GetString("BidirectionalTitle", resourceCulture);
            }
        }
        
        public static string BindingsTitle {
            get {
                return ResourceManager.GetString("BindingsTitle", resourceCulture);
            }
        }
        
        public static string BlurTitle {
            get {
                return ResourceManager.GetString("BlurTitle", resourceCulture);
            }
        }
        
        public static string Breathing {
            get {
                return ResourceManager.GetString("Breathing", resourceCulture);
            }
        }
        
        public static string Browse {
            get {
                return ResourceManager.GetString("Browse", resourceCulture);
            }
        }
        
        public static string BrowseLibrary {
            get {
                return ResourceManager.GetString("BrowseLibrary", resourceCulture);
            }
        }
        
        public static string ButtonPressHelper {
            get {
                return ResourceManager.GetString("ButtonPressHelper", resourceCulture);
            }
        }
        
        public static string ButtonPressTitle {
            get {
                return ResourceManager.GetString("ButtonPressTitle", resourceCulture);
            }
        }
        
        public static string ButtonReleaseHelper {
            get {
                return ResourceManager.GetString("ButtonReleaseHelper", resourceCulture);
            }
        }
        
        public static string ButtonReleaseTitle {
            get {
                return ResourceManager.GetString("ButtonReleaseTitle", resourceCulture);
            }
        }
        
        public static string ButtonsSubtitle {
            get {
                return ResourceManager.GetString("ButtonsSubtitle", resourceCulture);
            }
        }
        
        public static string ButtonsTitle {
            get {
                return ResourceManager.GetString("ButtonsTitle", resourceCulture);
            }
        }
        
        public static string BuyNow {
            get {
                return ResourceManager.GetString("BuyNow", resourceCulture);
            }
        }
        
        public static string CalibrationSubtitle {
            get {
                return ResourceManager.GetString("CalibrationSubtitle", resourceCulture);
            }
        }
        
        public static string CalibrationTitle {
            get {
                return ResourceManager.GetString("CalibrationTitle", resourceCulture);
            }
        }
        
        public static string CalmingWaves {
            get {
                return ResourceManager.GetString("CalmingWaves", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string CardioidSubtitle {
            get {
                return ResourceManager.GetString("CardioidSubtitle", resourceCulture);
            }
        }
        
        public static string CardioidTitle {
            get {
                return ResourceManager.GetString("CardioidTitle", resourceCulture);
            }
        }
        
        public static string Center {
            get {
                return ResourceManager.GetString("Center", resourceCulture);
            }
        }
        
        public static string Channels12Helper {
            get {
                return ResourceManager.GetString("Channels12Helper", resourceCulture);
            }
        }
        
        public static string Channels12Title {
            get {
                return ResourceManager.GetString("Channels12Title", resourceCulture);
            }
        }
        
        public static string ChatSpatialPositionTitle {
            get {
                return ResourceManager.GetString("ChatSpatialPositionTitle", resourceCulture);
            }
        }
        
        public static string ChatTitle {
            get {
                return ResourceManager.GetString("ChatTitle", resourceCulture);
            }
        }
        
        public static string CheckFirmware {
            get {
                return ResourceManager.GetString("CheckFirmware", resourceCulture);
            }
        }
        
        public static string CheckForUpdates {
            get {
                return ResourceManager.GetString("CheckForUpdates", resourceCulture);
            }
        }
        
        public static string Checking {
            get {
                return ResourceManager.GetString("Checking", resourceCulture);
            }
        }
        
        public static string ChooseAnEqualizerTitle {
            get {
                return ResourceManager.GetString("ChooseAnEqualizerTitle", resourceCulture);
            }
        }
        
        public static string ChooseAudio {
            get {
                return ResourceManager.GetString("ChooseAudio", resourceCulture);
            }
        }
        
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        public static string ClutchTachi {
            get {
                return ResourceManager.GetString("ClutchTachi", resourceCulture);
            }
        }
        
        public static string ClutchTachiModeTip1 {
            get {
                return ResourceManager.GetString("ClutchTachiModeTip1", resourceCulture);
            }
        }
        
        public static string ClutchTachiModeTip2 {
            get {
                return ResourceManager.GetString("ClutchTachiModeTip2", resourceCulture);
            }
        }
        
        public static string ColorTitle {
            get {
                return ResourceManager.GetString("ColorTitle", resourceCulture);
            }
        }
        
        public static string CombineXYDPI {
            get {
                return ResourceManager.GetString("CombineXYDPI", resourceCulture);
            }
        }
        
        public static string CompetitiveWarning {
            get {
                return ResourceManager.GetString("CompetitiveWarning", resourceCulture);
            }
        }
        
        public static string Compressor {
            get {
                return ResourceManager.GetString("Compressor", resourceCulture);
            }
        }
        
        public static string Confetti {
            get {
                return ResourceManager.GetString("Confetti", resourceCulture);
            }
        }
        
        public static string ConfigurationTitle {
            get {
                return ResourceManager.GetString("ConfigurationTitle", resourceCulture);
            }
        }
        
        public static string ContactSupport {
            get {
                return ResourceManager.GetString("ContactSupport", resourceCulture);
            }
        }
        
        public static string ControlModeTitle {
            get {
                return ResourceManager.GetString("ControlModeTitle", resourceCulture);
            }
        }
        
        public static string CreateBinding {
            get {
                return ResourceManager.GetString("CreateBinding", resourceCulture);
            }
        }
        
        public static string CTtile {
            get {
                return ResourceManager.GetString("CTtile", resourceCulture);
            }
        }
        
        public static string CustomizeAudioEqualizerHelper {
            get {
                return ResourceManager.GetString("CustomizeAudioEqualizerHelper", resourceCulture);
            }
        }
        
        public static string Dark {
            get {
                return ResourceManager.GetString("Dark", resourceCulture);
            }
        }
        
        public static string DefaultProfile {
            get {
                return ResourceManager.GetString("DefaultProfile", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string Delete_All {
            get {
                return ResourceManager.GetString("Delete_All", resourceCulture);
            }
        }
        
        public static string DeviceDemo {
            get {
                return ResourceManager.GetString("DeviceDemo", resourceCulture);
            }
        }
        
        public static string DeviceManager {
            get {
                return ResourceManager.GetString("DeviceManager", resourceCulture);
            }
        }
        
        public static string DeviceManagerSubtitle {
            get {
                return ResourceManager.GetString("DeviceManagerSubtitle", resourceCulture);
            }
        }
        
        public static string DeviceManagerTitle {
            get {
                return ResourceManager.GetString("DeviceManagerTitle", resourceCulture);
            }
        }
        
        public static string Devices {
            get {
                return ResourceManager.GetString("Devices", resourceCulture);
            }
        }
        
        public static string DevicesTitle {
            get {
                return ResourceManager.GetString("DevicesTitle", resourceCulture);
            }
        }
        
        public static string DeviceTitle {
            get {
                return ResourceManager.GetString("DeviceTitle", resourceCulture);
            }
        }
        
        public static string DimTitle {
            get {
                return ResourceManager.GetString("DimTitle", resourceCulture);
            }
        }
        
        public static string DirectionAngleTitle {
            get {
                return ResourceManager.GetString("DirectionAngleTitle", resourceCulture);
            }
        }
        
        public static string Disable {
            get {
                return ResourceManager.GetString("Disable", resourceCulture);
            }
        }
        
        public static string DistanceHelper {
            get {
                return ResourceManager.GetString("DistanceHelper", resourceCulture);
            }
        }
        
        public static string DistanceTitle {
            get {
                return ResourceManager.GetString("DistanceTitle", resourceCulture);
            }
        }
        
        public static string DontShowThisAgain {
            get {
                return ResourceManager.GetString("DontShowThisAgain", resourceCulture);
            }
        }
        
        public static string DoubleClickSpeedTitle {
            get {
                return ResourceManager.GetString("DoubleClickSpeedTitle", resourceCulture);
            }
        }
        
        public static string Download {
            get {
                return ResourceManager.GetString("Download", resourceCulture);
            }
        }
        
        public static string DriverInstallationConfigSubtitle {
            get {
                return ResourceManager.GetString("DriverInstallationConfigSubtitle", resourceCulture);
            }
        }
        
        public static string DriverInstallationConfigTitle {
            get {
                return ResourceManager.GetString("DriverInstallationConfigTitle", resourceCulture);
            }
        }
        
        public static string DriverInstallationInstallingInfo {
            get {
                return ResourceManager.GetString("DriverInstallationInstallingInfo", resourceCulture);
            }
        }
        
        public static string DriverInstallationInstallingSubtitle {
            get {
                return ResourceManager.GetString("DriverInstallationInstallingSubtitle", resourceCulture);
            }
        }
        
        public static string DriverInstallationInstallingTitle {
            get {
                return ResourceManager.GetString("DriverInstallationInstallingTitle", resourceCulture);
            }
        }
        
        public static string DriverInstallationPreparingInfo {
            get {
                return ResourceManager.GetString("DriverInstallationPreparingInfo", resourceCulture);
            }
        }
        
        public static string DriverInstallationPreparingSubtitle {
            get {
                return ResourceManager.GetString("DriverInstallationPreparingSubtitle", resourceCulture);
            }
        }
        
        public static string DriverInstallationPreparingTitle {
            get {
                return ResourceManager.GetString("DriverInstallationPreparingTitle", resourceCulture);
            }
        }
        
        public static string DriverInstallationUninstallingInfo {
            get {
                return ResourceManager.GetString("DriverInstallationUninstallingInfo", resourceCulture);
            }
        }
        
        public static string DriverInstallationUninstallingSubtitle {
            get {
                return ResourceManager.GetString("DriverInstallationUninstallingSubtitle", resourceCulture);
            }
        }
        
        public static string DriverInstallationUninstallingTitle {
            get {
                return ResourceManager.GetString("DriverInstallationUninstallingTitle", resourceCulture);
            }
        }
        
        public static string DriverInstallationWrongSubtitle {
            get {
                return ResourceManager.GetString("DriverInstallationWrongSubtitle", resourceCulture);
            }
        }
        
        public static string DriverInstallationWrongTitle {
            get {
                return ResourceManager.GetString("DriverInstallationWrongTitle", resourceCulture);
            }
        }
        
        public static string DriverInstallToast {
            get {
                return ResourceManager.GetString("DriverInstallToast", resourceCulture);
            }
        }
        
        public static string Duplicate {
            get {
                return ResourceManager.GetString("Duplicate", resourceCulture);
            }
        }
        
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        public static string EditEqualizer {
            get {
                return ResourceManager.GetString("EditEqualizer", resourceCulture);
            }
        }
        
        public static string EffectsTitle {
            get {
                return ResourceManager.GetString("EffectsTitle", resourceCulture);
            }
        }
        
        public static string Enable {
            get {
                return ResourceManager.GetString("Enable", resourceCulture);
            }
        }
        
        public static string EnhancePointerPrecision {
            get {
                return ResourceManager.GetString("EnhancePointerPrecision", resourceCulture);
            }
        }
        
        public static string EnterPromptGenerate {
            get {
                return ResourceManager.GetString("EnterPromptGenerate", resourceCulture);
            }
        }
        
        public static string EQPresetsHelper {
            get {
                return ResourceManager.GetString("EQPresetsHelper", resourceCulture);
            }
        }
        
        public static string EQPresetsTitle {
            get {
                return ResourceManager.GetString("EQPresetsTitle", resourceCulture);
            }
        }
        
        public static string ExperienceHelper {
            get {
                return ResourceManager.GetString("ExperienceHelper", resourceCulture);
            }
        }
        
        public static string ExperienceTitle {
            get {
                return ResourceManager.GetString("ExperienceTitle", resourceCulture);
            }
        }
        
        public static string Explosion {
            get {
                return ResourceManager.GetString("Explosion", resourceCulture);
            }
        }
        
        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        
        public static string ExportAllProfiles {
            get {
                return ResourceManager.GetString("ExportAllProfiles", resourceCulture);
            }
        }
        
        public static string Far {
            get {
                return ResourceManager.GetString("Far", resourceCulture);
            }
        }
        
        public static string FeaturedProductsTitle {
            get {
                return ResourceManager.GetString("FeaturedProductsTitle", resourceCulture);
            }
        }
        
        public static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }
        
        public static string FirmwareVersion {
            get {
                return ResourceManager.GetString("FirmwareVersion", resourceCulture);
            }
        }
        
        public static string FirmwareVersionTitle {
            get {
                return ResourceManager.GetString("FirmwareVersionTitle", resourceCulture);
            }
        }
        
        public static string Flame {
            get {
                return ResourceManager.GetString("Flame", resourceCulture);
            }
        }
        
        public static string ForgetDevice {
            get {
                return ResourceManager.GetString("ForgetDevice", resourceCulture);
            }
        }
        
        public static string FreqTitle {
            get {
                return ResourceManager.GetString("FreqTitle", resourceCulture);
            }
        }
        
        public static string FrequencyFilterHelper {
            get {
                return ResourceManager.GetString("FrequencyFilterHelper", resourceCulture);
            }
        }
        
        public static string FrequencyFilterTitle {
            get {
                return ResourceManager.GetString("FrequencyFilterTitle", resourceCulture);
            }
        }
        
        public static string GainTitle {
            get {
                return ResourceManager.GetString("GainTitle", resourceCulture);
            }
        }
        
        public static string GameChatBalanceTitle {
            get {
                return ResourceManager.GetString("GameChatBalanceTitle", resourceCulture);
            }
        }
        
        public static string GameLinkHelper {
            get {
                return ResourceManager.GetString("GameLinkHelper", resourceCulture);
            }
        }
        
        public static string GameLinkMessage1 {
            get {
                return ResourceManager.GetString("GameLinkMessage1", resourceCulture);
            }
        }
        
        public static string GameLinkMessage2 {
            get {
                return ResourceManager.GetString("GameLinkMessage2", resourceCulture);
            }
        }
        
        public static string GameLinkMessage3 {
            get {
                return ResourceManager.GetString("GameLinkMessage3", resourceCulture);
            }
        }
        
        public static string GameLinkTitle {
            get {
                return ResourceManager.GetString("GameLinkTitle", resourceCulture);
            }
        }
        
        public static string GameMode {
            get {
                return ResourceManager.GetString("GameMode", resourceCulture);
            }
        }
        
        public static string Gamepads {
            get {
                return ResourceManager.GetString("Gamepads", resourceCulture);
            }
        }
        
        public static string Generate {
            get {
                return ResourceManager.GetString("Generate", resourceCulture);
            }
        }
        
        public static string GeneratingImagesTitle {
            get {
                return ResourceManager.GetString("GeneratingImagesTitle", resourceCulture);
            }
        }
        
        public static string GetSupport {
            get {
                return ResourceManager.GetString("GetSupport", resourceCulture);
            }
        }
        
        public static string GotIt {
            get {
                return ResourceManager.GetString("GotIt", resourceCulture);
            }
        }
        
        public static string Gradient {
            get {
                return ResourceManager.GetString("Gradient", resourceCulture);
            }
        }
        
        public static string Hardware {
            get {
                return ResourceManager.GetString("Hardware", resourceCulture);
            }
        }
        
        public static string HardwareModeDescription {
            get {
                return ResourceManager.GetString("HardwareModeDescription", resourceCulture);
            }
        }
        
        public static string HardwareModeDescription2 {
            get {
                return ResourceManager.GetString("HardwareModeDescription2", resourceCulture);
            }
        }
        
        public static string HardwareModeTitle {
            get {
                return ResourceManager.GetString("HardwareModeTitle", resourceCulture);
            }
        }
        
        public static string HeadphoneVolumeHelper {
            get {
                return ResourceManager.GetString("HeadphoneVolumeHelper", resourceCulture);
            }
        }
        
        public static string HeadphoneVolumeTitle {
            get {
                return ResourceManager.GetString("HeadphoneVolumeTitle", resourceCulture);
            }
        }
        
        public static string Headset {
            get {
                return ResourceManager.GetString("Headset", resourceCulture);
            }
        }
        
        public static string Headsets {
            get {
                return ResourceManager.GetString("Headsets", resourceCulture);
            }
        }
        
        public static string Height {
            get {
                return ResourceManager.GetString("Height", resourceCulture);
            }
        }
        
        public static string High {
            get {
                return ResourceManager.GetString("High", resourceCulture);
            }
        }
        
        public static string HighBoost {
            get {
                return ResourceManager.GetString("HighBoost", resourceCulture);
            }
        }
        
        public static string HighMids {
            get {
                return ResourceManager.GetString("HighMids", resourceCulture);
            }
        }
        
        public static string HighPass {
            get {
                return ResourceManager.GetString("HighPass", resourceCulture);
            }
        }
        
        public static string HighPassFilter {
            get {
                return ResourceManager.GetString("HighPassFilter", resourceCulture);
            }
        }
        
        public static string Highs {
            get {
                return ResourceManager.GetString("Highs", resourceCulture);
            }
        }
        
        public static string Home {
            get {
                return ResourceManager.GetString("Home", resourceCulture);
            }
        }
        
        public static string SelvitecAudioEngine {
            get {
                return ResourceManager.GetString("SelvitecAudioEngine", resourceCulture);
            }
        }
        
        public static string Immersion {
            get {
                return ResourceManager.GetString("Immersion", resourceCulture);
            }
        }
        
        public static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }
        
        public static string ImportProfiles {
            get {
                return ResourceManager.GetString("ImportProfiles", resourceCulture);
            }
        }
        
        public static string InputEqualizerHelper {
            get {
                return ResourceManager.GetString("InputEqualizerHelper", resourceCulture);
            }
        }
        
        public static string InputEqualizerTitle {
            get {
                return ResourceManager.GetString("InputEqualizerTitle", resourceCulture);
            }
        }
        
        public static string InputTitle {
            get {
                return ResourceManager.GetString("InputTitle", resourceCulture);
            }
        }
        
        public static string Install {
            get {
                return ResourceManager.GetString("Install", resourceCulture);
            }
        }
        
        public static string InstallDrivers {
            get {
                return ResourceManager.GetString("InstallDrivers", resourceCulture);
            }
        }
        
        public static string InstallingUpdate {
            get {
                return ResourceManager.GetString("InstallingUpdate", resourceCulture);
            }
        }
        
        public static string InstantPair {
            get {
                return ResourceManager.GetString("InstantPair", resourceCulture);
            }
        }
        
        public static string InstantPairClearAllDeviceContent1 {
            get {
                return ResourceManager.GetString("InstantPairClearAllDeviceContent1", resourceCulture);
            }
        }
        
        public static string InstantPairClearAllDeviceContent2 {
            get {
                return ResourceManager.GetString("InstantPairClearAllDeviceContent2", resourceCulture);
            }
        }
        
        public static string InstantPairClearAllDeviceDialog1 {
            get {
                return ResourceManager.GetString("InstantPairClearAllDeviceDialog1", resourceCulture);
            }
        }
        
        public static string InstantPairClearAllDeviceDialog2 {
            get {
                return ResourceManager.GetString("InstantPairClearAllDeviceDialog2", resourceCulture);
            }
        }
        
        public static string InstantPairCompatibilitySubtitle {
            get {
                return ResourceManager.GetString("InstantPairCompatibilitySubtitle", resourceCulture);
            }
        }
        
        public static string InstantPairCompatibilityTitle {
            get {
                return ResourceManager.GetString("InstantPairCompatibilityTitle", resourceCulture);
            }
        }
        
        public static string InstantPairDeviceTitle {
            get {
                return ResourceManager.GetString("InstantPairDeviceTitle", resourceCulture);
            }
        }
        
        public static string InstantPairManagerSubtitle {
            get {
                return ResourceManager.GetString("InstantPairManagerSubtitle", resourceCulture);
            }
        }
        
        public static string InstantPairManagerTitle {
            get {
                return ResourceManager.GetString("InstantPairManagerTitle", resourceCulture);
            }
        }
        
        public static string InstantPairNotificationContent1 {
            get {
                return ResourceManager.GetString("InstantPairNotificationContent1", resourceCulture);
            }
        }
        
        public static string InstantPairNotificationContent2 {
            get {
                return ResourceManager.GetString("InstantPairNotificationContent2", resourceCulture);
            }
        }
        
        public static string InstantPairNotificationContent3 {
            get {
                return ResourceManager.GetString("InstantPairNotificationContent3", resourceCulture);
            }
        }
        
        public static string InstantPairNotificationSuccessfulTitle {
            get {
                return ResourceManager.GetString("InstantPairNotificationSuccessfulTitle", resourceCulture);
            }
        }
        
        public static string Interface {
            get {
                return ResourceManager.GetString("Interface", resourceCulture);
            }
        }
        
        public static string InterfaceTitle {
            get {
                return ResourceManager.GetString("InterfaceTitle", resourceCulture);
            }
        }
        
        public static string IsTheActiveInputDevice {
            get {
                return ResourceManager.GetString("IsTheActiveInputDevice", resourceCulture);
            }
        }
        
        public static string IsTheActiveOutputDevice {
            get {
                return ResourceManager.GetString("IsTheActiveOutputDevice", resourceCulture);
            }
        }
        
        public static string Keyboard {
            get {
                return ResourceManager.GetString("Keyboard", resourceCulture);
            }
        }
        
        public static string Keyboards {
            get {
                return ResourceManager.GetString("Keyboards", resourceCulture);
            }
        }
        
        public static string KeyPressDescription {
            get {
                return ResourceManager.GetString("KeyPressDescription", resourceCulture);
            }
        }
        
        public static string KeyPressTitle {
            get {
                return ResourceManager.GetString("KeyPressTitle", resourceCulture);
            }
        }
        
        public static string KeyReleaseDescription {
            get {
                return ResourceManager.GetString("KeyReleaseDescription", resourceCulture);
            }
        }
        
        public static string KeyReleaseTitle {
            get {
                return ResourceManager.GetString("KeyReleaseTitle", resourceCulture);
            }
        }
        
        public static string Keys {
            get {
                return ResourceManager.GetString("Keys", resourceCulture);
            }
        }
        
        public static string KeysButtons {
            get {
                return ResourceManager.GetString("KeysButtons", resourceCulture);
            }
        }
        
        public static string KeysTitle {
            get {
                return ResourceManager.GetString("KeysTitle", resourceCulture);
            }
        }
        
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        public static string Later {
            get {
                return ResourceManager.GetString("Later", resourceCulture);
            }
        }
        
        public static string Launcher {
            get {
                return ResourceManager.GetString("Launcher", resourceCulture);
            }
        }
        
        public static string LearnMore {
            get {
                return ResourceManager.GetString("LearnMore", resourceCulture);
            }
        }
        
        public static string Left {
            get {
                return ResourceManager.GetString("Left", resourceCulture);
            }
        }
        
        public static string LeftHeight {
            get {
                return ResourceManager.GetString("LeftHeight", resourceCulture);
            }
        }
        
        public static string LeftRearHeight {
            get {
                return ResourceManager.GetString("LeftRearHeight", resourceCulture);
            }
        }
        
        public static string LeftSensitivityTitle {
            get {
                return ResourceManager.GetString("LeftSensitivityTitle", resourceCulture);
            }
        }
        
        public static string Legal {
            get {
                return ResourceManager.GetString("Legal", resourceCulture);
            }
        }
        
        public static string LfhTitle {
            get {
                return ResourceManager.GetString("LfhTitle", resourceCulture);
            }
        }
        
        public static string LicenseAgreement {
            get {
                return ResourceManager.GetString("LicenseAgreement", resourceCulture);
            }
        }
        
        public static string LiftOffDistanceHelper {
            get {
                return ResourceManager.GetString("LiftOffDistanceHelper", resourceCulture);
            }
        }
        
        public static string LiftOffDistanceTitle {
            get {
                return ResourceManager.GetString("LiftOffDistanceTitle", resourceCulture);
            }
        }
        
        public static string Light {
            get {
                return ResourceManager.GetString("Light", resourceCulture);
            }
        }
        
        public static string LightEffectLibraryTitle {
            get {
                return ResourceManager.GetString("LightEffectLibraryTitle", resourceCulture);
            }
        }
        
        public static string LightEffectsTitle {
            get {
                return ResourceManager.GetString("LightEffectsTitle", resourceCulture);
            }
        }
        
        public static string LightPresetsContent {
            get {
                return ResourceManager.GetString("LightPresetsContent", resourceCulture);
            }
        }
        
        public static string LightPresetsTitle {
            get {
                return ResourceManager.GetString("LightPresetsTitle", resourceCulture);
            }
        }
        
        public static string LightsSubtitle {
            get {
                return ResourceManager.GetString("LightsSubtitle", resourceCulture);
            }
        }
        
        public static string LightsTitle {
            get {
                return ResourceManager.GetString("LightsTitle", resourceCulture);
            }
        }
        
        public static string Limiter {
            get {
                return ResourceManager.GetString("Limiter", resourceCulture);
            }
        }
        
        public static string LongLabel {
            get {
                return ResourceManager.GetString("LongLabel", resourceCulture);
            }
        }
        
        public static string LongPress {
            get {
                return ResourceManager.GetString("LongPress", resourceCulture);
            }
        }
        
        public static string LoopedEffectsTitle {
            get {
                return ResourceManager.GetString("LoopedEffectsTitle", resourceCulture);
            }
        }
        
        public static string Low {
            get {
                return ResourceManager.GetString("Low", resourceCulture);
            }
        }
        
        public static string LowBoost {
            get {
                return ResourceManager.GetString("LowBoost", resourceCulture);
            }
        }
        
        public static string LowMids {
            get {
                return ResourceManager.GetString("LowMids", resourceCulture);
            }
        }
        
        public static string LowPass {
            get {
                return ResourceManager.GetString("LowPass", resourceCulture);
            }
        }
        
        public static string LowPowerAlert {
            get {
                return ResourceManager.GetString("LowPowerAlert", resourceCulture);
            }
        }
        
        public static string LrhTitle {
            get {
                return ResourceManager.GetString("LrhTitle", resourceCulture);
            }
        }
        
        public static string LsrTitle {
            get {
                return ResourceManager.GetString("LsrTitle", resourceCulture);
            }
        }
        
        public static string LssTitle {
            get {
                return ResourceManager.GetString("LssTitle", resourceCulture);
            }
        }
        
        public static string LTitle {
            get {
                return ResourceManager.GetString("LTitle", resourceCulture);
            }
        }
        
        public static string Macro {
            get {
                return ResourceManager.GetString("Macro", resourceCulture);
            }
        }
        
        public static string MediaKeys {
            get {
                return ResourceManager.GetString("MediaKeys", resourceCulture);
            }
        }
        
        public static string Medium {
            get {
                return ResourceManager.GetString("Medium", resourceCulture);
            }
        }
        
        public static string Mice {
            get {
                return ResourceManager.GetString("Mice", resourceCulture);
            }
        }
        
        public static string MicEffectsHelper {
            get {
                return ResourceManager.GetString("MicEffectsHelper", resourceCulture);
            }
        }
        
        public static string MicEffectsTitle {
            get {
                return ResourceManager.GetString("MicEffectsTitle", resourceCulture);
            }
        }
        
        public static string MicGainTitle {
            get {
                return ResourceManager.GetString("MicGainTitle", resourceCulture);
            }
        }
        
        public static string MicMonitoringHelper {
            get {
                return ResourceManager.GetString("MicMonitoringHelper", resourceCulture);
            }
        }
        
        public static string MicMonitoringPlaybackMixTitle {
            get {
                return ResourceManager.GetString("MicMonitoringPlaybackMixTitle", resourceCulture);
            }
        }
        
        public static string MicMonitoringTitle {
            get {
                return ResourceManager.GetString("MicMonitoringTitle", resourceCulture);
            }
        }
        
        public static string MicPresetsHelper {
            get {
                return ResourceManager.GetString("MicPresetsHelper", resourceCulture);
            }
        }
        
        public static string MicPresetsTitle {
            get {
                return ResourceManager.GetString("MicPresetsTitle", resourceCulture);
            }
        }
        
        public static string Microphone {
            get {
                return ResourceManager.GetString("Microphone", resourceCulture);
            }
        }
        
        public static string Microphones {
            get {
                return ResourceManager.GetString("Microphones", resourceCulture);
            }
        }
        
        public static string MicrophoneTest {
            get {
                return ResourceManager.GetString("MicrophoneTest", resourceCulture);
            }
        }
        
        public static string MicVolumeTitle {
            get {
                return ResourceManager.GetString("MicVolumeTitle", resourceCulture);
            }
        }
        
        public static string MidBoost {
            get {
                return ResourceManager.GetString("MidBoost", resourceCulture);
            }
        }
        
        public static string Mids {
            get {
                return ResourceManager.GetString("Mids", resourceCulture);
            }
        }
        
        public static string MotionSyncHelper {
            get {
                return ResourceManager.GetString("MotionSyncHelper", resourceCulture);
            }
        }
        
        public static string MotionSyncTitle {
            get {
                return ResourceManager.GetString("MotionSyncTitle", resourceCulture);
            }
        }
        
        public static string Mouse {
            get {
                return ResourceManager.GetString("Mouse", resourceCulture);
            }
        }
        
        public static string Mouse4Short {
            get {
                return ResourceManager.GetString("Mouse4Short", resourceCulture);
            }
        }
        
        public static string Mouse4Title {
            get {
                return ResourceManager.GetString("Mouse4Title", resourceCulture);
            }
        }
        
        public static string Mouse5Short {
            get {
                return ResourceManager.GetString("Mouse5Short", resourceCulture);
            }
        }
        
        public static string Mouse5Title {
            get {
                return ResourceManager.GetString("Mouse5Title", resourceCulture);
            }
        }
        
        public static string MouseButtons {
            get {
                return ResourceManager.GetString("MouseButtons", resourceCulture);
            }
        }
        
        public static string MouseLeftShort {
            get {
                return ResourceManager.GetString("MouseLeftShort", resourceCulture);
            }
        }
        
        public static string MouseLeftTitle {
            get {
                return ResourceManager.GetString("MouseLeftTitle", resourceCulture);
            }
        }
        
        public static string MouseMiddleShort {
            get {
                return ResourceManager.GetString("MouseMiddleShort", resourceCulture);
            }
        }
        
        public static string MouseMiddleTitle {
            get {
                return ResourceManager.GetString("MouseMiddleTitle", resourceCulture);
            }
        }
        
        public static string MouseRightShort {
            get {
                return ResourceManager.GetString("MouseRightShort", resourceCulture);
            }
        }
        
        public static string MouseRightTitle {
            get {
                return ResourceManager.GetString("MouseRightTitle", resourceCulture);
            }
        }
        
        public static string MouseSensitivityTitle {
            get {
                return ResourceManager.GetString("MouseSensitivityTitle", resourceCulture);
            }
        }
        
        public static string Near {
            get {
                return ResourceManager.GetString("Near", resourceCulture);
            }
        }
        
        public static string NeedHelp {
            get {
                return ResourceManager.GetString("NeedHelp", resourceCulture);
            }
        }
        
        public static string NeedHelpTitle {
            get {
                return ResourceManager.GetString("NeedHelpTitle", resourceCulture);
            }
        }
        
        public static string NewParametricPreset {
            get {
                return ResourceManager.GetString("NewParametricPreset", resourceCulture);
            }
        }
        
        public static string NewPreset {
            get {
                return ResourceManager.GetString("NewPreset", resourceCulture);
            }
        }
        
        public static string NewProfile {
            get {
                return ResourceManager.GetString("NewProfile", resourceCulture);
            }
        }
        
        public static string NewSimplePreset {
            get {
                return ResourceManager.GetString("NewSimplePreset", resourceCulture);
            }
        }
        
        public static string NewSubtitle {
            get {
                return ResourceManager.GetString("NewSubtitle", resourceCulture);
            }
        }
        
        public static string NewTitle {
            get {
                return ResourceManager.GetString("NewTitle", resourceCulture);
            }
        }
        
        public static string NewUpdateAvailable {
            get {
                return ResourceManager.GetString("NewUpdateAvailable", resourceCulture);
            }
        }
        
        public static string BeldatixProfilesSubtitle {
            get {
                return ResourceManager.GetString("BeldatixProfilesSubtitle", resourceCulture);
            }
        }
        
        public static string BeldatixProfilesTitle {
            get {
                return ResourceManager.GetString("BeldatixProfilesTitle", resourceCulture);
            }
        }
        
        public static string NoActiveInputDevice {
            get {
                return ResourceManager.GetString("NoActiveInputDevice", resourceCulture);
            }
        }
        
        public static string NoActiveOutputDevice {
            get {
                return ResourceManager.GetString("NoActiveOutputDevice", resourceCulture);
            }
        }
        
        public static string NoActiveSoundDevice {
            get {
                return ResourceManager.GetString("NoActiveSoundDevice", resourceCulture);
            }
        }
        
        public static string NoDevicePairedSubTitle {
            get {
                return ResourceManager.GetString("NoDevicePairedSubTitle", resourceCulture);
            }
        }
        
        public static string NoDevicePairedTitle {
            get {
                return ResourceManager.GetString("NoDevicePairedTitle", resourceCulture);
            }
        }
        
        public static string NoDevicesDetectedContent1 {
            get {
                return ResourceManager.GetString("NoDevicesDetectedContent1", resourceCulture);
            }
        }
        
        public static string NoDevicesDetectedContent2 {
            get {
                return ResourceManager.GetString("NoDevicesDetectedContent2", resourceCulture);
            }
        }
        
        public static string NoDevicesDetectedTitle {
            get {
                return ResourceManager.GetString("NoDevicesDetectedTitle", resourceCulture);
            }
        }
        
        public static string NoGamesFoundTitle {
            get {
                return ResourceManager.GetString("NoGamesFoundTitle", resourceCulture);
            }
        }
        
        public static string NoGamesLinkedTitle {
            get {
                return ResourceManager.GetString("NoGamesLinkedTitle", resourceCulture);
            }
        }
        
        public static string Notification {
            get {
                return ResourceManager.GetString("Notification", resourceCulture);
            }
        }
        
        public static string NotificationSilentDescription {
            get {
                return ResourceManager.GetString("NotificationSilentDescription", resourceCulture);
            }
        }
        
        public static string NotificationToneDescription {
            get {
                return ResourceManager.GetString("NotificationToneDescription", resourceCulture);
            }
        }
        
        public static string NotificationVoiceDescription {
            get {
                return ResourceManager.GetString("NotificationVoiceDescription", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        public static string OmnidirectionalSubtitle {
            get {
                return ResourceManager.GetString("OmnidirectionalSubtitle", resourceCulture);
            }
        }
        
        public static string OmnidirectionalTitle {
            get {
                return ResourceManager.GetString("OmnidirectionalTitle", resourceCulture);
            }
        }
        
        public static string OnboardProfileTitle {
            get {
                return ResourceManager.GetString("OnboardProfileTitle", resourceCulture);
            }
        }
        
        public static string OpacityTitle {
            get {
                return ResourceManager.GetString("OpacityTitle", resourceCulture);
            }
        }
        
        public static string OrTitle {
            get {
                return ResourceManager.GetString("OrTitle", resourceCulture);
            }
        }
        
        public static string OutputTitle {
            get {
                return ResourceManager.GetString("OutputTitle", resourceCulture);
            }
        }
        
        public static string Paint {
            get {
                return ResourceManager.GetString("Paint", resourceCulture);
            }
        }
        
        public static string Performance {
            get {
                return ResourceManager.GetString("Performance", resourceCulture);
            }
        }
        
        public static string Playing {
            get {
                return ResourceManager.GetString("Playing", resourceCulture);
            }
        }
        
        public static string PlaySample {
            get {
                return ResourceManager.GetString("PlaySample", resourceCulture);
            }
        }
        
        public static string PolarPatternsTitle {
            get {
                return ResourceManager.GetString("PolarPatternsTitle", resourceCulture);
            }
        }
        
        public static string PollingRateTitle {
            get {
                return ResourceManager.GetString("PollingRateTitle", resourceCulture);
            }
        }
        
        public static string PoweredBy {
            get {
                return ResourceManager.GetString("PoweredBy", resourceCulture);
            }
        }
        
        public static string PresenceBoost {
            get {
                return ResourceManager.GetString("PresenceBoost", resourceCulture);
            }
        }
        
        public static string PresenceBoostSubtitle {
            get {
                return ResourceManager.GetString("PresenceBoostSubtitle", resourceCulture);
            }
        }
        
        public static string PresenceBoostTitle {
            get {
                return ResourceManager.GetString("PresenceBoostTitle", resourceCulture);
            }
        }
        
        public static string PresetsEmptyMessage {
            get {
                return ResourceManager.GetString("PresetsEmptyMessage", resourceCulture);
            }
        }
        
        public static string PresetsTitle {
            get {
                return ResourceManager.GetString("PresetsTitle", resourceCulture);
            }
        }
        
        public static string PrivacyPolicy {
            get {
                return ResourceManager.GetString("PrivacyPolicy", resourceCulture);
            }
        }
        
        public static string ProfilesTitle {
            get {
                return ResourceManager.GetString("ProfilesTitle", resourceCulture);
            }
        }
        
        public static string ProfileTitle {
            get {
                return ResourceManager.GetString("ProfileTitle", resourceCulture);
            }
        }
        
        public static string Randomize {
            get {
                return ResourceManager.GetString("Randomize", resourceCulture);
            }
        }
        
        public static string RapidTriggerDescription {
            get {
                return ResourceManager.GetString("RapidTriggerDescription", resourceCulture);
            }
        }
        
        public static string RapidTriggerSectionTitle {
            get {
                return ResourceManager.GetString("RapidTriggerSectionTitle", resourceCulture);
            }
        }
        
        public static string RapidTriggerSensitvityTitle {
            get {
                return ResourceManager.GetString("RapidTriggerSensitvityTitle", resourceCulture);
            }
        }
        
        public static string RapidTriggerSubtitle {
            get {
                return ResourceManager.GetString("RapidTriggerSubtitle", resourceCulture);
            }
        }
        
        public static string Rear {
            get {
                return ResourceManager.GetString("Rear", resourceCulture);
            }
        }
        
        public static string RearLeft {
            get {
                return ResourceManager.GetString("RearLeft", resourceCulture);
            }
        }
        
        public static string RearRight {
            get {
                return ResourceManager.GetString("RearRight", resourceCulture);
            }
        }
        
        public static string Recording {
            get {
                return ResourceManager.GetString("Recording", resourceCulture);
            }
        }
        
        public static string ReleaseNotes {
            get {
                return ResourceManager.GetString("ReleaseNotes", resourceCulture);
            }
        }
        
        public static string ReleaseNotesTitle {
            get {
                return ResourceManager.GetString("ReleaseNotesTitle", resourceCulture);
            }
        }
        
        public static string Rename {
            get {
                return ResourceManager.GetString("Rename", resourceCulture);
            }
        }
        
        public static string Reset {
            get {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }
        
        public static string ResetAdapterHelper {
            get {
                return ResourceManager.GetString("ResetAdapterHelper", resourceCulture);
            }
        }
        
        public static string ResetButtons {
            get {
                return ResourceManager.GetString("ResetButtons", resourceCulture);
            }
        }
        
        public static string ResetDefaultDPI {
            get {
                return ResourceManager.GetString("ResetDefaultDPI", resourceCulture);
            }
        }
        
        public static string ResetLayer {
            get {
                return ResourceManager.GetString("ResetLayer", resourceCulture);
            }
        }
        
        public static string ResetToDefault {
            get {
                return ResourceManager.GetString("ResetToDefault", resourceCulture);
            }
        }
        
        public static string ResetToDefaultContent {
            get {
                return ResourceManager.GetString("ResetToDefaultContent", resourceCulture);
            }
        }
        
        public static string ResetToDefaultTitle {
            get {
                return ResourceManager.GetString("ResetToDefaultTitle", resourceCulture);
            }
        }
        
        public static string RestartNow {
            get {
                return ResourceManager.GetString("RestartNow", resourceCulture);
            }
        }
        
        public static string RetryUpdate {
            get {
                return ResourceManager.GetString("RetryUpdate", resourceCulture);
            }
        }
        
        public static string RfhTitle {
            get {
                return ResourceManager.GetString("RfhTitle", resourceCulture);
            }
        }
        
        public static string Right {
            get {
                return ResourceManager.GetString("Right", resourceCulture);
            }
        }
        
        public static string RightHeight {
            get {
                return ResourceManager.GetString("RightHeight", resourceCulture);
            }
        }
        
        public static string RightRearHeight {
            get {
                return ResourceManager.GetString("RightRearHeight", resourceCulture);
            }
        }
        
        public static string RightSensitivityTitle {
            get {
                return ResourceManager.GetString("RightSensitivityTitle", resourceCulture);
            }
        }
        
        public static string RrhTitle {
            get {
                return ResourceManager.GetString("RrhTitle", resourceCulture);
            }
        }
        
        public static string RsrTitle {
            get {
                return ResourceManager.GetString("RsrTitle", resourceCulture);
            }
        }
        
        public static string RssTitle {
            get {
                return ResourceManager.GetString("RssTitle", resourceCulture);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        public static string ScanGames {
            get {
                return ResourceManager.GetString("ScanGames", resourceCulture);
            }
        }
        
        public static string ScanningTitle {
            get {
                return ResourceManager.GetString("ScanningTitle", resourceCulture);
            }
        }
        
        public static string ScrollDownShort {
            get {
                return ResourceManager.GetString("ScrollDownShort", resourceCulture);
            }
        }
        
        public static string ScrollUpShort {
            get {
                return ResourceManager.GetString("ScrollUpShort", resourceCulture);
            }
        }
        
        public static string SearchFunctions {
            get {
                return ResourceManager.GetString("SearchFunctions", resourceCulture);
            }
        }
        
        public static string SearchKeysButtonsWatermark {
            get {
                return ResourceManager.GetString("SearchKeysButtonsWatermark", resourceCulture);
            }
        }
        
        public static string SelectChatSpatialPosition {
            get {
                return ResourceManager.GetString("SelectChatSpatialPosition", resourceCulture);
            }
        }
        
        public static string SendFeedback {
            get {
                return ResourceManager.GetString("SendFeedback", resourceCulture);
            }
        }
        
        public static string SensitivityHelper {
            get {
                return ResourceManager.GetString("SensitivityHelper", resourceCulture);
            }
        }
        
        public static string SensitivityMaxTip {
            get {
                return ResourceManager.GetString("SensitivityMaxTip", resourceCulture);
            }
        }
        
        public static string SensitivityMinTip {
            get {
                return ResourceManager.GetString("SensitivityMinTip", resourceCulture);
            }
        }
        
        public static string SensitivityShapeTip {
            get {
                return ResourceManager.GetString("SensitivityShapeTip", resourceCulture);
            }
        }
        
        public static string SensitivityTitle {
            get {
                return ResourceManager.GetString("SensitivityTitle", resourceCulture);
            }
        }
        
        public static string SensitivityTitleTip {
            get {
                return ResourceManager.GetString("SensitivityTitleTip", resourceCulture);
            }
        }
        
        public static string Sensor {
            get {
                return ResourceManager.GetString("Sensor", resourceCulture);
            }
        }
        
        public static string SensorTitle {
            get {
                return ResourceManager.GetString("SensorTitle", resourceCulture);
            }
        }
        
        public static string SeperateXYDPI {
            get {
                return ResourceManager.GetString("SeperateXYDPI", resourceCulture);
            }
        }
        
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        public static string SettingsSubtitle {
            get {
                return ResourceManager.GetString("SettingsSubtitle", resourceCulture);
            }
        }
        
        public static string SettingsTitle {
            get {
                return ResourceManager.GetString("SettingsTitle", resourceCulture);
            }
        }
        
        public static string ShortLabel {
            get {
                return ResourceManager.GetString("ShortLabel", resourceCulture);
            }
        }
        
        public static string ShortPress {
            get {
                return ResourceManager.GetString("ShortPress", resourceCulture);
            }
        }
        
        public static string Show {
            get {
                return ResourceManager.GetString("Show", resourceCulture);
            }
        }
        
        public static string SideLeft {
            get {
                return ResourceManager.GetString("SideLeft", resourceCulture);
            }
        }
        
        public static string SideRearSwapHelper {
            get {
                return ResourceManager.GetString("SideRearSwapHelper", resourceCulture);
            }
        }
        
        public static string SideRearSwapTitle {
            get {
                return ResourceManager.GetString("SideRearSwapTitle", resourceCulture);
            }
        }
        
        public static string SideRight {
            get {
                return ResourceManager.GetString("SideRight", resourceCulture);
            }
        }
        
        public static string SimpleEqualizerTitle {
            get {
                return ResourceManager.GetString("SimpleEqualizerTitle", resourceCulture);
            }
        }
        
        public static string SimpleSubtitle {
            get {
                return ResourceManager.GetString("SimpleSubtitle", resourceCulture);
            }
        }
        
        public static string SimpleTitle {
            get {
                return ResourceManager.GetString("SimpleTitle", resourceCulture);
            }
        }
        
        public static string SizeTitle {
            get {
                return ResourceManager.GetString("SizeTitle", resourceCulture);
            }
        }
        
        public static string SOCDAbsolute {
            get {
                return ResourceManager.GetString("SOCDAbsolute", resourceCulture);
            }
        }
        
        public static string SOCDAbsoluteHelper {
            get {
                return ResourceManager.GetString("SOCDAbsoluteHelper", resourceCulture);
            }
        }
        
        public static string SOCDAbsolutePriority {
            get {
                return ResourceManager.GetString("SOCDAbsolutePriority", resourceCulture);
            }
        }
        
        public static string SOCDCapcomHelper {
            get {
                return ResourceManager.GetString("SOCDCapcomHelper", resourceCulture);
            }
        }
        
        public static string SOCDCapcomSubtitle {
            get {
                return ResourceManager.GetString("SOCDCapcomSubtitle", resourceCulture);
            }
        }
        
        public static string SOCDCapcomTitle {
            get {
                return ResourceManager.GetString("SOCDCapcomTitle", resourceCulture);
            }
        }
        
        public static string SOCDChooseMessage {
            get {
                return ResourceManager.GetString("SOCDChooseMessage", resourceCulture);
            }
        }
        
        public static string SOCDClassicHelper {
            get {
                return ResourceManager.GetString("SOCDClassicHelper", resourceCulture);
            }
        }
        
        public static string SOCDClassicSubtitle {
            get {
                return ResourceManager.GetString("SOCDClassicSubtitle", resourceCulture);
            }
        }
        
        public static string SOCDClassicTitle {
            get {
                return ResourceManager.GetString("SOCDClassicTitle", resourceCulture);
            }
        }
        
        public static string SOCDFirstHelper {
            get {
                return ResourceManager.GetString("SOCDFirstHelper", resourceCulture);
            }
        }
        
        public static string SOCDFirstInputPriority {
            get {
                return ResourceManager.GetString("SOCDFirstInputPriority", resourceCulture);
            }
        }
        
        public static string SOCDLastHelper {
            get {
                return ResourceManager.GetString("SOCDLastHelper", resourceCulture);
            }
        }
        
        public static string SOCDLastInputPriority {
            get {
                return ResourceManager.GetString("SOCDLastInputPriority", resourceCulture);
            }
        }
        
        public static string SOCDModeHelper1 {
            get {
                return ResourceManager.GetString("SOCDModeHelper1", resourceCulture);
            }
        }
        
        public static string SOCDModeHelper2 {
            get {
                return ResourceManager.GetString("SOCDModeHelper2", resourceCulture);
            }
        }
        
        public static string SOCDModeSubtitle {
            get {
                return ResourceManager.GetString("SOCDModeSubtitle", resourceCulture);
            }
        }
        
        public static string SOCDModeTitle {
            get {
                return ResourceManager.GetString("SOCDModeTitle", resourceCulture);
            }
        }
        
        public static string SOCDNeutral {
            get {
                return ResourceManager.GetString("SOCDNeutral", resourceCulture);
            }
        }
        
        public static string SOCDNeutralHelper {
            get {
                return ResourceManager.GetString("SOCDNeutralHelper", resourceCulture);
            }
        }
        
        public static string SOCDNoneHelper {
            get {
                return ResourceManager.GetString("SOCDNoneHelper", resourceCulture);
            }
        }
        
        public static string SOCDNoneSubtitle {
            get {
                return ResourceManager.GetString("SOCDNoneSubtitle", resourceCulture);
            }
        }
        
        public static string SOCDNoneTitle {
            get {
                return ResourceManager.GetString("SOCDNoneTitle", resourceCulture);
            }
        }
        
        public static string SOCDPriorityHelper {
            get {
                return ResourceManager.GetString("SOCDPriorityHelper", resourceCulture);
            }
        }
        
        public static string SOCDSecondHelper {
            get {
                return ResourceManager.GetString("SOCDSecondHelper", resourceCulture);
            }
        }
        
        public static string SOCDSecondSubtitle {
            get {
                return ResourceManager.GetString("SOCDSecondSubtitle", resourceCulture);
            }
        }
        
        public static string SOCDSecondTitle {
            get {
                return ResourceManager.GetString("SOCDSecondTitle", resourceCulture);
            }
        }
        
        public static string Software {
            get {
                return ResourceManager.GetString("Software", resourceCulture);
            }
        }
        
        public static string SoftwareModeDescription {
            get {
                return ResourceManager.GetString("SoftwareModeDescription", resourceCulture);
            }
        }
        
        public static string SoftwareModeTitle {
            get {
                return ResourceManager.GetString("SoftwareModeTitle", resourceCulture);
            }
        }
        
        public static string SoftwareRestartContent {
            get {
                return ResourceManager.GetString("SoftwareRestartContent", resourceCulture);
            }
        }
        
        public static string SoftwareRestartTitle {
            get {
                return ResourceManager.GetString("SoftwareRestartTitle", resourceCulture);
            }
        }
        
        public static string SoftwareUpdateContent {
            get {
                return ResourceManager.GetString("SoftwareUpdateContent", resourceCulture);
            }
        }
        
        public static string SoftwareUpdateTitle {
            get {
                return ResourceManager.GetString("SoftwareUpdateTitle", resourceCulture);
            }
        }
        
        public static string Solid {
            get {
                return ResourceManager.GetString("Solid", resourceCulture);
            }
        }
        
        public static string Sound {
            get {
                return ResourceManager.GetString("Sound", resourceCulture);
            }
        }
        
        public static string SpatialAudio {
            get {
                return ResourceManager.GetString("SpatialAudio", resourceCulture);
            }
        }
        
        public static string SpatialAudioTitle {
            get {
                return ResourceManager.GetString("SpatialAudioTitle", resourceCulture);
            }
        }
        
        public static string SpecialKeys {
            get {
                return ResourceManager.GetString("SpecialKeys", resourceCulture);
            }
        }
        
        public static string SpeedTitle {
            get {
                return ResourceManager.GetString("SpeedTitle", resourceCulture);
            }
        }
        
        public static string Startup {
            get {
                return ResourceManager.GetString("Startup", resourceCulture);
            }
        }
        
        public static string StartupTitle {
            get {
                return ResourceManager.GetString("StartupTitle", resourceCulture);
            }
        }
        
        public static string StereoSubtitle {
            get {
                return ResourceManager.GetString("StereoSubtitle", resourceCulture);
            }
        }
        
        public static string StereoTitle {
            get {
                return ResourceManager.GetString("StereoTitle", resourceCulture);
            }
        }
        
        public static string Stop {
            get {
                return ResourceManager.GetString("Stop", resourceCulture);
            }
        }
        
        public static string SubBass {
            get {
                return ResourceManager.GetString("SubBass", resourceCulture);
            }
        }
        
        public static string SubTitle {
            get {
                return ResourceManager.GetString("SubTitle", resourceCulture);
            }
        }
        
        public static string Sunrise {
            get {
                return ResourceManager.GetString("Sunrise", resourceCulture);
            }
        }
        
        public static string Support {
            get {
                return ResourceManager.GetString("Support", resourceCulture);
            }
        }
        
        public static string SurgingWaves {
            get {
                return ResourceManager.GetString("SurgingWaves", resourceCulture);
            }
        }
        
        public static string Swipe {
            get {
                return ResourceManager.GetString("Swipe", resourceCulture);
            }
        }
        
        public static string SwitchTo {
            get {
                return ResourceManager.GetString("SwitchTo", resourceCulture);
            }
        }
        
        public static string SyncPressReleaseDescription {
            get {
                return ResourceManager.GetString("SyncPressReleaseDescription", resourceCulture);
            }
        }
        
        public static string SyncPressReleaseTitle {
            get {
                return ResourceManager.GetString("SyncPressReleaseTitle", resourceCulture);
            }
        }
        
        public static string SyncToLeft {
            get {
                return ResourceManager.GetString("SyncToLeft", resourceCulture);
            }
        }
        
        public static string SyncToRight {
            get {
                return ResourceManager.GetString("SyncToRight", resourceCulture);
            }
        }
        
        public static string SystemTheme {
            get {
                return ResourceManager.GetString("SystemTheme", resourceCulture);
            }
        }
        
        public static string TestBenchHelper {
            get {
                return ResourceManager.GetString("TestBenchHelper", resourceCulture);
            }
        }
        
        public static string TestBenchTitle {
            get {
                return ResourceManager.GetString("TestBenchTitle", resourceCulture);
            }
        }
        
        public static string Text {
            get {
                return ResourceManager.GetString("Text", resourceCulture);
            }
        }
        
        public static string Theme {
            get {
                return ResourceManager.GetString("Theme", resourceCulture);
            }
        }
        
        public static string ThemeSubtitle {
            get {
                return ResourceManager.GetString("ThemeSubtitle", resourceCulture);
            }
        }
        
        public static string ThumbsticksSubtitle {
            get {
                return ResourceManager.GetString("ThumbsticksSubtitle", resourceCulture);
            }
        }
        
        public static string Tone {
            get {
                return ResourceManager.GetString("Tone", resourceCulture);
            }
        }
        
        public static string TransitionTitle {
            get {
                return ResourceManager.GetString("TransitionTitle", resourceCulture);
            }
        }
        
        public static string TriggersSubtitle {
            get {
                return ResourceManager.GetString("TriggersSubtitle", resourceCulture);
            }
        }
        
        public static string Twinkle {
            get {
                return ResourceManager.GetString("Twinkle", resourceCulture);
            }
        }
        
        public static string Undo {
            get {
                return ResourceManager.GetString("Undo", resourceCulture);
            }
        }
        
        public static string Uninstall {
            get {
                return ResourceManager.GetString("Uninstall", resourceCulture);
            }
        }
        
        public static string UntitlePresetTitle {
            get {
                return ResourceManager.GetString("UntitlePresetTitle", resourceCulture);
            }
        }
        
        public static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        public static string UpdateCompleted {
            get {
                return ResourceManager.GetString("UpdateCompleted", resourceCulture);
            }
        }
        
        public static string UpdateError {
            get {
                return ResourceManager.GetString("UpdateError", resourceCulture);
            }
        }
        
        public static string UpdateNow {
            get {
                return ResourceManager.GetString("UpdateNow", resourceCulture);
            }
        }
        
        public static string Updating {
            get {
                return ResourceManager.GetString("Updating", resourceCulture);
            }
        }
        
        public static string UpToDate {
            get {
                return ResourceManager.GetString("UpToDate", resourceCulture);
            }
        }
        
        public static string VibranceTitle {
            get {
                return ResourceManager.GetString("VibranceTitle", resourceCulture);
            }
        }
        
        public static string VibrationSubtitle {
            get {
                return ResourceManager.GetString("VibrationSubtitle", resourceCulture);
            }
        }
        
        public static string ViewGames {
            get {
                return ResourceManager.GetString("ViewGames", resourceCulture);
            }
        }
        
        public static string Voice {
            get {
                return ResourceManager.GetString("Voice", resourceCulture);
            }
        }
        
        public static string VolumeTitle {
            get {
                return ResourceManager.GetString("VolumeTitle", resourceCulture);
            }
        }
        
        public static string WallpaperTitle {
            get {
                return ResourceManager.GetString("WallpaperTitle", resourceCulture);
            }
        }
        
        public static string WhatsNewTitle {
            get {
                return ResourceManager.GetString("WhatsNewTitle", resourceCulture);
            }
        }
        
        public static string WindowsMouseProperties {
            get {
                return ResourceManager.GetString("WindowsMouseProperties", resourceCulture);
            }
        }
        
        public static string WindowsSoundDevices {
            get {
                return ResourceManager.GetString("WindowsSoundDevices", resourceCulture);
            }
        }
        
        public static string Wireless {
            get {
                return ResourceManager.GetString("Wireless", resourceCulture);
            }
        }
        
        public static string WorkInProgressDescription {
            get {
                return ResourceManager.GetString("WorkInProgressDescription", resourceCulture);
            }
        }
        
        public static string WorkInProgressTitle {
            get {
                return ResourceManager.GetString("WorkInProgressTitle", resourceCulture);
            }
        }
    }
}
