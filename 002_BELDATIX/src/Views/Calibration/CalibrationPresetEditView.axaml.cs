/*
 * Loads this control's Avalonia markup, then turns on ViewModelActivationBehavior's automatic
 * IsActive handling for it.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Calibration;

public partial class CalibrationPresetEditView : UserControl
{
    public CalibrationPresetEditView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
