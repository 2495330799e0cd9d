/*
 * Builds the FlatBuffers description of a one-color solid light effect for the selected keys and
 * holds observable painting and opacity flags. CreateLightEffect writes positions, then a Solid
 * table with the color, then a LightEffect wrapper tagged Strategy.Solid. Unlike the timed
 * effects, it adds no round time. OnLoaded may turn the opacity and painting flags off for one
 * device model.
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
using BELDATIX.Extensions;
using BELDATIX.IPC.Commons;
using BELDATIX.Messages;
using BELDATIX.Models;
using LightEngine;
using Color = Common.Color;

namespace BELDATIX.ViewModels.Effects.Software
{
    public partial class SolidViewModel : SWEffectViewModelBase, IFlatBufferEffect
    {
        [ObservableProperty]
        private bool _isPainting;
        [ObservableProperty]
        private bool _paintingIsEnabled;

        [ObservableProperty]
        private bool _opacityIsEnabled;

        public override EffectType EffectType => EffectType.Solid;
        /// <summary>
        /// Both bounds are 0, consistent with the Solid table carrying no round time.
        /// </summary>
        public override double MaxPerRoundMillisecond => 0;
        public override double MinPerRoundMillisecond => 0;

        public SolidViewModel()
        {
            // Opacity editing starts enabled; OnLoaded can later turn it off.
            OpacityIsEnabled = true;
        }

        public Offset<LightEngine.LightEffect> CreateLightEffect(FlatBufferBuilder builder)
        {
            var color = PaletteCurrentColor.SolidColor;

            var keyAreas = SelectedKeys.Where(x => x.Value).Select(x => x.Key);

            var positionsVector = LightMessageBuilder.ParsePositionsToVector(builder, keyAreas);

            Solid.StartSolid(builder);
            Solid.AddPositions(builder, positionsVector);
            // Only R, G and B are taken from PaletteCurrentColor.SolidColor; no alpha is written.
            Solid.AddColor(builder, Color.CreateColor(builder, color.R, color.G, color.B));

            var solidOffset = Solid.EndSolid(builder);

            LightEngine.LightEffect.StartLightEffect(builder);
            LightEngine.LightEffect.AddOpacity(builder, Opacity / 100.0);
            LightEngine.LightEffect.AddStrategyType(builder, Strategy.Solid);
            LightEngine.LightEffect.AddStrategy(builder, solidOffset.Value);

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
                    // The flags are turned off only when the reply reports Products.Unknown. A
                    // null Response makes the check false, and exceptions are caught and ignored,
                    // so in both cases the flags keep their previous values.
                    if (message != null && message.Response?.DeviceInfo.DeviceModel == CommunicationHub.Products.Unknown)
                    {
                        OpacityIsEnabled = false;
                        PaintingIsEnabled = false;
                    }
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
