/*
 * Avalonia code-behind whose constructor only builds the control from its markup.
 */
using Avalonia.Controls;

namespace BELDATIX.Views.Keys;

public partial class AssignGameModeView : UserControl
{
    public AssignGameModeView()
    {
        this.InitializeComponent();
    }
}
