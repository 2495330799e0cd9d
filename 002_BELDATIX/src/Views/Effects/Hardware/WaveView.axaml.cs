/*
 * Code-behind for a hardware effect panel that only loads its markup.
 */
namespace BELDATIX.Views.Effects.Hardware;

using Avalonia.Controls;

public partial class WaveView : UserControl
{
    public WaveView()
    {
        InitializeComponent();
    }
}
