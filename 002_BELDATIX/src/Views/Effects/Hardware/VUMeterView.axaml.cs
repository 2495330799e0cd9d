using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace BELDATIX.Views.Effects.Hardware;

public class VUMeterView : UserControl
{
    public VUMeterView()
    {
        // Loads the markup layout; the view stays empty if loading is skipped.
        InitializeComponent();
    }
    /// <summary>
    /// Passing false skips loading, leaving the control without its declared layout.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            #pragma warning disable AVALONIA_NO_RUNTIME_XAML_LOADING
            AvaloniaXamlLoader.Load(this);
            #pragma warning restore AVALONIA_NO_RUNTIME_XAML_LOADING
        }
    }
}
