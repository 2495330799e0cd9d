namespace ChevronsController.ViewModels;

/// <summary>
/// The item groups of the navigation pane, one per item list it shows.
/// </summary>
public enum NavSection
{
    General,
    Profiles,
    Devices,
    PairedDevices,
    Apps,
}
