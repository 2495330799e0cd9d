/*
 * Loads its markup, turns on automatic view-model activation through the attached behavior, and
 * opens the control's attached flyout anchored to itself when tapped.
 */
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.DeviceSpecific.ClutchTachi;

public partial class PresetStatusView : UserControl
{
    public PresetStatusView()
    {
        this.InitializeComponent();

        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }

    private void OnTapped(object? sender, TappedEventArgs e)
    {
        var flyout = FlyoutBase.GetAttachedFlyout(this);
        // With no flyout attached, a tap does nothing.
        if (flyout != null)
        {
            flyout.ShowAt(this);
        }
    }
}
