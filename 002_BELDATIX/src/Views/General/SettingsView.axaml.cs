/*
 * Avalonia user control whose constructor loads its XAML, then enables
 * ViewModelActivationBehavior's auto-IsActive setting on itself.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.General
{
    public partial class SettingsView : UserControl
    {
        public SettingsView()
        {
            InitializeComponent();
            ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
        }
    }
}
