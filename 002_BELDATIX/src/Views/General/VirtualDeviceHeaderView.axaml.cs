/*
 * Builds the control from its XAML markup, then turns on ViewModelActivationBehavior's auto
 * IsActive setting for it.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.General;

public partial class VirtualDeviceHeaderView : UserControl
{
	public VirtualDeviceHeaderView()
	{
		this.InitializeComponent();
		ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
	}
}
