using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Buttons;

public partial class GamePadPreviewView : UserControl
{
    public GamePadPreviewView()
    {
        InitializeComponent();
        // Lets the view model's active state follow this view automatically.
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
