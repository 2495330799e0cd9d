/*
 * Builds the XAML-defined content of this control, then turns on the activation behavior's
 * automatic IsActive setting, same as the hardware counterpart.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Lights.Controls;

public partial class LightsSWControlView : UserControl
{
    public LightsSWControlView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
