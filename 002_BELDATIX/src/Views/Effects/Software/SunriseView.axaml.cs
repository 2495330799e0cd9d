using Avalonia.Controls;

namespace BELDATIX.Views.Effects.Software;

public partial class SunriseView : UserControl
{
    public SunriseView()
    {
        InitializeComponent();
    }
}
