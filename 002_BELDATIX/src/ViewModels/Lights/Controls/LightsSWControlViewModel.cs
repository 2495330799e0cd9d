/*
 * Backs a device's software lighting tab: it keeps a list of light presets, the selected one, an
 * on/off switch and a global brightness, sends each change to the light engine or device, and
 * writes it back to the stored lighting record. Create builds an instance from that record and
 * works out each preset's swatch colour. The new and edit commands open an editor overlay and
 * preview on the device. The editor's SaveOrCancelPresetMessage, keyed by BaseId, is handled only
 * between activation and deactivation: it merges a saved preset or undoes the preview, then closes
 * the overlay.
 */
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Messages;
using BELDATIX.Models.Storages.Lights;
using BELDATIX.IPC.Managers;
using BELDATIX.ViewModels.Effects;
using BELDATIX.ViewModels.Effects.Software;
using BELDATIX.Common.Lights;
using BELDATIX.Controls.Colors;
using BELDATIX.Messages.Lights;
using Splat;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;
using BELDATIX.Platform.Services.Gamepad;
using CommunicationHub;
using Avalonia;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Common.Items;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Lights.Controls;

public partial class LightsSWControlViewModel : ObservableRecipient, IDeviceTabViewModel
{

    [ObservableProperty]
    private bool _isLightsOn = true;

    /// <summary>
    /// Null means no brightness is known; in that state the change handler sends nothing and saves
    /// nothing.
    /// </summary>
    [ObservableProperty] private int? _globalBrightness;

    [ObservableProperty] private ulong _baseId;

    [ObservableProperty] private ObservableCollection<LightPreset> _presets = [];

    [ObservableProperty] private LightPreset? _currentPreset;

    [ObservableProperty] private LightStorageData? _lightStorage;

    /// <summary>
    /// True while the editor overlay is open and the device may be showing a preview instead of
    /// CurrentPreset, so deactivation knows to restore it.
    /// </summary>
    private bool _isEditing;

    private readonly CommunicationHubManager _communicationHubManager;
    private readonly LightEngineManager _lightEngineManager;

    /// <summary>
    /// MinSize and MaxSize return the same value, so the tab stays at a fixed 816×296.
    /// </summary>
    public Size MinSize => new (816, 296);
    
    public Size MaxSize => new (816, 296);

    public LightsSWControlViewModel()
    {
        // In the designer, sample presets are filled in, but the services below are still resolved
        // in every case.
        if (Design.IsDesignMode)
        {
            BaseId = 7799076;

            var preset = new LightPreset { Name = "Aurora" };
            Presets =
            [
                preset,
                new LightPreset { Name = "Ember" },
                new LightPreset { Name = "Glacier" },
            ];

            CurrentPreset = preset;
        }
        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
        _lightEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, LightEngineManager>();
    }

    protected override void OnActivated()
    {
        base.OnActivated();
        
        _isEditing = false;
        
        // BaseId is both the message token and the device id, so it must not change between
        // activation and deactivation, or the Unregister call will not match this registration.
        WeakReferenceMessenger.Default.Register<SaveOrCancelPresetMessage, ulong>(this, BaseId, (_, saveOrCancelMessage) =>
        {
            if (saveOrCancelMessage.IsSaveClick)
            {
                if (saveOrCancelMessage.Preset != null)
                {
                    // Replace the item in the collection to trigger UI update
                    var currentPresetItem = Presets.FirstOrDefault(p => p.Id == saveOrCancelMessage.Preset.Id);
                    // If no preset has this Id, currentPresetItem is null and IndexOf returns -1,
                    // so the preset is added as new.
                    var currentPresetItemIndex = Presets.IndexOf(currentPresetItem!);
                    
                    // The swatch colour is worked out before the preset goes into the list, so the
                    // UI shows the edited colours at once.
                    UpdateLightPresetColor(saveOrCancelMessage.Preset);
                    
                    if (currentPresetItemIndex >= 0)
                    {
                        Presets[currentPresetItemIndex] = saveOrCancelMessage.Preset;
                    }
                    else
                    {
                        Presets.Add(saveOrCancelMessage.Preset);
                    }
                    
                    // Update CurrentPreset to trigger PropertyChanged event
                    CurrentPreset = saveOrCancelMessage.Preset;
                }
            }
            else
            {
                // A cancel undoes the editor's preview by sending the selected preset to the
                // device again.
                ApplyProfile(CurrentPreset);
            }
            
            _isEditing = false;
            
            // Navigate out of the preset editor view
            WeakReferenceMessenger.Default.Send(new NavigateDeviceContentOverlayMessage
            {
                OverlayViewModel = null
            }, BaseId);
        });
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        // The same BaseId token as in OnActivated is needed for this to remove the handler.
        WeakReferenceMessenger.Default.Unregister<SaveOrCancelPresetMessage, ulong>(this, BaseId);

        // If the tab closes while a preview is showing, the device goes back to the selected
        // preset.
        if (_isEditing)
        {
            ApplyProfile(CurrentPreset);
            _isEditing = false;
        }
    }

