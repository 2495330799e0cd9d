/*
 * Builds the FlatBuffers description of a sunrise effect for the selected keys. It writes a
 * positions vector, then a Sun table with the round time, then a LightEffect wrapper tagged
 * Strategy.Sun. No color is sent for this effect.
 */
using System.Linq;
using Avalonia;
using Avalonia.Media;
using Google.FlatBuffers;
using BELDATIX.Common;
using BELDATIX.Common.Lights;
using BELDATIX.Controls.Colors;
using BELDATIX.Extensions;
using BELDATIX.IPC.Commons;
using BELDATIX.Models;
using LightEngine;
using Color = Common.Color;

namespace BELDATIX.ViewModels.Effects.Software
{
    public partial class SunriseViewModel : SWEffectViewModelBase, IFlatBufferEffect
    {
        public override EffectType EffectType => EffectType.Sunrise;

        /// <summary>
        /// Round time for this effect ranges from 400 to 2400 ms.
        /// </summary>
        public override double MaxPerRoundMillisecond => 2400;
        public override double MinPerRoundMillisecond => 400;

        public Offset<LightEngine.LightEffect> CreateLightEffect(FlatBufferBuilder builder)
        {
            var keyAreas = SelectedKeys.Where(x => x.Value).Select(x => x.Key);

            var positionsVector = LightMessageBuilder.ParsePositionsToVector(builder, keyAreas);

            Sun.StartSun(builder);
            Sun.AddPositions(builder, positionsVector);
            Sun.AddPerRoundTime(builder, PerRoundTime);
            var confettiOffset = Sun.EndSun(builder);

            LightEngine.LightEffect.StartLightEffect(builder);
            LightEngine.LightEffect.AddOpacity(builder, Opacity / 100.0);
            // StrategyType must match the table stored as Strategy, here Sun, because a reader
            // uses the tag to decide how to interpret the offset.
            LightEngine.LightEffect.AddStrategyType(builder, Strategy.Sun);
            LightEngine.LightEffect.AddStrategy(builder, confettiOffset.Value);

            return LightEngine.LightEffect.EndLightEffect(builder);
        }
    }
}
