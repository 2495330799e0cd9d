/*
 * Loads the control's markup and turns on automatic view-model activation when constructed.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Keys;

public partial class KeysControlView : UserControl
{
    public KeysControlView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
