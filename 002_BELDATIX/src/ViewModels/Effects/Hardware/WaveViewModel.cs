/*
 * Builds the hardware wave effect, with three gradient colors, a speed and a direction.
 * PresetModeConfig packs these into a LayerConfig, and UpdateLayout unpacks an incoming config
 * into the same properties. Create reads the Wave entry of the effect configuration table for
 * capability flags and the duration range. It can also narrow the direction list to the directions
 * the device supports, then pick the first entry as the initial selection. A change to the
 * selection, to the gradient object or to a gradient stop (through the command) pushes the whole
 * config again through ApplyEffect.
 */
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using BELDATIX.Common.Items;
using BELDATIX.Common.Lights;
using BELDATIX.Configurations;
using BELDATIX.Controls.Colors;
using BELDATIX.IPC.Managers;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BELDATIX.ViewModels.Effects.Hardware;

/// <summary>
/// Wave effect ViewModel - wave animation effect
/// </summary>
internal partial class WaveViewModel : HWEffectViewModelBase
{
    /// <summary>
    /// LED Wave (LView)
    /// </summary>
    public override LightingPresetMode PresetMode => LightingPresetMode.Wave;

    /// <summary>
    /// The direction is taken by casting the selected item's Content, which Create and the default
    /// list always fill with a LightingPresetDirection. The colors are the first three gradient
    /// stops in stop order, not sorted by Position.
    /// </summary>
    public override CommunicationHubManager.LayerConfig PresetModeConfig
    {
        get
        {
            return new CommunicationHubManager.LayerConfig
            {
                Duration = DurationSpeedMapper.FromSpeedPercent(SpeedPercentage, DurationRange),
                Direction = (LightingPresetDirection)SelectedDirectionItem.Content,
                ColorType = LightingPresetColorType.Spectrum,
                Colors =
                [
                    GradientCurrentColor.Colors[0].Color,
                    GradientCurrentColor.Colors[1].Color,
                    GradientCurrentColor.Colors[2].Color
                ],
            };
        }
    }

    /// <summary>
    /// Gives display names to the four standard directions. Any other supported direction falls
    /// back to its enum name in Create.
    /// </summary>
    private static readonly Dictionary<LightingPresetDirection, string> DirectionNames = new()
    {
        { LightingPresetDirection.Left, "Left" },
        { LightingPresetDirection.Right, "Right" },
        { LightingPresetDirection.Up, "Up" },
        { LightingPresetDirection.Down, "Down" },
    };

    #region Cmd

    /// <summary>
    /// The generated command is meant for gradient-stop edits. Those edits change ColorStops inside
    /// the existing ColorItem, so OnGradientCurrentColorChanged never sees them, and the effect has
    /// to be resent here.
    /// </summary>
    [RelayCommand]
    public void GradientEditorPropertyChanged(ColorStop colorStop)
    {
        ApplyEffect(PresetMode, PresetModeConfig);
    }

    #endregion

    #region Communication

    /// <summary>
    /// Mirrors PresetModeConfig. If the incoming direction is not in DirectionItems, the first item
    /// is selected. For example, a config with Up on a device that supports only Left and Right
    /// selects Left. The setter fires OnSelectedDirectionItemChanged only when the selection
    /// actually changes.
    /// </summary>
    public override void UpdateLayout(CommunicationHubManager.LayerConfig config)
    {
        SpeedPercentage = DurationSpeedMapper.ToSpeedPercent(config.Duration, DurationRange);

        // Color
        GradientCurrentColor.Colors[0].Color = config.Colors[0];
        // Colors are written into the existing stops by index, so the gradient must already have
        // at least three stops.
        GradientCurrentColor.Colors[1].Color = config.Colors[1];
        GradientCurrentColor.Colors[2].Color = config.Colors[2];

        // Direction
        SelectedDirectionItem =
            DirectionItems.FirstOrDefault(item => item.Content is LightingPresetDirection dir && dir == config.Direction)
            ?? DirectionItems.FirstOrDefault();
    }

    #endregion

    #region factory method

    public static WaveViewModel Create(
        ulong baseId,
        Dictionary<EffectType, ILightConfiguration.HWEffectConfiguration> effectConfs)
    {
        var effectConfKVP = effectConfs.FirstOrDefault(e => e.Key == EffectType.Wave);
        var effectConf = effectConfKVP.Value;
        var viewModel = new WaveViewModel
        {
            BaseId = baseId,
            IsSupportColorChanged = effectConf.IsSupportColorChanged,
            IsSupportDirectionChanged = effectConf.IsSupportDirectionChanged,
            IsSupportSpeedChanged = effectConf.IsSupportSpeedChanged,
            DurationRange = effectConf.DurationRange,
        };

        var supportedDirections = effectConf.SupportedDirections;
        // An empty or null list keeps the four default directions.
        if (supportedDirections is { Count: > 0 })
        {
            // Replace default with only supported directions
            viewModel.DirectionItems.Clear();
            foreach (var dir in supportedDirections)
            {
                viewModel.DirectionItems.Add(new ListItemInfo
                {
                    Name = DirectionNames.GetValueOrDefault(dir, dir.ToString()),
                    Content = dir,
                });
            }
        }
        // Writing the backing field skips OnSelectedDirectionItemChanged, so nothing is sent to
        // the hardware while the view model is being built. Index 0 exists because the list is
        // either the defaults or a non-empty supported list.
        viewModel._selectedDirectionItem = viewModel.DirectionItems[0];
        return viewModel;
    }

    #endregion

    #region Observable Properties

    /// <summary>
    /// Direction item list
    /// </summary>
    public ObservableCollection<ListItemInfo> DirectionItems { get; } =
    [
        new()
        {
            Name = "Left",
            Content = LightingPresetDirection.Left
        },
        new()
        {
            Name = "Right",
            Content = LightingPresetDirection.Right
        },
        new()
        {
            Name = "Up",
            Content = LightingPresetDirection.Up
        },
        new()
        {
            Name = "Down",
            Content = LightingPresetDirection.Down
        },
    ];

    /// <summary>
    /// Currently selected direction item
    /// </summary>
    [ObservableProperty]
    private ListItemInfo? _selectedDirectionItem;

    /// <summary>
    /// Also fires on changes made by UpdateLayout, which sends the config back out with the new
    /// direction.
    /// </summary>
    partial void OnSelectedDirectionItemChanged(ListItemInfo? value) =>
        ApplyEffect(PresetMode, PresetModeConfig);

    /// <summary>
    /// Current gradient color (red, green, blue - 3 colors)
    /// </summary>
    [ObservableProperty]
    private ColorItem _gradientCurrentColor = new(ColorType.Gradient,
    [
        new ColorStop { Color = Avalonia.Media.Color.FromRgb(255, 0, 0), Position = 0.0 },
        new ColorStop { Color = Avalonia.Media.Color.FromRgb(0, 255, 0), Position = 0.5 },
        new ColorStop { Color = Avalonia.Media.Color.FromRgb(0, 0, 255), Position = 1.0 },
    ]);

    /// <summary>
    /// Runs only when the whole ColorItem is replaced. Stop edits go through
    /// GradientEditorPropertyChangedCommand instead.
    /// </summary>
    partial void OnGradientCurrentColorChanged(ColorItem value) =>
        ApplyEffect(PresetMode, PresetModeConfig);

    #endregion
}
