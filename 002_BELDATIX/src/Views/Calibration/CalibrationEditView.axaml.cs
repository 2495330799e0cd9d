/*
 * Loads this Avalonia user control's markup, then sets ViewModelActivationBehavior's auto-active
 * flag on it.
 */
using Avalonia.Controls;

namespace BELDATIX.Views.Calibration;

public partial class CalibrationEditView : UserControl
{
    public CalibrationEditView()
    {
        this.InitializeComponent();
        BELDATIX.Common.Views.ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
