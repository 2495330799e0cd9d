/*
 * Avalonia user control that loads its XAML layout and turns on the automatic IsActive setting of
 * ViewModelActivationBehavior for itself.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Effects.Software;

public partial class AlternatingView : UserControl
{
    public AlternatingView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
