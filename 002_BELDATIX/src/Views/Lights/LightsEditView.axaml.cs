/*
 * Avalonia user control that loads its XAML layout on construction, then sets the
 * ViewModelActivationBehavior auto-IsActive flag on itself.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Lights;

public partial class LightsEditView : UserControl
{
    public LightsEditView()
    {
        AvaloniaXamlLoader.Load(this);
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
