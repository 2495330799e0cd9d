/*
 * Avalonia user control whose constructor only loads its XAML-defined layout.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace BELDATIX.Views.Keys;

public partial class AssignKeyboardView : UserControl
{
    public AssignKeyboardView() => InitializeComponent();
}
