/*
 * Loads this subpanel's markup, then sets the auto IsActive option of ViewModelActivationBehavior
 * to true on it.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Settings.Subpanels;

public partial class DevicePanelView : UserControl
{
    public DevicePanelView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
