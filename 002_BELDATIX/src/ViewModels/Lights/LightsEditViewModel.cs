/*
 * Edits one lighting preset for the device identified by BaseId, which also serves as the
 * messenger token for every send and registration. Create asks the device's preview for its config
 * and builds an instance around a deep copy of the preset. While active, add and edit messages
 * change Preset.Effects and push the changes to the light engine service by effect position.
 * Choosing an effect lights the matching preview keys, and toggling keys in the preview writes
 * back into that effect. PreviousView ends editing with a save or cancel message.
 */
using Avalonia.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Assets.Languages;
using BELDATIX.Common.Items;
using BELDATIX.Common.Lights;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages.Lights;
using BELDATIX.ViewModels.Effects;
using BELDATIX.ViewModels.Effects.Software;
using Splat;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BELDATIX.ViewModels.Lights;

public partial class LightsEditViewModel : ObservableRecipient
{
    /// <summary>
    /// Registrations in OnActivated and unregistrations in OnDeactivated both use the current
    /// value, so set BaseId before activation and keep it unchanged while active.
    /// </summary>
    [ObservableProperty]
    public partial ulong BaseId { get; set; }

    /// <summary>
    /// The working copy: Create deep-clones the caller's preset, so edits stay here until the save
    /// message hands this object back.
    /// </summary>
    [ObservableProperty]
    private LightPreset _preset = new();

    /// <summary>
    /// Kept apart from Preset.Name and copied into it only on save; a null name becomes the
    /// untitled title there.
    /// </summary>
    [ObservableProperty]
    public partial string? PresetName { get; set; }

    [ObservableProperty]
    public partial object? EffectLibraryView { get; set; }

    [ObservableProperty]
    public partial object? EffectParamView { get; set; }

    [ObservableProperty]
    public partial LightsPreviewConfig PreviewConfig { get; set; }

    [ObservableProperty]
    public partial ListItemInfo? CurrentEffect { get; set; }

    private readonly LightEngineManager _lightEngineManager;

    /// <summary>
    /// Moving the subscription keeps only the current config able to drive key writes back into the
    /// selected effect.
    /// </summary>
    partial void OnPreviewConfigChanged(LightsPreviewConfig? oldValue, LightsPreviewConfig? newValue)
    {
        if (oldValue is not null)
        {
            oldValue.SelectionStateChanged -= PreviewConfig_SelectionStateChanged;
        }

        if (newValue is not null)
        {
            newValue.SelectionStateChanged += PreviewConfig_SelectionStateChanged;
        }
    }

    partial void OnCurrentEffectChanged(ListItemInfo? value)
    {
        if (value is not null)
        {
            // 详细参数界面
            EffectParamView = value.Content;
            // 灯效预览可视化
            if (value.Content is SWEffectViewModelBase swEffectVM)
            {
                // The preview enters edit mode only for software effects; other content leaves
                // EditedMode as it was.
                PreviewConfig.EditedMode = true;

                // Entries with a null Key are dropped; a repeated KeyCode would make ToDictionary
                // throw.
                var activeKeys = swEffectVM.SelectedKeys
                    .Where(k => k.Key != null)
                    .ToDictionary(k => k.Key!.KeyCode, k => k.Value);

                foreach (var item in PreviewConfig.KeyLayouts!)
                {
                    if (item.Context is LightKeyCode keyCode)
                    {
                        // A layout key missing from the map gets TryGetValue's default, false:
                        // with A=true and B=false selected, key C shows as inactive.
                        activeKeys.TryGetValue(keyCode.KeyCode, out var state);
                        item.IsActive = state;
                    }
                }
            }
        }
        else
        {
            EffectParamView = null;
            PreviewConfig.EditedMode = false;
        }
    }

    public LightsEditViewModel()
    {
        // Sample data for the designer only; the service lookup below runs in both modes.
        if (Design.IsDesignMode)
        {
            BaseId = 7799076ul;
            Preset = new()
            {
                Effects = new()
                {
                    new()
                    {
                        IconPath = EffectType.Solid.GetSvgPath(),
                        Name = EffectType.Solid.GetSWEffectName()
                    },
                    new()
                    {
                        IconPath = EffectType.Breathing.GetSvgPath(),
                        Name = EffectType.Breathing.GetSWEffectName()
                    },
                },
            };
        }
        _lightEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, LightEngineManager>();

    }
    #region 命令
    [RelayCommand]
    public void EnableEffectLibrary()
    {
        PreviewConfig.EditedMode = false;
        if (PreviewConfig is not null && PreviewConfig.KeyLayouts is not null)
        {
            // The library view is built only when the preview has key layouts to show.
            EffectLibraryView = LightEffectLibViewModel.Create(BaseId);
        }
    }

    [RelayCommand]
    public void PreviousView(string? param)
    {
        PreviewConfig.EditedMode = false;
        // After this, key toggles in the preview no longer reach the effect.
        PreviewConfig.SelectionStateChanged -= PreviewConfig_SelectionStateChanged;

        var msg = new SaveOrCancelPresetMessage();
        // Only "Primary" saves; any other value, null included, sends a cancel with no preset.
        if (param == "Primary")
        {
            if (Preset is not null)
            {
                Preset.Name = PresetName ?? Resources.UntitlePresetTitle;
            }

            msg.Preset = Preset;
            msg.IsSaveClick = true;
        }
        else
        {
            msg.Preset = null;
            msg.IsSaveClick = false;
        }

        WeakReferenceMessenger.Default.Send(msg, BaseId);

    }

