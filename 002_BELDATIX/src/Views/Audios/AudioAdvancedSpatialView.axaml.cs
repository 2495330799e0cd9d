/*
 * Avalonia user control whose constructor loads its XAML layout, then sets the
 * ViewModelActivationBehavior auto-IsActive flag on itself.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Audios;

public partial class AudioAdvancedSpatialView : UserControl
{
    public AudioAdvancedSpatialView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
