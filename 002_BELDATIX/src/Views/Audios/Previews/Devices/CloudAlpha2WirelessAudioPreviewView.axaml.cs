/*
 * Loads the preview control's XAML layout, then sets the EnableAutoIsActive attached value of
 * ViewModelActivationBehavior to true on the control itself.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Metadata;
using BELDATIX.Common.Views;
namespace BELDATIX.Views.Audios.Previews.Devices
{
    public partial class CloudAlpha2WirelessAudioPreviewView : UserControl
    {
        public CloudAlpha2WirelessAudioPreviewView()
        {
            this.InitializeComponent();
            ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
        }
    }
}
