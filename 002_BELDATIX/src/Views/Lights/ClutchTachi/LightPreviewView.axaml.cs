/*
 * Builds the preview control from its markup, then turns on ViewModelActivationBehavior's
 * EnableAutoIsActive setting for it.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Lights.ClutchTachi;

public partial class LightPreviewView : UserControl
{
    public LightPreviewView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, enabled: true);
    }
}
