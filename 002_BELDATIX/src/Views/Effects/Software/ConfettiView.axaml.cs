/*
 * Avalonia control code-behind that only loads its XAML markup when constructed and adds no
 * behaviour of its own.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using BELDATIX.ViewModels.Effects.Software;

namespace BELDATIX.Views.Effects.Software;

public partial class ConfettiView : UserControl
{
    public ConfettiView()
    {
        InitializeComponent(loadXaml: true);
    }
}
