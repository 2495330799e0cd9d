/*
 * Avalonia user control that loads its XAML layout, then turns on the ViewModelActivationBehavior
 * auto IsActive setting for itself.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;
using BELDATIX.Controls.Collection;
using BELDATIX.ViewModels.Calibration;

namespace BELDATIX.Views.Calibration
{
    public partial class CalibrationControlView : UserControl
    {
        public CalibrationControlView()
        {
            InitializeComponent();
            // Set on this instance, so each constructed view opts in separately.
            ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
        }
    }
}
