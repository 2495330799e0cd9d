/*
 * Holds a named light preset with a fresh id, an effects list, a color setup and a swatch gradient
 * mode, all observable and given defaults.
 */
using System;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Common.Items;
using BELDATIX.Controls.Colors;

namespace BELDATIX.Common.Lights;

public partial class LightPreset : ObservableObject
{
    [ObservableProperty] private Guid _id = Guid.NewGuid();

    [ObservableProperty]
    private string _name = "UNTITLED PRESET";

    /// <summary>
    /// Field initializers run for each instance, so each preset gets its own collection and color
    /// item.
    /// </summary>
    [ObservableProperty] private ObservableCollection<ListItemInfo> _effects = [];

    [ObservableProperty] private ColorItem _colorItem = new(
        type: ColorType.Gradient,
        colorStops: [
            new(Avalonia.Media.Colors.Red, 0),
            new(Avalonia.Media.Colors.Green, 0),
            new(Avalonia.Media.Colors.Blue, 0)
        ]);

    [ObservableProperty] private SwatchGradientMode _swatchGradientMode = SwatchGradientMode.PieChart;
}
