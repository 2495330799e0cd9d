using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Apps;

public partial class OnboardProfileSaveView : UserControl
{
    public OnboardProfileSaveView()
    {
        InitializeComponent();
        // Lets the view model's active state follow this view automatically.
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
