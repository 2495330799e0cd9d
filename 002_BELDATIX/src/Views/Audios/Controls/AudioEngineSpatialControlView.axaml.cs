/*
 * Avalonia user control code-behind: the constructor loads its markup, then sets
 * ViewModelActivationBehavior's EnableAutoIsActive to true on itself.
 */
using Avalonia.Controls;
using static BELDATIX.Common.Views.ViewModelActivationBehavior;

namespace BELDATIX.Views.Audios.Controls
{
    public partial class AudioEngineSpatialControlView : UserControl
    {
        public AudioEngineSpatialControlView()
        {
            InitializeComponent();
            SetEnableAutoIsActive(this, true);
        }
    }
}
