/*
 * Avalonia user control code-behind that loads its markup, then enables automatic view-model
 * activation for itself.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Lights;

public partial class LightPreviewView : UserControl
{
    public LightPreviewView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
