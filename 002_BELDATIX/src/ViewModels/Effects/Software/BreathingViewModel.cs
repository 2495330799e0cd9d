/*
 * Builds the FlatBuffers description of a one-color breathing light effect for the selected keys.
 * On load, it may switch off opacity editing for one device model. CreateLightEffect writes the
 * positions vector first, then the Breathing table, then wraps that table in a LightEffect. The
 * LightEffect's StrategyType tells a reader which table the Strategy offset points to. OnLoaded
 * asks, through the messenger, about the device for BaseId.
 */
using System;
using System.Linq;
using Avalonia;
using Avalonia.Media;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Google.FlatBuffers;
using BELDATIX.Common;
using BELDATIX.Common.Lights;
using BELDATIX.Controls.Colors;
using BELDATIX.Extensions;
using BELDATIX.IPC.Commons;
using BELDATIX.Messages;
using BELDATIX.Models;
using LightEngine;
using Color = Common.Color;

namespace BELDATIX.ViewModels.Effects.Software
{
    public partial class BreathingViewModel : SWEffectViewModelBase, IFlatBufferEffect
    {
        [ObservableProperty]
        private bool _opacityIsEnabled;

        public override EffectType EffectType => EffectType.Breathing;

        /// <summary>
        /// Round-time bounds for this effect, 800 to 4800 ms, supplied as overrides of the base
        /// members.
        /// </summary>
        public override double MaxPerRoundMillisecond => 4800d;
        public override double MinPerRoundMillisecond => 800d;
        public Offset<LightEngine.LightEffect> CreateLightEffect(FlatBufferBuilder builder)
        {
            var color = PaletteCurrentColor.SolidColor;

            // Only keys whose flag is true are sent, so {A: true, B: false} yields just A.
            var keyAreas = SelectedKeys.Where(x => x.Value).Select(x => x.Key);

            // The vector is written before StartBreathing because FlatBuffers allows no other
            // table or vector to be built while a table is open.
            var positionsVector = LightMessageBuilder.ParsePositionsToVector(builder, keyAreas);

            Breathing.StartBreathing(builder);
            Breathing.AddPositions(builder, positionsVector);
            Breathing.AddPerRoundTime(builder, PerRoundTime);
            Breathing.AddColor(builder, Color.CreateColor(builder, color.R, color.G, color.B));
            var breathingOffset = Breathing.EndBreathing(builder);

            LightEngine.LightEffect.StartLightEffect(builder);
            // Opacity is divided by 100, so 75 is stored as 0.75.
            LightEngine.LightEffect.AddOpacity(builder, Opacity / 100.0);
            LightEngine.LightEffect.AddStrategyType(builder, Strategy.Breathing);
            LightEngine.LightEffect.AddStrategy(builder, breathingOffset.Value);

            return LightEngine.LightEffect.EndLightEffect(builder);
        }

        public override void OnLoaded()
        {
            try
            {
                // 白牒无可编辑特效
                if (BaseId > 0)
                {
                    // 查询mac是否为：白牒20241021_20250227 - 5.1 (92)
                    var message = WeakReferenceMessenger.Default.Send<DeviceMessage, ulong>(new DeviceMessage(), BaseId);
                    // If Response is null, the null-conditional makes the comparison false and
                    // nothing is disabled. Any exception from the lookup is caught and ignored,
                    // leaving OpacityIsEnabled unchanged.
                    if (message != null && message.Response?.DeviceInfo.DeviceModel == CommunicationHub.Products.Unknown)
                    {
                        OpacityIsEnabled = false;
                    }
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