    [RelayCommand]
    public void DeleteEffect(ListItemInfo targetItem)
    {
        // The first other effect becomes current, or null if this was the only one, which clears
        // the parameter view.
        if (CurrentEffect == targetItem)
        {
            var fallback = Preset.Effects.FirstOrDefault(x => x != targetItem);
            CurrentEffect = fallback;
        }

        // The index is read before removal because the service addresses effects by position;
        // later effects then shift down by one.
        var getIndex = Preset.Effects.IndexOf(targetItem);
        if (getIndex >= 0)
        {
            _lightEngineManager.RemoveEffectToService(BaseId, (ulong)getIndex);
            Preset.Effects.Remove(targetItem);
        }
    }

    #endregion
    protected override void OnActivated()
    {
        base.OnActivated();

        // Effects are inserted at index 0, which shifts every position, so the whole list is sent
        // again rather than a single insert.
        WeakReferenceMessenger.Default.Register<AddEffectMessage, ulong>(this, BaseId, (r, addEffectMessage) =>
        {
            // An item with no Content (a type with no software screen) stays out of the preset.
            if (addEffectMessage.EffectItem?.Content is not null)
            {
                Preset.Effects.Insert(0, addEffectMessage.EffectItem);
                CurrentEffect = addEffectMessage.EffectItem;
            };

            #region 通知LE需要同步灯效参数到固件
            // Only contents implementing IFlatBufferEffect are sent; the list is sent even when
            // the incoming item was rejected.
            var effectList = Preset
                .Effects.Select(x => x.Content)
                .OfType<IFlatBufferEffect>()
                .ToList();

            _lightEngineManager.ReplaceAllEffectsToService(BaseId, effectList);
            #endregion

            // Returns the preview to edit mode and closes the library.
            PreviewConfig.EditedMode = true;
            EffectLibraryView = null;
        });

        // 灯效参数被修改
        WeakReferenceMessenger.Default.Register<EditEffectMessage, ulong>(this, BaseId, (r, editEffectMsg) =>
        {
            if (editEffectMsg.EffectViewModel is IFlatBufferEffect flatBufferEffect)
            {
                // The edited effect is found by reference equality of its view model, then updated
                // at its list position.
                var target = Preset.Effects.FirstOrDefault(x => x.Content == editEffectMsg.EffectViewModel);
                if (target is not null)
                {
                    var getIndex = Preset.Effects.IndexOf(target);
                    _lightEngineManager.UpdateEffectToService(BaseId, (ulong)getIndex, flatBufferEffect);
                }
            }
        });

    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        // Unregisters with the same BaseId token used for registration.
        WeakReferenceMessenger.Default.Unregister<AddEffectMessage, ulong>(this, BaseId);
        WeakReferenceMessenger.Default.Unregister<EditEffectMessage, ulong>(this, BaseId);
    }

    private void PreviewConfig_SelectionStateChanged(ObservableCollection<(object Key, bool IsSelectionState)> keySelectionStates)
    {
        if (CurrentEffect is not null)
        {
            if (CurrentEffect.Content is SWEffectViewModelBase swEffect)
            {
                // The map from key code to the effect's own key object lets the existing
                // dictionary entries be updated. Preview keys the effect does not already list are
                // ignored.
                var lightKeysMap = swEffect
                    .SelectedKeys.ToDictionary(x => x.Key.KeyCode, x => x.Key);

                foreach (var (context, state) in keySelectionStates)
                {
                    if (context is LightKeyCode lightKeyCode &&
                        lightKeysMap.TryGetValue(lightKeyCode.KeyCode, out var originalKey))
                    {
                        swEffect.SelectedKeys[originalKey] = state;
                    }
                }

                if (swEffect is IFlatBufferEffect flatBufferEffect)
                {
                    var getIndex = Preset.Effects.IndexOf(CurrentEffect);
                    // The whole effect is resent at its current position after its selection
                    // changes.
                    _lightEngineManager.UpdateEffectToService(BaseId, (ulong)getIndex, flatBufferEffect);
                }
            }

        }
    }

    internal static LightsEditViewModel? Create(ulong baseId, LightPreset? preset)
    {
        // Asks whoever answers for this baseId, normally the device preview, for its preview
        // config.
        var response = WeakReferenceMessenger.Default.Send<LightPreviewConfigMessage, ulong>(new(), baseId);

        if (response.HasReceivedResponse)
        {
            var config = response.Response;

            // A new preset starts untitled with no effects and no current effect.
            if (preset is null) return new()
            {
                BaseId = baseId,
                PreviewConfig = config,
                Preset = new()
                {
                    Name = Resources.UntitlePresetTitle
                },
                PresetName = Resources.UntitlePresetTitle,
            };

            var clonedPreset = preset.DeepClone();
            return new()
            {
                BaseId = baseId,
                PreviewConfig = config,
                Preset = clonedPreset,
                PresetName = preset.Name,
                CurrentEffect = clonedPreset.Effects.Count > 0 ? clonedPreset.Effects[0] : null,
            };
        }
        // No preview answered for this baseId, so no editor is built.
        return null;
    }
}
