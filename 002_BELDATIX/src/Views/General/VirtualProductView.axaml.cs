/*
 * Avalonia user control that loads its XAML, then sets ViewModelActivationBehavior's
 * auto-is-active flag on itself.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.General;

public partial class VirtualProductView : UserControl
{
    public VirtualProductView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
