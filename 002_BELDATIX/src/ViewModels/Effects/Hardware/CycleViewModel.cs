/*
 * Drives the hardware color-cycle preset from a three-stop gradient. PresetModeConfig sends the
 * color of each stop together with the speed-derived duration. Sends go through the base
 * ApplyEffect when the whole gradient is replaced or when the gradient editor reports a stop edit
 * through the generated command. UpdateLayout copies firmware colors back into the same stop
 * objects. Create reads the Cycle entry of the configuration map.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Avalonia.Media;
using CommunicationHub;
using BELDATIX.IPC.Managers;
using BELDATIX.ViewModels;
using BELDATIX.Controls.Colors;
using BELDATIX.Common.Locale;
using BELDATIX.Common.Lights;
using BELDATIX.Configurations;

namespace BELDATIX.ViewModels.Effects.Hardware;

internal partial class CycleViewModel: HWEffectViewModelBase
{
    /// <summary>
    /// The stops are indexed by GradientColor in both PresetModeConfig and UpdateLayout, so the
    /// collection must keep at least three stops.
    /// </summary>
    [ObservableProperty]
    private ColorItem _gradientCurrentColor = new(ColorType.Gradient, new ObservableCollection<BELDATIX.Controls.Colors.ColorStop>()
    {
        new () { Color = Color.FromRgb(0xFF, 0x00, 0x00), Position = 0.0000 },
        new () { Color = Color.FromRgb(0x00, 0xFF, 0x00), Position = 0.5000 },
        new () { Color = Color.FromRgb(0x00, 0x00, 0xFF), Position = 1.0000 }
    });

    public override LightingPresetMode PresetMode => LightingPresetMode.ColorCycle;

    /// <summary>
    /// Only the stop colors are sent; the stop positions are not part of the config. Stop 0 goes to
    /// slot 0, stop 1 to slot 1 and stop 2 to slot 2.
    /// </summary>
    public override CommunicationHubManager.LayerConfig PresetModeConfig => new ()
    {
        Duration = DurationSpeedMapper.FromSpeedPercent(SpeedPercentage, DurationRange),
        Direction =  LightingPresetDirection.Right,
        ColorType =  LightingPresetColorType.TwoColorLevel,
        Colors =  [GradientCurrentColor.Colors[(int)GradientColor.Color1].Color, GradientCurrentColor.Colors[(int)GradientColor.Color2].Color, GradientCurrentColor.Colors[(int)GradientColor.Color3].Color]
    };
    
    /// <summary>
    /// The editor invokes this for each stop edit. The stop argument is unused because the whole
    /// gradient is read again through PresetModeConfig.
    /// </summary>
    [RelayCommand]
    public void GradientEditorPropertyChanged(BELDATIX.Controls.Colors.ColorStop colorStop) => ApplyEffect(PresetMode, PresetModeConfig);
    
    partial void OnGradientCurrentColorChanged(ColorItem value) => ApplyEffect(PresetMode, PresetModeConfig);

    public override void UpdateLayout(CommunicationHubManager.LayerConfig config)
    {
        SpeedPercentage = DurationSpeedMapper.ToSpeedPercent(config.Duration, DurationRange);
        // The colors are written into the existing stop objects rather than by replacing
        // GradientCurrentColor, so OnGradientCurrentColorChanged is not raised. config.Colors
        // needs at least three entries.
        GradientCurrentColor.Colors[(int)GradientColor.Color1].Color = config.Colors[(int)GradientColor.Color1];
        GradientCurrentColor.Colors[(int)GradientColor.Color2].Color = config.Colors[(int)GradientColor.Color2];
        GradientCurrentColor.Colors[(int)GradientColor.Color3].Color = config.Colors[(int)GradientColor.Color3];
    }

    public static CycleViewModel Create(ulong baseId, Dictionary<EffectType, ILightConfiguration.HWEffectConfiguration> effectConfs) =>
        new()
        {
            BaseId = baseId,
            IsSupportColorChanged = effectConfs.FirstOrDefault(e => e.Key == EffectType.Cycle).Value.IsSupportColorChanged,
            IsSupportSpeedChanged = effectConfs.FirstOrDefault(e => e.Key == EffectType.Cycle).Value.IsSupportSpeedChanged,
            DurationRange = effectConfs.FirstOrDefault(e => e.Key == EffectType.Cycle).Value.DurationRange
        };
}
