/*
 * Code-behind for a second effect panel that passes its loaded event to a ClutchTachi view model.
 */
namespace BELDATIX.Views.Effects.ClutchTachi;

using Avalonia.Controls;
using Avalonia.Interactivity;
using BELDATIX.ViewModels.Effects.ClutchTachi;

public partial class SolidView : UserControl
{
    public SolidView()
    {
        InitializeComponent();
    }
    
    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);
        
        // A null or unrelated DataContext is ignored.
        if (DataContext is ClutchTachiEffectViewModelBase viewModel)
        {
            viewModel.OnLoaded();
        }
    }
}
