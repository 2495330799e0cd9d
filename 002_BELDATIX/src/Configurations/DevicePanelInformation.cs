/*
 * Holds two show/hide flags and an Avalonia row-definition collection for laying out a device
 * panel.
 */
using Avalonia.Controls;
using System.Collections.ObjectModel;

namespace BELDATIX.Configurations;

public struct DevicePanelInformation
{
    public bool IsShowHear360;
    public bool IsShowWindowsSoundDevice;
    public ObservableCollection<RowDefinition> RowDefinitions;
}
