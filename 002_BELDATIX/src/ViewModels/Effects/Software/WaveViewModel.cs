/*
 * Builds a software wave lighting effect and serializes it as a FlatBuffers LightEffect for the
 * light engine. The editable gradient starts from Clone() of the first preset. Replacing it, or a
 * per-stop edit reported by the editor command, triggers an edit-effect request through the base
 * class. CreateLightEffect writes the selected key positions, gradient stops, round time, size and
 * angle into a Wave table, then wraps that table in a LightEffect with opacity. OnLoaded asks for
 * the device model to decide whether opacity stays editable.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunicationHub;
using LightEngine;
using BELDATIX.Common.Lights;
using BELDATIX.Commons;
using BELDATIX.IPC.Commons;
using BELDATIX.Controls.Colors;
using Avalonia.Media;
using Google.FlatBuffers;
using BELDATIX.Messages;
using GradientStop = LightEngine.GradientStop;

namespace BELDATIX.ViewModels.Effects.Software;

public partial class WaveViewModel: SWEffectViewModelBase, IFlatBufferEffect
{
    [ObservableProperty] private ColorItem _gradientCurrentColor;
    [ObservableProperty] private bool _directionIsEnabled;
    [ObservableProperty] private bool _opacityIsEnabled;

    public override EffectType EffectType => EffectType.Wave;

    [RelayCommand]
    public void GradientEditorPropertyChanged(ColorStop colorStop)
    {
        RequestEditEffectMessage();
    }

    partial void OnGradientCurrentColorChanged(ColorItem value) => RequestEditEffectMessage();

    public override double MaxPerRoundMillisecond => 4500;

    public override double MinPerRoundMillisecond => 500;

    [ObservableProperty]
    private ObservableCollection<ColorItem> _gradientColors =
    [
        new ColorItem(ColorType.Gradient, new ObservableCollection<ColorStop>()
        {
            new () { Color = Color.FromRgb(0xFF, 0x00, 0x00), Position = 0.0000 },
            new () { Color = Color.FromRgb(0xFF, 0x66, 0x00), Position = 0.1667 },
            new () { Color = Color.FromRgb(0xF7, 0xB5, 0x00), Position = 0.333 },
            new () { Color = Color.FromRgb(0x6D, 0xD4, 0x00), Position = 0.5000 },
            new () { Color = Color.FromRgb(0x00, 0x9D, 0xFF), Position = 0.6667 },
            new () { Color = Color.FromRgb(0x62, 0x36, 0xFF), Position = 0.8333 },
            new () { Color = Color.FromRgb(0xB6, 0x20, 0xE0), Position = 1.0000 }
        })
    ];

    public WaveViewModel()
    {
        // Assigning through the property raises OnGradientCurrentColorChanged during construction.
        // The property receives Clone() of the first preset, not the preset entry in
        // GradientColors itself.
        GradientCurrentColor = GradientColors.First().Clone();
        DirectionIsEnabled = true;
        OpacityIsEnabled = true;
    }

    private static Offset<GradientStop>[] ParseGradientStopToVector(FlatBufferBuilder builder, ColorItem colorItem)
    {
        Offset<GradientStop>[] gradientStops = new Offset<GradientStop>[colorItem.Colors.Count];
        for (int i = 0; i < colorItem.Colors.Count; i++)
        {
            var gradientStop = colorItem.Colors[i];
            GradientStop.StartGradientStop(builder);
            // FlatBuffers forbids building another object while a table is open, so the Color
            // struct is written between Start and End, just before AddColor. Only R, G and B are
            // passed, not alpha.
            GradientStop.AddOffset(builder, gradientStop.Position);
            var gradientStopColor = global::Common.Color.CreateColor(builder, gradientStop.Color.R, gradientStop.Color.G, gradientStop.Color.B);
            GradientStop.AddColor(builder, gradientStopColor);
            gradientStops[i] = GradientStop.EndGradientStop(builder);
        }

        return gradientStops;
    }

    public Offset<global::LightEngine.LightEffect> CreateLightEffect(FlatBufferBuilder builder)
    {
        // The position and gradient vectors must be finished before StartWave, because FlatBuffers
        // cannot nest object building. Only keys whose value is true are included.
        var positions =
            LightMessageBuilder.ParsePositionsToVector(builder, 
                SelectedKeys
                    .Where(x => x.Value)
                    .Select(x => x.Key)
            );

        var gradientStops = ParseGradientStopToVector(builder, GradientCurrentColor);
        var gradientColors = Wave.CreateGradientColorsVector(builder, gradientStops);
        Wave.StartWave(builder);
        Wave.AddPositions(builder, positions);
        // The cast to ushort drops any fractional milliseconds from PerRoundTime.
        Wave.AddPerRoundTime(builder, (ushort)PerRoundTime);
        var (width, height) = CommonUtils.GetLightEngineSize(SelectedKeys);
        Wave.AddWidth(builder, width);
        Wave.AddHeight(builder, height);
        Wave.AddGradientColors(builder, gradientColors);
        Wave.AddAngle(builder, Angle);

        var effect = Wave.EndWave(builder);

        LightEngine.LightEffect.StartLightEffect(builder);
        LightEngine.LightEffect.AddOpacity(builder, Opacity / 100);
        // The strategy type must name the same union member as the offset passed to AddStrategy,
        // so readers interpret the offset as a Wave table.
        LightEngine.LightEffect.AddStrategyType(builder, Strategy.Wave);
        LightEngine.LightEffect.AddStrategy(builder, effect.Value);

        return LightEngine.LightEffect.EndLightEffect(builder);
    }
    
    public override void OnLoaded()
    {
        try
        {
            // A BaseId of 0 skips the device query, which leaves both flags as the constructor set
            // them.
            if (BaseId > 0)
            {
                // Sends a request message with BaseId as the messenger token, and checks the reply
                // and its Response for null before reading the model.
                var reply = WeakReferenceMessenger.Default.Send<DeviceMessage, ulong>(new DeviceMessage(), BaseId);
                if (reply?.Response?.DeviceInfo.DeviceModel == Products.Unknown)
                {
                    // An unknown device model turns opacity editing off. Any exception during the
                    // query is swallowed, and the flags keep their current values.
                    OpacityIsEnabled = false;
                    DirectionIsEnabled = true;
                }
            }
        }
        catch (Exception)
        {
            // ignored
        }
    }
}
