using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Buttons;

public partial class AssignGamePadView : UserControl
{
    public AssignGamePadView()
    {
        // Builds the control tree from the matching XAML before anything else touches it.
        InitializeComponent();
        // Switches on automatic IsActive handling for this view once its layout is loaded.
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
