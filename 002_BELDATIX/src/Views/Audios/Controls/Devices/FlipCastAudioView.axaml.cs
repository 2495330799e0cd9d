/*
 * Avalonia user control whose constructor loads its markup, then enables
 * ViewModelActivationBehavior's automatic IsActive setting on itself.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Audios.Controls.Devices
{
    public partial class FlipCastAudioView : UserControl
    {
        public FlipCastAudioView()
        {
            this.InitializeComponent();
            ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
        }
    }
}
