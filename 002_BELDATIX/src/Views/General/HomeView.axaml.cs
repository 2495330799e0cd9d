/*
 * Avalonia user control code-behind that loads its markup, then enables a view-model activation
 * setting on itself.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using BELDATIX.ViewModels.General;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.General;
public partial class HomeView : UserControl
{
    public HomeView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
