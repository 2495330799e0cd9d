using Avalonia.Controls;

namespace BELDATIX.Controls.Sliders;

public partial class SpatialVUSlider : Slider {
}
