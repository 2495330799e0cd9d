/*
 * Code-behind for a placeholder panel that only loads its XAML layout.
 */
using Avalonia.Controls;

namespace BELDATIX.Controls;

public partial class WorkInProgressPanel : UserControl {
    public WorkInProgressPanel() {
        InitializeComponent();
    }
}
