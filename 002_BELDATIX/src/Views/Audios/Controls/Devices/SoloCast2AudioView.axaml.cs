using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Audios.Controls.Devices
{
    public partial class SoloCast2AudioView : UserControl
    {
        public SoloCast2AudioView()
        {
            InitializeComponent();
            ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
        }
    }
}
