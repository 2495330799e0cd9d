/*
 * Subpanel constructor that builds the markup and then enables automatic IsActive on itself via
 * ViewModelActivationBehavior.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Settings.Subpanels;

public partial class LowPowerThresholdPanelView : UserControl
{
    public LowPowerThresholdPanelView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
