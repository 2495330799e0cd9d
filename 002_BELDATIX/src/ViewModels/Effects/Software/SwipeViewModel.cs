/*
 * Builds a two-color swipe lighting effect and serializes it into a FlatBuffers LightEffect for
 * the light engine. While the view model is active, palette picks from the base class are written
 * into whichever of the two colors is selected. CreateLightEffect packs the selected keys, both
 * colors, round time, area size and angle into a Swipe table, which a LightEffect table then
 * wraps.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Google.FlatBuffers;
using BELDATIX.Commons;
using BELDATIX.IPC.Commons;
using LightEngine;
using System.Linq;
using static LightEngine.Swipe;

namespace BELDATIX.ViewModels.Effects.Software;

public partial class SwipeViewModel : SWEffectViewModelBase, IFlatBufferEffect
{
    public override Common.Lights.EffectType EffectType => Common.Lights.EffectType.Swipe;

    [ObservableProperty]
    Avalonia.Media.Color _color1 = Avalonia.Media.Color.FromRgb(255, 0, 0);
    [ObservableProperty]
    Avalonia.Media.Color _color2 = Avalonia.Media.Color.FromRgb(0, 255, 0);

    [ObservableProperty]
    bool _isColor1Selected = true;

    /// <summary>
    /// Speed 0 gives 4800 ms per round, and 100 gives 800 ms.
    /// </summary>
    public override double MaxPerRoundMillisecond => 800 * 6;
    public override double MinPerRoundMillisecond => 800;

    void SwipeViewModel_PaletteColorChanged(Controls.Colors.ColorItem color)
    {
        if (IsColor1Selected)
        {
            Color1 = color.SolidColor;
        }
        else
        {
            Color2 = color.SolidColor;
        }
    }

    protected override void OnActivated()
    {
        base.OnActivated();

        // Subscribed only while active, so palette picks stop changing the colors after
        // deactivation.
        PaletteCurrentColorChanged += SwipeViewModel_PaletteColorChanged;
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();

        PaletteCurrentColorChanged -= SwipeViewModel_PaletteColorChanged;
    }

    public Offset<LightEngine.LightEffect> CreateLightEffect(FlatBufferBuilder builder)
    {
        // Vectors must be built before StartSwipe, because FlatBuffers cannot create nested
        // objects while a table is open.
        var positions = LightMessageBuilder.ParsePositionsToVector(builder, SelectedKeys.Where(x => x.Value).Select(x => x.Key));
        var colors = LightMessageBuilder.ParseColorsToVector(builder, [Color1, Color2]);

        StartSwipe(builder);
        AddPositions(builder, positions);
        AddColors(builder, colors);
        AddPerRoundTime(builder, PerRoundTime);
        // The size is taken from the whole dictionary, including keys marked false.
        var (width, height) = CommonUtils.GetLightEngineSize(SelectedKeys);
        AddWidth(builder, width);
        AddHeight(builder, height);
        AddAngle(builder, Angle);

        var strategyOffset = EndSwipe(builder);

        LightEngine.LightEffect.StartLightEffect(builder);
        // Opacity is kept as 0–100 and sent as 0–1; for example, 100 becomes 1.0.
        LightEngine.LightEffect.AddOpacity(builder, Opacity / 100);
        LightEngine.LightEffect.AddStrategyType(builder, LightEngine.Strategy.Swipe);
        LightEngine.LightEffect.AddStrategy(builder, strategyOffset.Value);

        return LightEngine.LightEffect.EndLightEffect(builder);
    }
}
