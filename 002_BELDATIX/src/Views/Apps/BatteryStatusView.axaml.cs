/*
 * Builds the battery status control from its markup.
 */
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Media;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Apps;

public partial class BatteryStatusView : UserControl
{
    public BatteryStatusView()
    {
        InitializeComponent();
        // Sets the shared behavior's automatic IsActive switch on for this control, after the
        // markup has loaded.
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
