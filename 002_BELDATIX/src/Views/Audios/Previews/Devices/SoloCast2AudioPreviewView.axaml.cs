/*
 * Avalonia user control code-behind that loads its markup, then sets EnableAutoIsActive to true on
 * itself.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Audios.Previews.Devices;

public partial class SoloCast2AudioPreviewView : UserControl
{
    public SoloCast2AudioPreviewView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
