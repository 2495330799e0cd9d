/*
 * Code-behind for an Avalonia user control whose constructor just builds its XAML-declared
 * content.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace BELDATIX.Views.Effects.Hardware;

public partial class BreathingView : UserControl
{
    public BreathingView()
    {
        InitializeComponent();
    }
}
