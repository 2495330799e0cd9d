/*
 * Avalonia user control that loads its XAML layout, then turns on ViewModelActivationBehavior's
 * auto-IsActive flag for itself.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Audios.Controls.Devices;

public partial class Cloud3WirelessAudioView : UserControl
{
    public Cloud3WirelessAudioView()
    {

        InitializeComponent();

        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
