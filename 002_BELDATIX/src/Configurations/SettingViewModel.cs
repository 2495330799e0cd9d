namespace BELDATIX.ViewModels.Settings;

/// <summary>
/// Standard sizes of the device settings page panels: a full-height panel is PANEL_HEIGHT high,
/// and a column split in two holds an upper panel of PANEL_HEIGHT_X1 over a lower one of
/// PANEL_HEIGHT_X2.
/// </summary>
internal static class SettingViewModel
{
    public const double PANEL_WIDTH = 266;
    public const double PANEL_HEIGHT = 266;
    public const double PANEL_HEIGHT_X1 = 179;
    public const double PANEL_HEIGHT_X2 = 79;
}
