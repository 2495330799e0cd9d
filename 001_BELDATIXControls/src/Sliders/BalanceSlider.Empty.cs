using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.LogicalTree;
using Avalonia.Media;

namespace BELDATIX.Controls.Sliders
{
    public partial class BalanceSlider : Slider
    {
    }
}
