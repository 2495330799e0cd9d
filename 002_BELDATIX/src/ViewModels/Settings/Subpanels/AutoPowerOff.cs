/*
 * Values are explicit; no member is zero, so a default AutoPowerOff matches no named choice.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.ViewModels.Settings.Subpanels;

public enum AutoPowerOff
{
    Mins10 = 10,
    Mins20 = 20,
    Mins30 = 30,
    Never = 18000,
}
