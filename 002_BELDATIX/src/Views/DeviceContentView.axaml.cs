/*
 * Device content view that enables automatic view-model activation once its XAML is loaded.
 */
using Avalonia.Controls;
using Avalonia.Input;
using BELDATIX.Common.Views;

namespace BELDATIX.Views;

public partial class DeviceContentView : UserControl
{
    public DeviceContentView()
    {
        InitializeComponent();
        
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
    
    /// <summary>
    /// Clicking a container gives it focus so keyboard input goes there.
    /// </summary>
    private void Container_PointerPressed(object? sender, PointerPressedEventArgs e)
    {
        if (sender is Control container)
        {
            container.Focus();
        }
    }
}
