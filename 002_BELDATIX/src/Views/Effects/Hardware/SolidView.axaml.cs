/*
 * Avalonia user control that builds its layout from markup when constructed.
 */
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace BELDATIX.Views.Effects.Hardware;

public partial class SolidView : UserControl
{
    public SolidView()
    {
        InitializeComponent();
    }
}
