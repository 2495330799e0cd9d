/*
 * A settings subpanel whose constructor loads its markup, then calls SetEnableAutoIsActive on
 * itself with true.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Settings.Subpanels;

public partial class AutoPowerOffPanelView : UserControl
{
    public AutoPowerOffPanelView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
