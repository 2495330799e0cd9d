/*
 * Avalonia user control that loads its XAML markup, then sets ViewModelActivationBehavior's
 * EnableAutoIsActive flag on itself.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Audios;

public partial class AudioPreviewView : UserControl
{
    public AudioPreviewView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
