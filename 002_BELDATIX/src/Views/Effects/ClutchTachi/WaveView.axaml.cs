/*
 * Builds its markup content and, once loaded, calls OnLoaded on the ClutchTachi effect view model
 * set as its DataContext.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using BELDATIX.ViewModels.Effects.ClutchTachi;

namespace BELDATIX.Views.Effects.ClutchTachi;

public partial class WaveView : UserControl
{
    public WaveView()
    {
        InitializeComponent();
    }

    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);
        // A null or non-ClutchTachi DataContext skips the call.
        if (DataContext is ClutchTachiEffectViewModelBase vm)
            vm.OnLoaded();
    }
}
