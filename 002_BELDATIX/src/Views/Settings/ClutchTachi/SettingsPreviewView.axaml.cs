/*
 * Code-behind for a settings preview control that loads its markup, then enables
 * ViewModelActivationBehavior's automatic IsActive on itself.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Settings.ClutchTachi;

public partial class SettingsPreviewView : UserControl
{
    public SettingsPreviewView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
