using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views;

/// <summary>
/// Composes the main application content: top content areas, content host (ScrollView) and navigation.
/// </summary>
public partial class NavigationShellView : UserControl
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NavigationShellView"/> class.
    /// </summary>
    public NavigationShellView()
    {
        InitializeComponent();
        // Turns on the shared activation behavior's automatic IsActive handling for this view,
        // after InitializeComponent has loaded the XAML.
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
