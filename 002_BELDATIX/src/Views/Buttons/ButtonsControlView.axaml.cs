using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Buttons;

public partial class ButtonsControlView : UserControl
{
    public ButtonsControlView()
    {
        InitializeComponent();
        // Lets the view model's active state follow this view automatically.
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
