/*
 * Code-behind for the trigger view: it loads the XAML, then switches on auto-IsActive.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Calibration.Gamepad
{
    public partial class TriggersView : UserControl
    {
        public TriggersView()
        {
            InitializeComponent();
            // Sets the same auto-IsActive flag that the sibling calibration views set.
            ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
        }
    }
}
