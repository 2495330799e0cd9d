using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace BELDATIX.Views.Effects.Hardware;

public class SolidView : UserControl
{
    public SolidView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Passing false skips loading the markup, leaving the control without its declared layout.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
