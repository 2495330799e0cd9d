/*
 * Code-behind for a settings subpanel: InitializeComponent builds its markup, after which
 * ViewModelActivationBehavior's automatic IsActive is turned on.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Settings.Subpanels;

public partial class GamepadControlModePanelView : UserControl
{
    public GamepadControlModePanelView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
