using Avalonia.Controls;

namespace BELDATIX.Views.Effects.Software;

public partial class TwilightView : UserControl
{
    public TwilightView()
    {
        InitializeComponent();
    }
}
