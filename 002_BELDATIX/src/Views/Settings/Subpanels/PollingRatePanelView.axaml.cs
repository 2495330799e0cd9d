/*
 * Builds this subpanel from its markup, then enables the auto IsActive setting of
 * ViewModelActivationBehavior on the control.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Settings.Subpanels;

public partial class PollingRatePanelView : UserControl
{
    public PollingRatePanelView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
