/*
 * Builds this settings control's markup, then switches on automatic IsActive for it through
 * ViewModelActivationBehavior.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Settings.ClutchTachi;

public partial class SettingsView : UserControl
{
    public SettingsView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
