/*
 * Avalonia user control that loads its markup, then turns on automatic view-model activation.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;
using BELDATIX.ViewModels.General;

namespace BELDATIX.Views.General;

public partial class VirtualDemoView : UserControl
{
	public VirtualDemoView()
	{
		InitializeComponent();
		ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
	}
}
