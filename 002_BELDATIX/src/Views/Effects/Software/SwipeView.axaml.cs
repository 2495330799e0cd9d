using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Effects.Software;

public partial class SwipeView : UserControl
{
    public SwipeView()
    {
        InitializeComponent();
        // The view model follows palette picks only while active, as AlternatingView does.
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
