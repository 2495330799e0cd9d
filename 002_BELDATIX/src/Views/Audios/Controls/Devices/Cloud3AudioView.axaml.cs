using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Audios.Controls.Devices
{
    public partial class Cloud3AudioView : UserControl
    {
        /// <summary>
        /// Resources define only item layouts; the hosting list supplies the Cloud3AudioViewModel
        /// data context.
        /// </summary>
        public Cloud3AudioView()
        {
            this.InitializeComponent();

            // Opts into auto activation so the view model's IsActive follows this view.
            ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
        }
    }
}
