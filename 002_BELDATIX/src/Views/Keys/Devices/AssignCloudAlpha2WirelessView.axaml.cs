using Avalonia.Controls;
using Avalonia.Markup.Xaml;

using BELDATIX.Common.Views;

namespace BELDATIX.Views.Keys.Devices;

public class AssignCloudAlpha2WirelessView : UserControl
{
    public AssignCloudAlpha2WirelessView()
    {
        InitializeComponent();
        // Opts this view into automatic activation handling of its view model by the shared
        // behavior.
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }

    /// <summary>
    /// Passing false skips loading the XAML, leaving the control without its declared content.
    /// </summary>
    public void InitializeComponent(bool loadXaml = true)
    {
        if(loadXaml)
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
