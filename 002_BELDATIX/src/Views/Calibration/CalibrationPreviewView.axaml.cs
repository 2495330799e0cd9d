/*
 * Builds the control from its Avalonia markup and enables automatic IsActive handling through
 * ViewModelActivationBehavior.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Calibration;

public partial class CalibrationPreviewView : UserControl
{
    public CalibrationPreviewView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
