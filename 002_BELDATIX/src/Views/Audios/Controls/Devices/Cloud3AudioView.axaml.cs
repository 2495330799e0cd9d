using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Audios.Controls.Devices
{
    public partial class Cloud3AudioView : UserControl
    {
        /// <summary>
        /// The tab hands the view its Cloud3AudioViewModel; the resources lay out the preset items.
        /// </summary>
        public Cloud3AudioView()
        {
            this.InitializeComponent();

            // Opts into auto activation so the view model's IsActive follows this view.
            ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
        }
    }
}
