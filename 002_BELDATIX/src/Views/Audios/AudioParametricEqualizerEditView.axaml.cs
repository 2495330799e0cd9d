/*
 * Avalonia code-behind for a user control: the constructor loads its XAML layout, then sets the
 * ViewModelActivationBehavior auto-active flag on the control.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Audios;

public partial class AudioParametricEqualizerEditView : UserControl
{
    public AudioParametricEqualizerEditView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
