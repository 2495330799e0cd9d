/*
 * Builds the hardware VU meter effect and connects it to the communication layer. PresetModeConfig
 * turns the speed slider and three palette colors into a LayerConfig. UpdateLayout does the
 * reverse when a config arrives from the device side. Create copies the capability flags and
 * duration range from the VUMeter entry of the effect configuration table. Replacing any palette
 * color sends the whole config again through ApplyEffect.
 */
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Common.Lights;
using BELDATIX.Configurations;
using BELDATIX.Controls.Colors;
using BELDATIX.IPC.Managers;
using System.Collections.Generic;
using System.Linq;

namespace BELDATIX.ViewModels.Effects.Hardware;

/// <summary>
/// VU Meter effect ViewModel - LED volume meter style
/// Supports setting 3 preset colors
/// </summary>
internal partial class VUMeterViewModel : HWEffectViewModelBase
{
    /// <summary>
    /// LED VUMeter
    /// </summary>
    public override LightingPresetMode PresetMode => LightingPresetMode.VUMeter;

    /// <summary>
    /// A new LayerConfig is built on each read, so it always reflects the current slider and
    /// colors. The colors go in a fixed order: index 0 is low, 1 is medium and 2 is high.
    /// UpdateLayout reads them back by the same indexes.
    /// </summary>
    public override CommunicationHubManager.LayerConfig PresetModeConfig
    {
        get
        {
            return new CommunicationHubManager.LayerConfig
            {
                Duration = DurationSpeedMapper.FromSpeedPercent(SpeedPercentage, DurationRange),
                Direction = LightingPresetDirection.Unknown,
                ColorType = LightingPresetColorType.OneColorLevel,
                Colors =
                [
                    PaletteColor1.SolidColor,
                    PaletteColor2.SolidColor,
                    PaletteColor3.SolidColor
                ],
            };
        }
    }

    #region Communication

    /// <summary>
    /// config.Colors must hold at least three entries. These lines set SolidColor on the existing
    /// ColorItems rather than replacing them, so the OnPaletteColorNChanged handlers below do not
    /// fire from them.
    /// </summary>
    public override void UpdateLayout(CommunicationHubManager.LayerConfig config)
    {
        SpeedPercentage = DurationSpeedMapper.ToSpeedPercent(config.Duration, DurationRange);

        PaletteColor1.SolidColor = config.Colors[0];
        PaletteColor2.SolidColor = config.Colors[1];
        PaletteColor3.SolidColor = config.Colors[2];
    }

    #endregion

    #region factory method

    public static VUMeterViewModel Create(
        ulong baseId,
        Dictionary<EffectType, ILightConfiguration.HWEffectConfiguration> effectConfs)
    {
        var effectConfKVP = effectConfs.FirstOrDefault(e => e.Key == EffectType.VUMeter);

        var viewModel = new VUMeterViewModel
        {
            BaseId = baseId,
            IsSupportColorChanged = effectConfKVP.Value.IsSupportColorChanged,
            IsSupportSpeedChanged = effectConfKVP.Value.IsSupportSpeedChanged,
            DurationRange = effectConfKVP.Value.DurationRange
        };
        return viewModel;
    }

    #endregion

    #region Observable Properties

    /// <summary>
    /// Color 1 (default green for volume meter low)
    /// </summary>
    [ObservableProperty]
    private ColorItem _paletteColor1 = new(ColorType.Solid,
        [new ColorStop { Color = Avalonia.Media.Color.FromUInt32(0xFF00FF00) }]);

    /// <summary>
    /// Color 2 (default yellow for volume meter medium)
    /// </summary>
    [ObservableProperty]
    private ColorItem _paletteColor2 = new(ColorType.Solid,
        [new ColorStop { Color = Avalonia.Media.Color.FromUInt32(0xFFFFFF00) }]);

    /// <summary>
    /// Color 3 (default red for volume meter high)
    /// </summary>
    [ObservableProperty]
    private ColorItem _paletteColor3 = new(ColorType.Solid,
        [new ColorStop { Color = Avalonia.Media.Color.FromUInt32(0xFFFF0000) }]);

    /// <summary>
    /// Fires only when a whole new ColorItem is assigned to the property. It then resends the full
    /// config, speed included, not just the changed color.
    /// </summary>
    partial void OnPaletteColor1Changed(ColorItem value) =>
        ApplyEffect(PresetMode, PresetModeConfig);

    partial void OnPaletteColor2Changed(ColorItem value) =>
        ApplyEffect(PresetMode, PresetModeConfig);

    partial void OnPaletteColor3Changed(ColorItem value) =>
        ApplyEffect(PresetMode, PresetModeConfig);

    #endregion
}
