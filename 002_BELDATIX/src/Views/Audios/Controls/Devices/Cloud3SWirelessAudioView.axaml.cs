/*
 * Code-behind for a user control that loads its XAML layout, then sets the EnableAutoIsActive flag
 * on itself.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Audios.Controls.Devices;

public partial class Cloud3SWirelessAudioView : UserControl
{
    public Cloud3SWirelessAudioView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
