/*
 * A content control whose constructor loads its paired AXAML markup via InitializeComponent.
 */
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;

namespace BELDATIX.Controls.Containers;

public partial class Overlay : ContentControl
{
    public Overlay()
    {
        InitializeComponent();
    }
}
