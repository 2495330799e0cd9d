using Avalonia.Controls;

namespace BELDATIX.Views.Audios.Controls
{
    public partial class AudioSWControlView : UserControl
    {
        public AudioSWControlView()
        {
            InitializeComponent();
        }
    }
}
