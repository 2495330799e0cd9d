/*
 * Code-behind that builds its XAML-defined layout and enables the ViewModelActivationBehavior
 * auto-IsActive flag for this view.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Buttons.ClutchTachi;

public partial class ButtonPreviewView : UserControl
{
    public ButtonPreviewView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
