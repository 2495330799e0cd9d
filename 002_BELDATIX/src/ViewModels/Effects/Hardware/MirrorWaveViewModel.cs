/*
 * Exposes a mirror-wave hardware lighting effect as a bindable view model. Changes to the
 * direction or gradient rebuild a LayerConfig through PresetModeConfig and send it to ApplyEffect.
 * UpdateLayout loads an existing LayerConfig back into these properties. Create builds an instance
 * from the per-effect configuration, replacing the direction list with the device's supported
 * directions.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Avalonia.Media;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using BELDATIX.Common;
using BELDATIX.Common.Items;
using BELDATIX.Common.Lights;
using BELDATIX.Configurations;
using BELDATIX.Controls.Colors;
using BELDATIX.IPC.Managers;

namespace BELDATIX.ViewModels.Effects.Hardware;

internal partial class MirrorWaveViewModel : HWEffectViewModelBase
{
    /// <summary>
    /// Changing the direction reapplies the effect at once, so PresetModeConfig needs a non-null
    /// selection whose Content is a LightingPresetDirection.
    /// </summary>
    [ObservableProperty]
    private ListItemInfo? _selectedDirectionItem;

    partial void OnSelectedDirectionItemChanged(ListItemInfo? value)
    {
        ApplyEffect(PresetMode, PresetModeConfig);
    }

    /// <summary>
    /// Starts as red, green and blue at positions 0, 0.5 and 1. PresetModeConfig and UpdateLayout
    /// index stops 0 to 2, so the gradient needs at least three stops.
    /// </summary>
    [ObservableProperty]
    [NotNull]
    private ColorItem _gradientCurrentColor = new(
        ColorType.Gradient, 
        [
            new ColorStop() { Color = Color.FromRgb(255, 0, 0), Position = 0 },
            new ColorStop() { Color = Color.FromRgb(0, 255, 0), Position = 0.5 },
            new ColorStop() { Color = Color.FromRgb(0, 0, 255), Position = 1 },
        ]); 
    partial void OnGradientCurrentColorChanged(ColorItem value)
    {
        ApplyEffect(PresetMode, PresetModeConfig);
    }
    
    public ObservableCollection<ListItemInfo> DirectionItems { get; } =
    [
        new ListItemInfo
        {
            Name = "Center Out",
            Content = LightingPresetDirection.CenterOut
        },
        new ListItemInfo
        {
            Name = "Center In",
            Content = LightingPresetDirection.CenterIn
        }
    ];

    /// <summary>
    /// Create uses these display names; any other direction is shown by its enum ToString text.
    /// </summary>
    private static readonly Dictionary<LightingPresetDirection, string> DirectionNames = new()
    {
        [LightingPresetDirection.CenterOut] = "Center Out",
        [LightingPresetDirection.CenterIn] = "Center In"
    };

    #region PROPERTY

    public override LightingPresetMode PresetMode => LightingPresetMode.MirrorWave;
    /// <summary>
    /// Built fresh on each read. Only the first three stop colors are sent, in stop order, as a
    /// Spectrum list; stop positions are not included.
    /// </summary>
    public override CommunicationHubManager.LayerConfig PresetModeConfig => new()
    {
        Duration = DurationSpeedMapper.FromSpeedPercent(SpeedPercentage, DurationRange),
        Direction = (LightingPresetDirection)(SelectedDirectionItem!.Content!),
        ColorType = LightingPresetColorType.Spectrum,
        Colors = 
        [
            GradientCurrentColor.Colors[0].Color, GradientCurrentColor.Colors[1].Color, GradientCurrentColor.Colors[2].Color,
        ]
    };

    #endregion

    #region PUBLIC METHOD

    /// <summary>
    /// Editing a stop changes the existing ColorItem in place, which does not run
    /// OnGradientCurrentColorChanged, so this command pushes the edited colors instead.
    /// </summary>
    [RelayCommand]
    public void GradientEditorPropertyChanged(ColorStop colorStop)
    {
        ApplyEffect(PresetMode, PresetModeConfig);
    }
    
    /// <summary>
    /// config.Colors needs at least three entries, copied into the existing stops. If
    /// config.Direction is not listed, the first item is chosen, or null when the list is empty.
    /// </summary>
    public override void UpdateLayout(CommunicationHubManager.LayerConfig config)
    {
        SpeedPercentage = DurationSpeedMapper.ToSpeedPercent(config.Duration, DurationRange);
        GradientCurrentColor.Colors[0].Color = config.Colors[0];
        GradientCurrentColor.Colors[1].Color = config.Colors[1];
        GradientCurrentColor.Colors[2].Color = config.Colors[2];
        SelectedDirectionItem = DirectionItems
                                   .FirstOrDefault(item =>
                                       item is 
                                       {
                                           Content: LightingPresetDirection direction
                                       } && 
                                       direction == config.Direction)
                               ?? DirectionItems.FirstOrDefault();
    }
    
    public static MirrorWaveViewModel Create(ulong baseId, Dictionary<EffectType, ILightConfiguration.HWEffectConfiguration> effectConfs)
    {
        var effectEntry = effectConfs.FirstOrDefault(e => e.Key == EffectType.MirrorWave);
        var effectConf = effectEntry.Value;
        var viewModel = new MirrorWaveViewModel
        {
            BaseId = baseId,
            IsSupportColorChanged = effectConf.IsSupportColorChanged,
            IsSupportDirectionChanged = effectConf.IsSupportDirectionChanged,
            IsSupportSpeedChanged = effectConf.IsSupportSpeedChanged,
            DurationRange = effectConf.DurationRange
        };

        var supportedDirections = effectConf.SupportedDirections;
        // The built-in Center Out and Center In items stay only when no supported directions are
        // configured.
        if (supportedDirections is { Count: > 0 })
        {
            viewModel.DirectionItems.Clear();
            foreach (var direction in supportedDirections)
            {
                viewModel.DirectionItems.Add(new ListItemInfo
                {
                    Name = DirectionNames.GetValueOrDefault(direction, direction.ToString()),
                    Content = direction
                });
            }
        }
        // Setting the backing field skips the change hook, so ApplyEffect does not run during
        // construction. DirectionItems holds at least one item here.
        viewModel._selectedDirectionItem = viewModel.DirectionItems[0];
        return viewModel;
    }

    #endregion
}
