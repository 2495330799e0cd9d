/*
 * Avalonia user control code-behind that loads its XAML, then enables the
 * ViewModelActivationBehavior auto-IsActive flag on itself.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views;

public partial class QuickSelectView : UserControl
{
    public QuickSelectView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
