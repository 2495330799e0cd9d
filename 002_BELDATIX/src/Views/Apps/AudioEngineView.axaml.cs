/*
 * Avalonia user control code-behind that loads its markup, then turns on an attached
 * auto-activation setting.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Apps;

public partial class AudioEngineView : UserControl
{
    public AudioEngineView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
