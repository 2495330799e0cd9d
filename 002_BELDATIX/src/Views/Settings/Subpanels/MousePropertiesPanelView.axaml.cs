/*
 * Initializes this subpanel's markup, then passes itself and true to
 * ViewModelActivationBehavior.SetEnableAutoIsActive.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Settings.Subpanels;

public partial class MousePropertiesPanelView : UserControl
{
    public MousePropertiesPanelView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
