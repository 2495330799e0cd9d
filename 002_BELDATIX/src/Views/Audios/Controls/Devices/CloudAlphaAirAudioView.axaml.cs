/*
 * Code-behind for a user control that loads its XAML layout, then turns on automatic view-model
 * activation through a shared attached behavior.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Audios.Controls.Devices
{
    public partial class CloudAlphaAirAudioView : UserControl
    {
        public CloudAlphaAirAudioView()
        {
            InitializeComponent();
            ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
        }
    }
}
