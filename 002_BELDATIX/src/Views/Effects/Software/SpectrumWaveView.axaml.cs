/*
 * Avalonia control code-behind that loads its XAML and passes the control's loaded event on to its
 * view model.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using BELDATIX.ViewModels.Effects.Software;

namespace BELDATIX.Views.Effects.Software;

public partial class SpectrumWaveView : UserControl
{
    public SpectrumWaveView()
    {
        InitializeComponent(loadXaml: true);
    }
    protected override void OnLoaded(RoutedEventArgs e)
    {
        // The view model's OnLoaded runs only when the DataContext is an SWEffectViewModelBase;
        // any other value does nothing.
        base.OnLoaded(e);
        (DataContext as SWEffectViewModelBase)?.OnLoaded();
    }
}
