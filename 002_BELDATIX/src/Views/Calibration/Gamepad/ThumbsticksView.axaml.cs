/*
 * Code-behind for the thumbstick view: it loads the XAML, then turns on auto-IsActive.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Calibration.Gamepad
{
    public partial class ThumbsticksView : UserControl
    {
        public ThumbsticksView()
        {
            InitializeComponent();
            // Turns on the shared auto-IsActive behavior for this control.
            ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
        }
    }
}
