/*
 * Backs the VUMeterView user control, whose constructor only loads its XAML-defined layout.
 */
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace BELDATIX.Views.Effects.Hardware;

public partial class VUMeterView : UserControl
{
    public VUMeterView()
    {
        InitializeComponent();
    }
}
