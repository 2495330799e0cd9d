/*
 * Avalonia user control that loads its compiled markup and then enables
 * ViewModelActivationBehavior's automatic active setting on itself.
 */
using Avalonia.Controls;

using BELDATIX.Common.Views;

namespace BELDATIX.Views.Audios.Controls.Devices;

public partial class CloudStinger3WirelessAudioView : UserControl
{
    public CloudStinger3WirelessAudioView()
    {
        InitializeComponent();
        // Runs after InitializeComponent, so the markup is already loaded when the setting is
        // applied.
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, enabled: true);
    }
}
