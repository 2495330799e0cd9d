/*
 * Enumerates the dialog kinds, one member for each distinct prompt the app can raise.
 */
namespace BELDATIX.Commons;

public enum DialogType
{
    ResetToDefault,
    SoftwareUpdate,
    SoftwareRestart,
    WarningAudio12Ch,
    SwitchToSWMode,
    SwitchToHWMode,
    ClearAllInstantPairDevice,
}