    #region ApplyProfile

    public void ApplyProfile(LightPreset? value)
    {
        if (Design.IsDesignMode)
            return;
        
        // Only effect contents that implement IFlatBufferEffect are sent, and others are dropped.
        // A null preset or lights that are off clear every effect instead.
        if (value != null && IsLightsOn)
        {
            List<IFlatBufferEffect> effects = value.Effects.Select(x => x.Content).OfType<IFlatBufferEffect>().ToList();
            _lightEngineManager.ReplaceAllEffectsToService(BaseId, effects);
        }
        else
        {
            _lightEngineManager.ClearAllEffectsToService(BaseId);
        }
    }

    #endregion
    
    #region OnChanged

    partial void OnIsLightsOnChanged(bool value)
    {
        if (value)
        {
            ApplyProfile(CurrentPreset);
        }
        else
        {
            _lightEngineManager.ClearAllEffectsToService(BaseId);
        }
        
        if (LightStorage != null)
        {
            // The switch state is saved only when a storage record is attached; Create attaches it
            // before setting IsLightsOn.
            LightStorage.IsLightsOn = value;
            BELDATIX.Commons.StorageCenter.Instance.SaveAppStorage();
        }
    }

    partial void OnGlobalBrightnessChanged(int? value)
    {
        if (value != null)
        {
            int intensity = value ?? default;
            
            // 使用 IGIPService 判別：內部 legacy 用視窗訊息，外部 legacy / AIO 用 CommunicationHub
            if (WeakReferenceMessenger.Default.Send<DeviceMessage, ulong>(new DeviceMessage(), BaseId)?.Response?.DeviceInfo.DeviceModel == Products.Unknown)
            {
                var gipService = AppLocator.Current.GetService<IGIPService>();
                // The (byte) cast keeps only the low eight bits, so 300 would be sent as 44.
                gipService?.ChangeBrightness(BaseId, (byte)intensity);
            }
            else
            {
                _communicationHubManager.SetBrightness(BaseId, (byte)intensity);
            }

            if (LightStorage != null)
            {
                LightStorage.GlobalBrightness = intensity;
                BELDATIX.Commons.StorageCenter.Instance.SaveAppStorage();
            }
        }
    }

    partial void OnCurrentPresetChanged(LightPreset? value)
    {
        ApplyProfile(value);
     
        if (LightStorage != null)
        {
            // Saves the selection together with the whole preset list, so both stay in step with
            // the current collection.
            LightStorage?.ParseFromLightPresets(value, Presets);
            BELDATIX.Commons.StorageCenter.Instance.SaveAppStorage();
        }
    }

    private static void UpdateLightPresetColor(LightPreset preset)
    {
        // 先找到代表顏色的 effect（跳過 Confetti、RunningStarLight、Twilight、AIImageGenerate 類型）
        SWEffectViewModelBase? selectedItem = null;
        foreach (var item in preset.Effects)
        {
            var effect = item.Content as SWEffectViewModelBase;
            // Effects with these types are skipped. A content that is not an SWEffectViewModelBase
            // is not skipped: it ends the loop with a null pick, and the fallback below then sees
            // the same first content.
            if (effect != null && (effect.EffectType == EffectType.Confetti
                                   || effect.EffectType == EffectType.Sunrise
                                   || effect.EffectType == EffectType.Twilight
                                   || effect.EffectType == EffectType.AIImage))
            {
                continue;
            }

            selectedItem = effect;
            break;
        }
        
        // 如果沒有找到，才用第一個
        if (selectedItem == null)
        {
            // Example: effects [Confetti, Solid] pick Solid in the loop, while [Sunrise] alone
            // falls back here to Sunrise and gets the fixed yellow below.
            selectedItem = preset.Effects.FirstOrDefault()?.Content as SWEffectViewModelBase;
        }
        
        if (selectedItem == null)
        {
            // No effects, or no usable first effect, gives a grey swatch.
            preset.ColorItem = new ColorItem(ColorType.Solid, new ObservableCollection<ColorStop>
            {
                new() { Color = Color.FromRgb(128, 128, 128) }
            });
            return;
        }

        // Each case casts by EffectType, so the content's class must match its type. Types not
        // listed leave ColorItem as it was, and SwatchGradientMode changes only in the cases that
        // set it.
        switch (selectedItem.EffectType)
        {
            case EffectType.Alternating : 
            {
                var viewModel = (AlternatingViewModel)selectedItem;
                
                var colorStops = new ObservableCollection<ColorStop>
                {
                    new(viewModel.Color1),
                    new(viewModel.Color2)
                };

                // The two colours make a two-stop gradient drawn as a pie chart, matching the look
                // of the Swipe case.
                preset.ColorItem = new ColorItem(ColorType.Gradient, colorStops);
                preset.SwatchGradientMode = SwatchGradientMode.PieChart;
                break;
            }
            case EffectType.Breathing :
            {
                var viewModel = (BreathingViewModel)selectedItem;
                preset.ColorItem = viewModel.PaletteCurrentColor;
                break;
            }
            case EffectType.Confetti :  
            {
                var viewModel = (ConfettiViewModel)selectedItem;
                preset.ColorItem = viewModel.PaletteCurrentColor;
                break;
            }
            case EffectType.Solid :  
            {
                var viewModel = (SolidViewModel)selectedItem;
                preset.ColorItem = viewModel.PaletteCurrentColor;
                break;
            }
            case EffectType.SpectrumWave :  
            {
                var viewModel = (SpectrumWaveViewModel)selectedItem;
                preset.ColorItem = viewModel.GradientCurrentColor;
                preset.SwatchGradientMode = SwatchGradientMode.Gradient;
                break;
            }
            case EffectType.Sunrise :  
            {
                preset.ColorItem = new ColorItem(ColorType.Solid, new ObservableCollection<ColorStop>
                {
                    new() { Color = Color.FromRgb(255, 201, 14) }
                });
                break;
            }
            case EffectType.Swipe :
            {
                var viewModel = (SwipeViewModel)selectedItem;
                
                var colorStops = new ObservableCollection<ColorStop>
                {
                    new(viewModel.Color1),
                    new(viewModel.Color2)
                };

                preset.ColorItem = new ColorItem(ColorType.Gradient, colorStops);
                preset.SwatchGradientMode = SwatchGradientMode.PieChart;
                break;
            }
            case EffectType.Twilight :
            {
                var viewModel = (TwilightViewModel)selectedItem;
                preset.ColorItem = viewModel.PaletteCurrentColor;
                break;
            }
            case EffectType.Wave :
            {
                var viewModel = (WaveViewModel)selectedItem;
                preset.ColorItem = viewModel.GradientCurrentColor;
                preset.SwatchGradientMode = SwatchGradientMode.Gradient;
                break;
            }
            case EffectType.AIImage:
            {
                var viewModel = (AIImageViewModel)selectedItem;
                preset.ColorItem = viewModel.PaletteCurrentColor;
                break;
            }
        }
    }

