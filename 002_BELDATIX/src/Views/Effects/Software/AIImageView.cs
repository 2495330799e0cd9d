/*
 * Code-behind for an Avalonia user control that only loads its XAML-defined layout.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Media;

namespace BELDATIX.Views.Effects.Software;

public partial class AIImageView : UserControl
{
    public AIImageView()
    {
        InitializeComponent();
    }
}
