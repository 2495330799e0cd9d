/*
 * Builds the actuation point view from its XAML markup and sets the activation behavior's auto
 * IsActive flag to true on it.
 */
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using BELDATIX.Common.Views;


namespace BELDATIX.Views.Calibration;

public partial class ActuationPointView : UserControl
{

	public ActuationPointView()
	{
		InitializeComponent();
		ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
	}
}