    #endregion
    
    public static LightsSWControlViewModel Create(DeviceInformation deviceInfo, LightStorageData storageData)
    {
        var parsedPresets = storageData.ParseToLightPresets();

        // Clamp SelectedIndex to valid range
        int safeIndex = Math.Clamp(storageData.SelectedIndex, 0, Math.Max(0, parsedPresets.Count - 1));

        foreach (var preset in parsedPresets)
        {
            UpdateLightPresetColor(preset);
        }

        // The initializer sets properties in order, and each setter runs its change handler only
        // when the value changes. CurrentPreset is set while LightStorage is still null, so its
        // effects are applied but not saved. A stored IsLightsOn of false then clears them again
        // and saves, and a non-null stored brightness is sent to the device and saved.
        return new LightsSWControlViewModel
        {
            BaseId = deviceInfo.BaseId,
            Presets = parsedPresets,
            CurrentPreset = parsedPresets.Count == 0 ? null : parsedPresets[safeIndex],
            LightStorage = storageData,
            IsLightsOn = storageData.IsLightsOn,
            GlobalBrightness = storageData.GlobalBrightness,
        };
    }

    #region Commands

    [RelayCommand]
    public void NewPreset()
    {
        // Opening the editor with a null preset starts a new one, and the device lights are
        // cleared while it is edited.
        _isEditing = true;
        
        WeakReferenceMessenger.Default.Send(new NavigateDeviceContentOverlayMessage
        {
            OverlayViewModel = LightsEditViewModel.Create(BaseId, null),
            IsShowTab = false
        }, BaseId);
        
        ApplyProfile(null);
    }

    [RelayCommand]
    public void EditPreset(LightPreset? targetItem)
    {
        // The target preset is shown on the device as a preview until a save, a cancel or
        // deactivation sets it back.
        _isEditing = true;
        
        WeakReferenceMessenger.Default.Send(new NavigateDeviceContentOverlayMessage
        {
            OverlayViewModel = LightsEditViewModel.Create(BaseId, targetItem),
            IsShowTab = false
        }, BaseId);
        
        ApplyProfile(targetItem);
    }

    [RelayCommand]
    public void DeletePreset(LightPreset? targetItem)
    {
        // Compared by reference, and before removal, because once the preset is gone it can no
        // longer be matched against CurrentPreset.
        var isCurrentItem = ReferenceEquals(CurrentPreset, targetItem);
        // A null or unknown target gives -1, so nothing is removed or saved.
        var index = Presets.IndexOf(targetItem!);
        if (index >= 0)
        {
            Presets.RemoveAt(index);

            if (isCurrentItem)
            {
                // Falling back to the first preset, or to null, goes through
                // OnCurrentPresetChanged, which re-applies effects and saves. Deleting a preset
                // that is not current saves the remaining list directly.
                CurrentPreset = Presets.Count > 0 ? Presets.First() : null;
            }
            else if (LightStorage != null)
            {
                LightStorage.ParseFromLightPresets(CurrentPreset, Presets);
                BELDATIX.Commons.StorageCenter.Instance.SaveAppStorage();
            }
        }
    }
    
    #endregion
}
