/*
 * Code-behind for an Avalonia user control that only builds its XAML-declared content when
 * constructed.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace BELDATIX.Views.Effects.Hardware;

public partial class CycleView : UserControl
{
    public CycleView()
    {
        InitializeComponent();
    }
}
