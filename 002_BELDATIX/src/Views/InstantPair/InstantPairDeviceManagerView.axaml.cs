/*
 * Avalonia user-control code-behind that loads its markup, then enables the
 * ViewModelActivationBehavior auto-IsActive setting on itself.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.InstantPair
{
    public partial class InstantPairDeviceManagerView : UserControl
    {
        public InstantPairDeviceManagerView()
        {
            InitializeComponent();
            ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
        }
    }
}
