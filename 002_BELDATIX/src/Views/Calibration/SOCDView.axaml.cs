/*
 * Avalonia user control that loads its markup and then turns on auto IsActive handling for itself.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Calibration;

public partial class SOCDView : UserControl
{
    public SOCDView()
    {
        InitializeComponent();
        // Runs after InitializeComponent, once the control's markup has been loaded.
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
