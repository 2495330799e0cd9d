/*
 * Code-behind that builds this control's XAML-defined content, then switches on the activation
 * behavior's automatic IsActive setting for the control.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Lights.Controls;

public partial class LightsHWControlView : UserControl
{
    public LightsHWControlView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
