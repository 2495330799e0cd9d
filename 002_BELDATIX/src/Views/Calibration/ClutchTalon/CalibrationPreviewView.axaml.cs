/*
 * Avalonia user control code-behind that loads its markup, then turns on
 * ViewModelActivationBehavior's auto IsActive setting for itself.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Calibration.ClutchTalon;

public partial class CalibrationPreviewView : UserControl
{
     public CalibrationPreviewView()
     {
          InitializeComponent();
          ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
     }
}
