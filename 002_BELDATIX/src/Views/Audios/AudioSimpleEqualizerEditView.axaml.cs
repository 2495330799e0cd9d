/*
 * Loads the equalizer edit view's markup, then switches on automatic IsActive handling via
 * ViewModelActivationBehavior for this control.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Audios;

public partial class AudioSimpleEqualizerEditView : UserControl
{
    public AudioSimpleEqualizerEditView()
    {
        InitializeComponent();

        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
