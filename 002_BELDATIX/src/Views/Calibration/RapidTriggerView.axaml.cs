/*
 * Code-behind user control that loads its XAML layout, then sets the shared view-model
 * auto-activation flag on itself.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using BELDATIX.Commons.Converters;
using BELDATIX.Common.Views;
using BELDATIX.Controls.Converters;

namespace BELDATIX.Views.Calibration;

public partial class RapidTriggerView : UserControl
{
	public RapidTriggerView()
	{
		InitializeComponent();
		ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
	}
}
