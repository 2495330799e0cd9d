/*
 * Avalonia user control code-behind that loads its XAML, then turns on
 * ViewModelActivationBehavior's auto-IsActive setting for itself.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Audios.Controls.Devices;

public partial class CloudAlpha2WirelessAudioView : UserControl
{
    public CloudAlpha2WirelessAudioView() {
        InitializeComponent();
        
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
