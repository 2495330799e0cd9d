/*
 * Code-behind for the sensor preview view that loads its markup, then enables automatic view-model
 * activation on itself.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Sensors;

public partial class SensorPreviewView : UserControl
{
    public SensorPreviewView()
    {
        InitializeComponent();
        
        //Enable auto IsActiveProperty setting
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
