/*
 * Names the sections of the settings view, starting with Interface.
 */
namespace BELDATIX.ViewModels.General;

public enum SettingsSection
{
    Interface,
    Startup,
    About,
    DeviceManager
}
