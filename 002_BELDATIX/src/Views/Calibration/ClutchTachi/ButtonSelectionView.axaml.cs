/*
 * Avalonia user-control code-behind that loads its XAML content, then turns on the shared
 * EnableAutoIsActive behavior for itself.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace BELDATIX.Views.Calibration.ClutchTachi
{
    public partial class ButtonSelectionView : UserControl
    {
        public ButtonSelectionView()
        {
            InitializeComponent();
            // Set on this control after InitializeComponent, once its XAML content is loaded.
            BELDATIX.Common.Views.ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
        }   
    }
}
