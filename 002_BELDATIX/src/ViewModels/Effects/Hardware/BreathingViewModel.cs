/*
 * Drives the single-color breathing hardware preset and relies on the base class for the current
 * swatch, the speed and sending. PresetModeConfig packs the speed-derived duration and the one
 * solid color. UpdateLayout restores both from a firmware config.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Avalonia.Media;
using CommunicationHub;
using BELDATIX.IPC.Managers;
using BELDATIX.ViewModels;
using BELDATIX.Controls.Colors;
using BELDATIX.Common.Lights;
using BELDATIX.Configurations;

namespace BELDATIX.ViewModels.Effects.Hardware;

internal class BreathingViewModel: HWEffectViewModelBase
{
    public override LightingPresetMode PresetMode => LightingPresetMode.Breath;

    public override CommunicationHubManager.LayerConfig PresetModeConfig => new()
    {
        Duration = DurationSpeedMapper.FromSpeedPercent(SpeedPercentage, DurationRange),
        Direction =  LightingPresetDirection.Right,
        ColorType =  LightingPresetColorType.OneColorLevel,
        Colors = [PaletteCurrentColor.SolidColor]
    };
    
    public override void UpdateLayout(CommunicationHubManager.LayerConfig config)
    {
        SpeedPercentage = DurationSpeedMapper.ToSpeedPercent(config.Duration, DurationRange);
        // Only the first entry is read, and an empty Colors array makes this index throw.
        PaletteCurrentColor.SolidColor = config.Colors[0];
    }

    /// <summary>
    /// Create looks up the Breathing entry of the map, which supplies the support flags and the
    /// duration range used by the speed mapping.
    /// </summary>
    public static BreathingViewModel Create(ulong baseId, Dictionary<EffectType, ILightConfiguration.HWEffectConfiguration> effectConfs) =>
        new()
        {
            BaseId = baseId,
            IsSupportColorChanged = effectConfs.FirstOrDefault(e => e.Key == EffectType.Breathing).Value.IsSupportColorChanged,
            IsSupportSpeedChanged = effectConfs.FirstOrDefault(e => e.Key == EffectType.Breathing).Value.IsSupportSpeedChanged,
            DurationRange = effectConfs.FirstOrDefault(e => e.Key == EffectType.Breathing).Value.DurationRange
        };
}
