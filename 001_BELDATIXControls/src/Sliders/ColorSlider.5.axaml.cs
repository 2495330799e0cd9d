using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;

namespace BELDATIX.Controls.Sliders;

public partial class ColorSlider : Slider
{
}
