using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Audios.Controls.Devices;

public class CloudAlpha2WirelessAudioView : UserControl
{
    public CloudAlpha2WirelessAudioView() {
        InitializeComponent();
        
        // Enabled after InitializeComponent so the behavior is attached once the XAML content
        // exists.
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }

    /// <summary>
    /// Passing false skips loading the XAML, leaving the control without its markup content.
    /// </summary>
    public void InitializeComponent(bool loadXaml = true) {
        if (loadXaml) {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
