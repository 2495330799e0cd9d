/*
 * Code-behind for a settings control; after loading its markup it sets
 * ViewModelActivationBehavior's auto IsActive flag on itself.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Settings;

public partial class DeviceSettingsControlView : UserControl
{
    public DeviceSettingsControlView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
