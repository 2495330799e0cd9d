/*
 * Avalonia user control that loads its markup, then switches on the shared
 * ViewModelActivationBehavior auto-IsActive setting for itself.
 */
using Avalonia.Controls;

namespace BELDATIX.Views.Audios.Controls.Devices;

public partial class QuadCast2SAudioView : UserControl
{
    public QuadCast2SAudioView()
    {
        InitializeComponent();
        BELDATIX.Common.Views.ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
