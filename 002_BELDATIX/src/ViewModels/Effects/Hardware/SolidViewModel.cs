/*
 * Exposes the solid hardware lighting effect. PresetModeConfig packs the current speed and one
 * palette color into a LayerConfig, and UpdateLayout loads an existing LayerConfig back into those
 * properties.
 */
using CommunicationHub;
using BELDATIX.Common;
using BELDATIX.Common.Lights;
using BELDATIX.Configurations;
using BELDATIX.IPC.Managers;

namespace BELDATIX.ViewModels.Effects.Hardware;

internal partial class SolidViewModel : HWEffectViewModelBase
{
    #region PROPERTY

    public override LightingPresetMode PresetMode => LightingPresetMode.Solid;

    /// <summary>
    /// Built fresh on each read and carries exactly one color, with no direction.
    /// </summary>
    public override CommunicationHubManager.LayerConfig PresetModeConfig => new()
    {
        Duration = DurationSpeedMapper.FromSpeedPercent(SpeedPercentage, DurationRange),
        Direction = LightingPresetDirection.Unknown,
        ColorType = LightingPresetColorType.OneColorLevel,
        Colors = [PaletteCurrentColor.SolidColor]
    };
    #endregion

    #region PUBLIC METHOD

    /// <summary>
    /// config.Colors must hold at least one entry; only the first is used.
    /// </summary>
    public override void UpdateLayout(CommunicationHubManager.LayerConfig config)
    {
        SpeedPercentage = DurationSpeedMapper.ToSpeedPercent(config.Duration, DurationRange);
        PaletteCurrentColor.SolidColor = config.Colors[0];
    }
    
    /// <summary>
    /// Direction support is never set, since this effect has no direction.
    /// </summary>
    public static SolidViewModel Create(ulong baseId, Dictionary<EffectType, ILightConfiguration.HWEffectConfiguration> effectConfs)
    {
        var effectEntry = effectConfs.FirstOrDefault(e => e.Key == EffectType.Solid);
        return new SolidViewModel
        {
            BaseId = baseId,
            IsSupportColorChanged = effectEntry.Value.IsSupportColorChanged,
            IsSupportSpeedChanged = effectEntry.Value.IsSupportSpeedChanged,
            DurationRange = effectEntry.Value.DurationRange
        };
    }

    #endregion 
}
