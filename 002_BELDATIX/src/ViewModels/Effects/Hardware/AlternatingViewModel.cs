/*
 * Drives a two-color alternating hardware lighting preset. Each read of PresetModeConfig packs the
 * two solid swatches and the speed into a layer config. Replacing either swatch sends that config
 * to the device through the base class's debounced ApplyEffect. Create builds an instance from the
 * Alternating entry of the per-effect configuration map. UpdateLayout writes a config read back
 * from firmware into the speed and the two swatches.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Avalonia.Media;
using CommunicationHub;
using BELDATIX.IPC.Managers;
using BELDATIX.ViewModels;
using BELDATIX.Controls.Colors;
using BELDATIX.Common.Locale;
using BELDATIX.Common.Lights;
using BELDATIX.Configurations;

namespace BELDATIX.ViewModels.Effects.Hardware;

internal partial class AlternatingViewModel: HWEffectViewModelBase
{
    [ObservableProperty]
    private ColorItem _paletteColor1 = new(ColorType.Solid, new ObservableCollection<BELDATIX.Controls.Colors.ColorStop>()
    {
        new () { Color = Color.FromUInt32(0xFFB821E1) },
    });

    [ObservableProperty]
    private ColorItem _paletteColor2 = new(ColorType.Solid, new ObservableCollection<BELDATIX.Controls.Colors.ColorStop>()
    {
        new () { Color = Color.FromUInt32(0xFF44D7B6) },
    });

    public override LightingPresetMode PresetMode => LightingPresetMode.Alternating;

    /// <summary>
    /// The config is rebuilt on every read, so each send carries the current speed and colors. Slot
    /// 0 is PaletteColor1 and slot 1 is PaletteColor2, the same order UpdateLayout reads them back
    /// in.
    /// </summary>
    public override CommunicationHubManager.LayerConfig PresetModeConfig => new()
    {
        Duration = DurationSpeedMapper.FromSpeedPercent(SpeedPercentage, DurationRange),
        Direction = LightingPresetDirection.Right,
        ColorType = LightingPresetColorType.TwoColorLevel,
        Colors = [PaletteColor1.SolidColor, PaletteColor2.SolidColor]
    };
    
    /// <summary>
    /// This hook fires only when the ColorItem reference is replaced, not when the existing item's
    /// color is edited in place.
    /// </summary>
    partial void OnPaletteColor1Changed(ColorItem value) => ApplyEffect(PresetMode, PresetModeConfig);
    partial void OnPaletteColor2Changed(ColorItem value) => ApplyEffect(PresetMode, PresetModeConfig);
    
    public override void UpdateLayout(CommunicationHubManager.LayerConfig config)
    {
        SpeedPercentage = DurationSpeedMapper.ToSpeedPercent(config.Duration, DurationRange);
        // config.Colors must hold an entry at each AlternatingColor index used here, or the
        // indexing throws.
        PaletteColor1.SolidColor = config.Colors[(int)AlternatingColor.Color1];
        PaletteColor2.SolidColor = config.Colors[(int)AlternatingColor.Color2];
    }

    public static AlternatingViewModel Create(ulong baseId, Dictionary<EffectType, ILightConfiguration.HWEffectConfiguration> effectConfs) =>
        new()
        {
            BaseId = baseId,
            IsSupportColorChanged = effectConfs.FirstOrDefault(e => e.Key == EffectType.Alternating).Value.IsSupportColorChanged,
            IsSupportSpeedChanged = effectConfs.FirstOrDefault(e => e.Key == EffectType.Alternating).Value.IsSupportSpeedChanged,
            DurationRange = effectConfs.FirstOrDefault(e => e.Key == EffectType.Alternating).Value.DurationRange
        };
    
}
