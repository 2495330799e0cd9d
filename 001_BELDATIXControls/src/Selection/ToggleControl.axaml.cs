/*
 * A ListBox subclass whose constructor loads its paired markup by calling InitializeComponent.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Interactivity;
using Avalonia.Styling;

namespace BELDATIX.Controls.Selection;

public partial class ToggleControl : ListBox
{
    public ToggleControl()
    {
        // This call loads the markup-defined content, so it stays first in the constructor.
        InitializeComponent();
    }
}
