using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.InstantPair
{
    /// <summary>
    /// View for the individual Instant Pair device card.
    /// </summary>
    public partial class InstantPairDeviceCardView : UserControl
    {
        /// <summary>
        /// Loads the XAML-defined content first, so the activation behavior attaches to a fully
        /// built control with its data context ready.
        /// </summary>
        public InstantPairDeviceCardView()
        {
            InitializeComponent();
            ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
        }
    }
}
