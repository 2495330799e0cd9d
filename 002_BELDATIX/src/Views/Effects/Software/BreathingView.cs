/*
 * Avalonia user control that loads its XAML layout and, once loaded, notifies its effect view
 * model.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using BELDATIX.ViewModels.Effects;
using BELDATIX.ViewModels.Effects.Software;


namespace BELDATIX.Views.Effects.Software;

public partial class BreathingView : UserControl
{
    public BreathingView()
    {
        InitializeComponent();
    }

    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);
        // Only an SWEffectViewModelBase DataContext gets the call; a null or other DataContext is
        // skipped.
        if (DataContext is SWEffectViewModelBase vm)
        {
            vm.OnLoaded();
        }
    }
}
