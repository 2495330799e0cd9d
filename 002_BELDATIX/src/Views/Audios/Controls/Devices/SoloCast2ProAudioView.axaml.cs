/*
 * Avalonia user control code-behind that loads its XAML layout, then enables
 * ViewModelActivationBehavior's auto IsActive setting on itself.
 */
using Avalonia.Controls;
using BELDATIX.ViewModels.Audios.Controls.Devices;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Audios.Controls.Devices;

public partial class SoloCast2ProAudioView : UserControl
{
    public SoloCast2ProAudioView()
    {
        InitializeComponent();

        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
