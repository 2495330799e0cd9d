/*
 * Avalonia user control with no logic beyond loading its markup.
 */
using Avalonia.Controls;

namespace BELDATIX.Views.Apps
{
    public partial class WorkInProgressView : UserControl
    {
        public WorkInProgressView()
        {
            // Builds the controls declared in the paired markup file.
            InitializeComponent();
        }
    }
}
