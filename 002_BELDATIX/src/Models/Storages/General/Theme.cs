/*
 * Selects light, dark, or following the system theme; Light is the default.
 */
namespace BELDATIX.Models.Storages.General;

public enum Theme
{
    Light,
    Dark,
    SystemTheme,
}
