/*
 * Builds the FlatBuffers description of a spectrum wave: a multi-color gradient laid over the
 * selected keys with a size and an angle. The current gradient starts as a clone of a seven-stop
 * preset, and both replacing it and invoking the stop-edit command call RequestEditEffectMessage.
 * CreateLightEffect turns the gradient colors and the selected keys into vectors, sizes the wave
 * from SelectedKeys, and wraps the SpectrumWave table in a LightEffect tagged
 * Strategy.SpectrumWave. OnLoaded may disable direction and opacity for one device model.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Google.FlatBuffers;
using BELDATIX.Common;
using BELDATIX.Common.Lights;
using BELDATIX.Commons;
using BELDATIX.Controls.Colors;
using BELDATIX.Extensions;
using BELDATIX.IPC.Commons;
using BELDATIX.Messages;
using BELDATIX.Models;
using LightEngine;
using Avalonia;
using CommunicationHub;
using SkiaSharp;
using Color = Avalonia.Media.Color;

namespace BELDATIX.ViewModels.Effects.Software
{
    public partial class SpectrumWaveViewModel : SWEffectViewModelBase, IFlatBufferEffect
    {
        /// <summary>
        /// 彩虹渐变色色块
        /// </summary>
        [ObservableProperty]
        private ColorItem _gradientCurrentColor;

        [ObservableProperty]
        private bool _directionIsEnabled;

        [ObservableProperty]
        private bool _opacityIsEnabled;

        /// <summary>
        /// 存放彩虹渐变色色块
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ColorItem> _gradientColors = new()
        {
            new ColorItem(ColorType.Gradient,
                                        new ObservableCollection<ColorStop>()
                                        {
                                            new (){ Color=Color.FromRgb(255,0,0),Position=0}, // 红
                                            new (){ Color=Color.FromRgb(255,102,0),Position=0.1667},
                                            new (){Color=Color.FromRgb(247,181,0), Position=0.333},
                                            new (){Color=Color.FromRgb(109,212,0), Position=0.5},
                                            new (){Color=Color.FromRgb(0,157,255), Position=0.6667},
                                            new (){Color=Color.FromRgb(98,54,255), Position=0.8333},
                                            new (){Color=Color.FromRgb(182,32,224), Position=1},// 紫
                                        }
                                        )
        };

        /// <summary>
        /// The RelayCommand attribute generates a command for this method; each invocation calls
        /// RequestEditEffectMessage, just as replacing the whole gradient does.
        /// </summary>
        [RelayCommand]
        public void GradientEditorPropertyChanged(ColorStop colorStop)
        {
            RequestEditEffectMessage();
        }

        public override EffectType EffectType => EffectType.SpectrumWave;

        /// <summary>
        /// Round time for this effect ranges from 200 to 2000 ms.
        /// </summary>
        public override double MaxPerRoundMillisecond => 2000;

        public override double MinPerRoundMillisecond => 200;

        public SpectrumWaveViewModel()
        {
            // The current gradient is a Clone of the first preset, not the preset instance itself.
            // Assigning it here also runs OnGradientCurrentColorChanged.
            GradientCurrentColor = GradientColors.First().Clone();

            DirectionIsEnabled = true;

            OpacityIsEnabled = true;
        }

        public Offset<LightEngine.LightEffect> CreateLightEffect(FlatBufferBuilder builder)
        {
            // Only each stop's Color is taken, in stop order, so the seven-stop preset becomes
            // seven colors and the Position values are not written.
            var colors = new ObservableCollection<Avalonia.Media.Color>(
                GradientCurrentColor.Colors.Select(stop => stop.Color));
            var keyAreas = SelectedKeys.Where(x => x.Value).Select(x => x.Key);

            // Both vectors are created before StartSpectrumWave because FlatBuffers allows no
            // other object to be built while a table is open.
            var positionsVector = LightMessageBuilder.ParsePositionsToVector(builder, keyAreas);
            var colorsVector = LightMessageBuilder.ParseColorsToVector(builder, colors);

            SpectrumWave.StartSpectrumWave(builder);
            SpectrumWave.AddPositions(builder, positionsVector);
            SpectrumWave.AddColors(builder, colorsVector);
            SpectrumWave.AddPerRoundTime(builder, PerRoundTime);

            // Width and height are computed from SelectedKeys as a whole, not from the filtered
            // keyAreas.
            var (width, height) = CommonUtils.GetLightEngineSize(SelectedKeys);
            SpectrumWave.AddWidth(builder, width);
            SpectrumWave.AddHeight(builder, height);
            // Angle is a base-class value written as is.
            SpectrumWave.AddAngle(builder, Angle);
            var spectrumWaveOffset = SpectrumWave.EndSpectrumWave(builder);

            LightEngine.LightEffect.StartLightEffect(builder);
            // Opacity is divided by 100, so 40 becomes 0.4.
            LightEngine.LightEffect.AddOpacity(builder, Opacity / 100.0);
            LightEngine.LightEffect.AddStrategyType(builder, Strategy.SpectrumWave);
            LightEngine.LightEffect.AddStrategy(builder, spectrumWaveOffset.Value);

            return LightEngine.LightEffect.EndLightEffect(builder);
        }

        /// <summary>
        /// Generated hook that runs whenever GradientCurrentColor is set to a different value.
        /// </summary>
        partial void OnGradientCurrentColorChanged(ColorItem value)
        {
            RequestEditEffectMessage();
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
                    // Products.Unknown disables both direction and opacity. A null Response makes
                    // the check false, and any exception is caught and ignored, so loading
                    // continues with the flags unchanged.
                    if (message != null && message.Response?.DeviceInfo.DeviceModel == Products.Unknown)
                    {
                        DirectionIsEnabled = false;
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
