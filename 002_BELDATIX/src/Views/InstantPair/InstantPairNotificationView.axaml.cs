using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.InstantPair
{
    /// <summary>
    /// Overlay shown when a device pairs through the receiver; activation follows visibility so the
    /// preview takes light frames only while shown.
    /// </summary>
    public partial class InstantPairNotificationView : UserControl
    {
        public InstantPairNotificationView()
        {
            InitializeComponent();
            ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
        }
    }
}
