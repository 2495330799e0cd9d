/*
 * Avalonia control code-behind that loads its XAML, then tells its view model once the control has
 * been loaded.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using BELDATIX.ViewModels.Effects.Software;

namespace BELDATIX.Views.Effects.Software;

public partial class SolidView : UserControl
{
    public SolidView()
    {
        InitializeComponent(loadXaml: true);
    }
    protected override void OnLoaded(RoutedEventArgs e)
    {
        // Base handling runs first; a DataContext that is null or not an SWEffectViewModelBase is
        // skipped silently.
        base.OnLoaded(e);
        (DataContext as SWEffectViewModelBase)?.OnLoaded();
    }
}
