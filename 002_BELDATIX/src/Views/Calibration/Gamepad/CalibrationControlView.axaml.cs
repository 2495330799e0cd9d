/*
 * Code-behind for a user control that loads its XAML content when it is constructed.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Calibration.Gamepad
{
    public partial class CalibrationControlView : UserControl
    {
        public CalibrationControlView()
        {
            InitializeComponent();
            // Opts this control into the shared auto-IsActive behavior once its content is loaded.
            ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
        }
    }
}
