/*
 * Builds the DPI control from markup, with automatic IsActive enabled through the shared behavior.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Apps;

public partial class DPIView : UserControl
{
    public DPIView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
