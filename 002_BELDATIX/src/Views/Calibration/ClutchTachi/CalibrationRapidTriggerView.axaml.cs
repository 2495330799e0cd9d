/*
 * Avalonia user control whose constructor loads its markup, then switches on
 * ViewModelActivationBehavior's EnableAutoIsActive setting for itself.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Calibration.ClutchTachi
{
    public partial class CalibrationRapidTriggerView : UserControl
    {
        public CalibrationRapidTriggerView()
        {
            InitializeComponent();

            ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
        }
    }
}
