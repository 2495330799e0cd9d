/*
 * Avalonia user control code-behind that loads its XAML markup, then switches on
 * ViewModelActivationBehavior's automatic IsActive setting for itself.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

using BELDATIX.Common.Views;

namespace BELDATIX.Views.Keys.Devices;

public partial class AssignCloudAlpha2WirelessView : UserControl
{
    public AssignCloudAlpha2WirelessView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
