/*
 * Code-behind that builds this control from its markup and then switches on automatic view-model
 * activation for it.
 */
using Avalonia.Controls;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Lights;

public partial class LightEffectLibView : UserControl
{
    public LightEffectLibView()
    {
        InitializeComponent();
        
        //Enable auto IsActiveProperty setting
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
