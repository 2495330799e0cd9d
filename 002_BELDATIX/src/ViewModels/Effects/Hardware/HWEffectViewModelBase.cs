/*
 * Shared base for hardware effect view models. It holds the speed, the current swatch and a preset
 * palette, and pushes a preset-mode configuration to the device through CommunicationHubManager.
 * The speed, swatch and palette change hooks call ApplyEffect, which takes the subclass's
 * PresetMode and PresetModeConfig and sends them after a 50 ms debounce, so rapid edits collapse
 * into one send. RestoreFromFirmware lets a subclass's UpdateLayout load device state with sending
 * suppressed. Closing the color flyout saves the current swatch and palette to app storage.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Avalonia.Media;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Common;
using BELDATIX.Common.Lights;
using BELDATIX.Commons;
using BELDATIX.Controls.Colors;
using BELDATIX.IPC.Managers;
using BELDATIX.Models.Storages.Lights;
using Splat;

namespace BELDATIX.ViewModels.Effects.Hardware;

internal abstract partial class HWEffectViewModelBase : ObservableRecipient
{
    private readonly CommunicationHubManager _communicationHubManager;

    [ObservableProperty] 
    private ulong _baseId;

    /// <summary>
    /// Protects against speed effect triggering
    /// </summary>
    protected bool _isInitializing;
    
    /// <summary>
    /// These are the default bounds when Create does not set them. Because the setter is init-only,
    /// the range is fixed once the object initializer finishes.
    /// </summary>
    public DurationRange DurationRange { get; init; } = new(8, 500);

    public HWEffectViewModelBase()
    {
        // The manager is resolved once per instance through the Splat locator, and every send goes
        // through it.
        _communicationHubManager = Splat.AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
    }

    /// <summary>
    /// The field initializer assigns the field directly, so the change hook and ApplyEffect do not
    /// run during construction.
    /// </summary>
    [ObservableProperty]
    private double _speedPercentage = 50;

    partial void OnSpeedPercentageChanged(double value)
    {
        ApplyEffect(PresetMode, PresetModeConfig);
    }

    [ObservableProperty] 
    [NotNull]
    private ColorItem _paletteCurrentColor = new(
        ColorType.Solid,
        [
            new ColorStop
            {
                Color = Color.FromRgb(255, 0, 0)
            }
        ]);
    partial void OnPaletteCurrentColorChanged(ColorItem value)
    {
        ApplyEffect(PresetMode, PresetModeConfig);
    }

    /// <summary>
    /// Nine preset swatches. The hook below fires only when the whole collection is replaced, not
    /// when items are added or edited.
    /// </summary>
    [ObservableProperty] 
    [NotNull]
    private ObservableCollection<ColorItem> _paletteColors =
    [
        new(
            ColorType.Solid, 
            [
                new ColorStop
                {
                    Color = Color.FromRgb(255, 0, 0)
                }
            ]),
        new(
            ColorType.Solid, 
            [
                new ColorStop
                {
                    Color = Color.FromRgb(255, 102, 0)
                }
            ]),
        new(
            ColorType.Solid, 
            [
                new ColorStop
                {
                    Color = Color.FromRgb(247, 181, 0)
                }
            ]),
        new(
            ColorType.Solid, 
            [
                new ColorStop
                {
                    Color = Color.FromRgb(109, 212, 0)
                }
            ]),
        new(
            ColorType.Solid, 
            [
                new ColorStop
                {
                    Color = Color.FromRgb(68, 215, 182)
                }
            ]),
        new(
            ColorType.Solid, 
            [
                new ColorStop
                {
                    Color = Color.FromRgb(50, 197, 255)
                }
            ]),
        new(
            ColorType.Solid, 
            [
                new ColorStop
                {
                    Color = Color.FromRgb(0, 145, 255)
                }
            ]),
        new(
            ColorType.Solid, 
            [
                new ColorStop
                {
                    Color = Color.FromRgb(98, 54, 255)
                }
            ]),
        new(
            ColorType.Solid, 
            [
                new ColorStop
                {
                    Color = Color.FromRgb(182, 32, 224)
                }
            ])
    ];

    partial void OnPaletteColorsChanged(ObservableCollection<ColorItem> value)
    {
        ApplyEffect(PresetMode, PresetModeConfig);
    }

    [ObservableProperty]
    private bool _isSupportColorChanged = true;

    [ObservableProperty]
    private bool _isSupportDirectionChanged;

    [ObservableProperty]
    private bool _isSupportSpeedChanged = true;

    [ObservableProperty]
    private bool _isFlyoutOpen;

    partial void OnIsFlyoutOpenChanged(bool value)
    {
        // Saving happens only when the flyout closes, so the colors chosen while it was open are
        // what gets stored.
        if (!value)
        {
            SaveCurrentColorToStorage();
        }
    }
    
    #region PROPERTY

    public abstract LightingPresetMode PresetMode { get; } 
    public abstract CommunicationHubManager.LayerConfig PresetModeConfig { get; }
    public LightStorageData Storage { get; set; }

    #endregion

    #region PUBLIC METHOD

    public void RestoreFromFirmware(CommunicationHubManager.LayerConfig config)
    {
        // UpdateLayout sets properties whose hooks call ApplyEffect. This flag makes those calls
        // return early, so restoring device state does not send it straight back.
        _isInitializing = true;
        try
        {
            UpdateLayout(config);
        }
        finally
        {
            // The flag is reset in finally, so a throwing UpdateLayout, for example on a short
            // Colors array, cannot leave every later send suppressed.
            _isInitializing = false;
        }
    }

    public void ApplyEffect(
        LightingPresetMode presetMode,
        CommunicationHubManager.LayerConfig presetModeConfig)
    {
        if (_isInitializing)
        {
            return;
        }
        // The caller evaluates presetModeConfig before this point, so the timer sends the config
        // as it was at the latest call.
        StartOrResetDelayUpdateTimer(_ =>
        {
            var triggerMode = LightingPresetTriggerMode.TurnOff;
            // A steps config with no colors, passed alongside the TurnOff trigger mode.
            var stepsConfig = new CommunicationHubManager.LayerConfig {Colors = []};
            _communicationHubManager.SetLightingEffectControlPresetModeConfiguration(
                BaseId,
                1,
                presetMode,
                presetModeConfig,
                triggerMode,
                stepsConfig);
        });
    }
    public abstract void UpdateLayout(CommunicationHubManager.LayerConfig config);

    #endregion
    
    #region PRIVATE METHOD

    private Timer? _delayUpdateTimer;

    /// <summary>
    /// The old timer is stopped before it is replaced, so only the newest callback fires. new
    /// Timer(callback) starts idle, and Change(50, 0) arms it to run once on a thread-pool thread
    /// after 50 ms, because a period of 0 disables repeats.
    /// </summary>
    private void StartOrResetDelayUpdateTimer(TimerCallback callback)
    {
        _delayUpdateTimer?.Change(Timeout.Infinite, Timeout.Infinite);
        _delayUpdateTimer = new Timer(callback);
        _delayUpdateTimer.Change(50, 0);
    }

    public void SaveCurrentColorToStorage()
    {
        if (Storage != null)
        {
            // Entries are keyed by the subclass's PresetMode, so each hardware mode keeps its own
            // saved swatch and palette. Nothing is saved while Storage is null.
            Storage.HWEffectColors[PresetMode] = PaletteCurrentColor;
            Storage.HWEffectPaletteColors[PresetMode] = PaletteColors;
            StorageCenter.Instance.SaveAppStorage();
        }
    }

    #endregion
}
