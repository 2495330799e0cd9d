/*
 * Avalonia user control whose code-behind only loads its markup.
 */
using Avalonia;
using Avalonia.Controls;

namespace BELDATIX.Views.Effects.Hardware;

public partial class MirrorWaveView : UserControl
{
    public MirrorWaveView()
    {
        // Builds the child controls declared in the paired axaml file.
        InitializeComponent();
    }
}
