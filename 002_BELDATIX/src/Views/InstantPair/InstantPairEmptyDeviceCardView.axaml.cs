using Avalonia.Controls;

namespace BELDATIX.Views.InstantPair
{
    /// <summary>
    /// Card of a device kind that nothing is paired to yet, with the steps to pair one.
    /// </summary>
    public partial class InstantPairEmptyDeviceCardView : UserControl
    {
        public InstantPairEmptyDeviceCardView()
        {
            InitializeComponent();
        }
    }
}
