/*
 * Code-behind that loads this sensor control view from its markup and then turns on automatic
 * view-model activation.
 */
using Avalonia.Controls;
using Avalonia.Media;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Sensors;

public partial class SensorControlView : UserControl
{
    public SensorControlView()
    {
        InitializeComponent();
        
        //Enable auto IsActiveProperty setting
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
