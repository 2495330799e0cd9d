/*
 * Avalonia user control whose constructor loads its XAML layout, then enables automatic view-model
 * activation for itself.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Buttons.ClutchTachi;

public partial class AssignClutchTachiView : UserControl
{
    public AssignClutchTachiView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
