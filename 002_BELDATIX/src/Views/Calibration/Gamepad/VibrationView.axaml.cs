/*
 * User control that loads its markup, then turns on ViewModelActivationBehavior's auto IsActive
 * setting for this view.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Calibration.Gamepad;

public partial class VibrationView : UserControl
{
     public VibrationView()
     {
          InitializeComponent();
          ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
     }
}
