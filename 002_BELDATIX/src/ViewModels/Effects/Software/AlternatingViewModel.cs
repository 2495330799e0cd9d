/*
 * Builds a two-color alternating light effect for the selected keys. Color1, Color2, the gradient
 * flag, MinUnits and PerRoundTime are written into an Alternating FlatBuffers table, which is
 * wrapped in a LightEffect with its opacity. While the view model is active, it listens to palette
 * color changes and routes each picked color into whichever slot is selected. Deactivation removes
 * that handler.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Google.FlatBuffers;
using BELDATIX.Common.Lights;
using Avalonia.Media;
using BELDATIX.Controls.Colors;
using BELDATIX.IPC.Commons;
using LightEngine;
using System.Linq;

namespace BELDATIX.ViewModels.Effects.Software;

public partial class AlternatingViewModel : SWEffectViewModelBase, IFlatBufferEffect
{
    public override EffectType EffectType => EffectType.Alternating;

    public override double MaxPerRoundMillisecond => 4800;
    
    public override double MinPerRoundMillisecond => 1200;

    #region ObservableProperty

    [ObservableProperty] private Color _color1 = Color.FromRgb(0xFF, 0x00, 0x00);
    [ObservableProperty] private Color _color2 = Color.FromRgb(0x00, 0x00, 0xFF);
    /// <summary>
    /// True sends palette picks to Color1; false sends them to Color2.
    /// </summary>
    [ObservableProperty] private bool _isColor1Selected = true;
    [ObservableProperty] private bool _isGradient = true;

    [ObservableProperty] private ushort _minUnits = 4;

    #endregion

    private void AlternatingViewModel_PaletteColorChanged(ColorItem color)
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

        // Subscribed only while active; the matching removal is in OnDeactivated, so palette picks
        // after deactivation leave both colors unchanged.
        PaletteCurrentColorChanged += AlternatingViewModel_PaletteColorChanged;
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();

        PaletteCurrentColorChanged -= AlternatingViewModel_PaletteColorChanged;
    }

    public Offset<LightEffect> CreateLightEffect(FlatBufferBuilder builder)
    {
        var positions = LightMessageBuilder
            .ParsePositionsToVector(builder, SelectedKeys.Where(x => x.Value).Select(x => x.Key));

        // Alternating start
        Alternating.StartAlternating(builder);
        Alternating.AddPositions(builder, positions);
        Alternating.AddPerRoundTime(builder, PerRoundTime);
        // Color is a FlatBuffers struct, so it is written inline between StartAlternating and
        // EndAlternating. The global::Common prefix keeps it from resolving to
        // Avalonia.Media.Color.
        Alternating.AddColor1(builder, global::Common.Color.CreateColor(builder, Color1.R, Color1.G, Color1.B));
        Alternating.AddColor2(builder, global::Common.Color.CreateColor(builder, Color2.R, Color2.G, Color2.B));
        Alternating.AddIsGradient(builder, IsGradient);
        Alternating.AddMinUnits(builder, MinUnits);
        var playerOffset = Alternating.EndAlternating(builder);

        LightEffect.StartLightEffect(builder);
        // Opacity is a 0–100 percentage scaled to 0.0–1.0, so 50 becomes 0.5.
        LightEffect.AddOpacity(builder, Opacity / 100.0);
        LightEffect.AddStrategyType(builder, Strategy.Alternating);
        // StrategyType marks the untyped union offset as an Alternating table.
        LightEffect.AddStrategy(builder, playerOffset.Value);

        return LightEffect.EndLightEffect(builder);
    }

    /// <summary>
    /// Changes to the gradient flag and to MinUnits ask for the effect to be rebuilt and resent.
    /// </summary>
    partial void OnIsGradientChanged(bool value) => RequestEditEffectMessage();

    partial void OnMinUnitsChanged(ushort value) => RequestEditEffectMessage();
}
