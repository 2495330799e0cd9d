/*
 * Builds the lights control from its markup, then turns on ViewModelActivationBehavior's
 * EnableAutoIsActive setting for it, in that order.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Lights.ClutchTachi
{
    public partial class LightsControlView : UserControl
    {
        public LightsControlView()
        {
            InitializeComponent();
            ViewModelActivationBehavior.SetEnableAutoIsActive(this, enabled: true);
        }
    }
}
