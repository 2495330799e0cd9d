/*
 * Code-behind for an effect panel that loads its markup and, once the control is loaded, passes
 * that event on to its view model.
 */
namespace BELDATIX.Views.Effects.ClutchTachi;

using Avalonia.Controls;
using Avalonia.Interactivity;
using BELDATIX.ViewModels.Effects.ClutchTachi;

public partial class BreathingView : UserControl
{
    public BreathingView()
    {
        InitializeComponent();
    }

    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);
        
        // Any other DataContext, including null, is skipped without error.
        if (DataContext is ClutchTachiEffectViewModelBase viewModel)
        {
            viewModel.OnLoaded();
        }
    }
}
