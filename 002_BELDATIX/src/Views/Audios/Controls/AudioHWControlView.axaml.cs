/*
 * Avalonia user control code-behind that loads its markup, then sets EnableAutoIsActive to true on
 * itself.
 */
using Avalonia.Controls;
using static BELDATIX.Common.Views.ViewModelActivationBehavior;

namespace BELDATIX.Views.Audios.Controls
{
    public partial class AudioHWControlView : UserControl
    {
        public AudioHWControlView()
        {
            InitializeComponent();
            SetEnableAutoIsActive(this, true);
        }
    }
}
