/*
 * Code-behind that loads the edit view's XAML and enables automatic IsActive handling for it.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Calibration.Gamepad
{
    public partial class CalibrationEditView : UserControl
    {
        public CalibrationEditView()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the flag is set on the loaded control.
            ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
        }
    }
}
