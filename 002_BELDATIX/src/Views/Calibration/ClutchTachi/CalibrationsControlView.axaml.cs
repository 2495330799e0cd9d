using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Calibration.ClutchTachi;

public partial class CalibrationsControlView : UserControl
{
    public CalibrationsControlView()
    {
        InitializeComponent();
        // Lets the view model's active state follow this view automatically.
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
