/*
 * Serializes a Twilight lighting effect, which carries no colors or angle, into a FlatBuffers
 * LightEffect for the light engine, using the same build order as the swipe effect.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Google.FlatBuffers;
using BELDATIX.Commons;
using BELDATIX.IPC.Commons;
using LightEngine;
using System.Linq;
using static LightEngine.Twilight;

namespace BELDATIX.ViewModels.Effects.Software;

public partial class TwilightViewModel : SWEffectViewModelBase, IFlatBufferEffect
{
    public override Common.Lights.EffectType EffectType => Common.Lights.EffectType.Twilight;

    /// <summary>
    /// With these bounds, speed 50 gives 2400 - 0.5 × 1600 = 1600 ms per round.
    /// </summary>
    public override double MaxPerRoundMillisecond => 800 * 3;

    public override double MinPerRoundMillisecond => 800;
    public Offset<LightEngine.LightEffect> CreateLightEffect(FlatBufferBuilder builder)
    {
        // Built before StartTwilight, because the vector cannot be created while the table is
        // open.
        var positions = LightMessageBuilder.ParsePositionsToVector(builder, SelectedKeys.Where(x => x.Value).Select(x => x.Key));

        StartTwilight(builder);
        AddPositions(builder, positions);
        AddPerRoundTime(builder, PerRoundTime);
        var (width, height) = CommonUtils.GetLightEngineSize(SelectedKeys);
        AddWidth(builder, width);
        AddHeight(builder, height);

        var strategyOffset = EndTwilight(builder);

        LightEngine.LightEffect.StartLightEffect(builder);
        LightEngine.LightEffect.AddOpacity(builder, Opacity / 100);
        LightEngine.LightEffect.AddStrategyType(builder, LightEngine.Strategy.Twilight);
        LightEngine.LightEffect.AddStrategy(builder, strategyOffset.Value);

        return LightEngine.LightEffect.EndLightEffect(builder);
    }
}
