/*
 * Builds the FlatBuffers description of a confetti light effect for the selected keys. It writes a
 * positions vector, then a Confetti table carrying it and the round time, then a LightEffect
 * wrapper tagged Strategy.Confetti. No color is sent for this effect.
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
    public partial class ConfettiViewModel : SWEffectViewModelBase, IFlatBufferEffect
    {
        public override EffectType EffectType => EffectType.Confetti;

        /// <summary>
        /// Round time for this effect ranges from 100 to 1200 ms.
        /// </summary>
        public override double MaxPerRoundMillisecond => 1200;
        public override double MinPerRoundMillisecond => 100;

        public Offset<LightEngine.LightEffect> CreateLightEffect(FlatBufferBuilder builder)
        {
            var keyAreas = SelectedKeys.Where(x => x.Value).Select(x => x.Key);

            var positionsVector = LightMessageBuilder.ParsePositionsToVector(builder, keyAreas);

            Confetti.StartConfetti(builder);
            Confetti.AddPositions(builder, positionsVector);
            Confetti.AddPerRoundTime(builder, PerRoundTime);
            // The Confetti table is ended before StartLightEffect because only one FlatBuffers
            // table can be open at a time.
            var confettiOffset = Confetti.EndConfetti(builder);

            LightEngine.LightEffect.StartLightEffect(builder);
            LightEngine.LightEffect.AddOpacity(builder, Opacity / 100.0);
            LightEngine.LightEffect.AddStrategyType(builder, Strategy.Confetti);
            LightEngine.LightEffect.AddStrategy(builder, confettiOffset.Value);

            return LightEngine.LightEffect.EndLightEffect(builder);
        }
    }
}
