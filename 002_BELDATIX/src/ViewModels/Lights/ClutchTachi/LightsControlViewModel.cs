/*
 * Lighting tab for one device: it exposes a brightness value and four effects (solid, breathing,
 * wave, spectrum wave) and keeps both in step with the device profile from the gamepad service.
 * Activation reads the profile, loads brightness, rebuilds the effect list, subscribes to
 * profile-change and effect-edit messages on the BaseId channel, and selects the effect that
 * matches the profile. User changes to Brightness or CurrentEffect are sent to the device. Changes
 * that come from the device are made with _updatingFromDevice set, so the change handlers don't
 * send them back. Deactivation unsubscribes and drops the cached profile.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Common.Items;
using BELDATIX.Common.Lights;
using BELDATIX.Configurations.Gamepads;
using BELDATIX.Extensions;
using BELDATIX.Messages.Lights;
using BELDATIX.Platform.Services.Gamepad;
using BELDATIX.ViewModels.Effects.ClutchTachi;
using Splat;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Lights.ClutchTachi;

internal partial class LightsControlViewModel : ObservableRecipient, IDeviceTabViewModel
{
    /// <summary>
    /// Fixed size bounds for the tab's host: width may range from 816 to 860, and height is fixed
    /// at 296.
    /// </summary>
    public Size MinSize => new Size(816, 296);
    public Size MaxSize => new Size(860, 296);

    [ObservableProperty] private bool _isLightsOn = true;

    [ObservableProperty] private int _brightness = 100;

    [ObservableProperty] private ulong _baseId;

    [ObservableProperty] private object _effectSettings;

    [ObservableProperty] private ObservableCollection<ListItemInfo> _effects = new();

    [ObservableProperty] private ListItemInfo _currentEffect;

    /// <summary>
    /// Cached profile read by UpdateEffect and UpdateEffectSettings; it is null outside activation.
    /// </summary>
    private GIPDeviceProfile _deviceProfile = null;

    private bool _updatingFromDevice = false; // guard to prevent feedback loop

    public LightsControlViewModel()
    {
    }

    /// <summary>
    /// A new collection is built on each activation, and each entry's effect view model copies
    /// BaseId, so BaseId must be set before activation.
    /// </summary>
    private void SetupEffects()
    {
        var svgEffect = EffectType.Solid;
        var centerConfig = new ClutchTachiConfiguration();
        var keyCodeDictionary = centerConfig.GetLightKeyLayout(default(CommunicationHub.CountryCode)).CreateLightKeyCodeDic();

        var effectListInfo = new ObservableCollection<ListItemInfo>();

        var fnEffect = new ListItemInfo()
        {
            IconPath = svgEffect.GetSvgPath(),
            Name = svgEffect.GetSWEffectName(),
            Content = new SolidViewModel() { BaseId = this.BaseId }
        };
        effectListInfo.Add(fnEffect);

        svgEffect = EffectType.Breathing;
        fnEffect = new ListItemInfo()
        {
            IconPath = svgEffect.GetSvgPath(),
            Name = svgEffect.GetSWEffectName(),
            Content = new BreathingViewModel() { BaseId = this.BaseId }
        };
        effectListInfo.Add(fnEffect);

        svgEffect = EffectType.Wave;
        fnEffect = new ListItemInfo()
        {
            IconPath = svgEffect.GetSvgPath(),
            Name = svgEffect.GetSWEffectName(),
            Content = new WaveViewModel() { BaseId = this.BaseId}
        };
        effectListInfo.Add(fnEffect);

        svgEffect = EffectType.SpectrumWave;
        fnEffect = new ListItemInfo()
        {
            IconPath = svgEffect.GetSvgPath(),
            Name = svgEffect.GetSWEffectName(),
            Content = new SpectrumWaveViewModel() { BaseId = this.BaseId }
        };
        effectListInfo.Add(fnEffect);
        // Assigning the whole collection raises one property change instead of one per added
        // entry.
        Effects = effectListInfo;
    }

    protected override void OnActivated()
    {
        base.OnActivated();

        // With no service or no profile, _deviceProfile is null and UpdateEffect below does
        // nothing.
        GIPDeviceProfile? deviceProfile = Splat.AppLocator.Current.GetService<IGIPService>()
            ?.GetCurrentDeviceProfile(BaseId);
        _deviceProfile = deviceProfile;
        _updatingFromDevice = true;
        // Brightness is set under the guard so OnBrightnessChanged only updates the light engine
        // instead of sending a change command. Without a profile it keeps its value.
        if (deviceProfile != null)
        {
            Brightness = deviceProfile.Brightness;
        }
        _updatingFromDevice = false;

        // This must run before the final UpdateEffect, which searches Effects for the entry to
        // select.
        SetupEffects();

        // The BaseId token means only messages for this device reach these handlers.
        WeakReferenceMessenger.Default.Register<ValueChangedMessage<GIPDeviceProfile>, ulong>(this, BaseId,
            (resp, msg) =>
            {
                if (msg.Value.IsLightEffectUpdated)
                {
                    // Device updates can arrive off the UI thread, so bound properties are only
                    // changed on it. The message's profile holds the new effect.
                    CommonUtils.RunOnUIThread(() => { _deviceProfile = msg.Value; UpdateEffect(); });
                }

                if (msg.Value.IsBrightnessUpdated)
                {
                    CommonUtils.RunOnUIThread(() =>
                    {
                        // Brightness is re-read from the service's current profile rather than
                        // taken from the message.
                        IGIPService? giPService = Splat.AppLocator.Current.GetService<IGIPService>();
                        _deviceProfile = giPService?.GetCurrentDeviceProfile(BaseId);
                        _updatingFromDevice = true;
                        if (_deviceProfile != null)
                        {
                            Brightness = _deviceProfile.Brightness;
                        }

                        _updatingFromDevice = false;
                    });
                }
            });

        WeakReferenceMessenger.Default.Register<EditEffectMessage, ulong>(this, BaseId,
            (resp, msg) =>
            {
                // Edits from view models of any other type are ignored.
                if (msg.EffectViewModel is ClutchTachiEffectViewModelBase giplData)
                {
                    ApplyEffect(giplData);
                }
            });

        UpdateEffect();
    }

    /// <summary>
    /// Maps the profile's mode to an entry: for example ColorCycle selects the
    /// SpectrumWaveViewModel entry, and any mode not listed falls back to Solid. Settings are
    /// loaded into the view model before it becomes CurrentEffect.
    /// </summary>
    private void UpdateEffect()
    {
        var profile = _deviceProfile;
        if (profile == null)
        {
            return;
        }

        var effectViewModel = Effects?.Where(o =>
        {
            return profile.LightEffect.Mode switch
            {
                GIPLightEffectMode.Breathe => o.Content is BreathingViewModel,
                GIPLightEffectMode.Wave => o.Content is WaveViewModel,
                GIPLightEffectMode.ColorCycle => o.Content is SpectrumWaveViewModel,
                _ => o.Content is SolidViewModel
            };
        }).FirstOrDefault();

        // If no entry matched, for example because Effects is empty, this gets null and loads
        // nothing.
        UpdateEffectSettings(effectViewModel?.Content as ClutchTachiEffectViewModelBase);

        // The guard keeps OnCurrentEffectChanged from sending the device's own effect back to it.
        _updatingFromDevice = true;
        CurrentEffect = effectViewModel;
        _updatingFromDevice = false;
    }

    private void UpdateEffectSettings(ClutchTachiEffectViewModelBase viewModel)
    {
        if (viewModel == null)
        {
            return;
        }

        var effect = _deviceProfile.LightEffect;
        viewModel.Load(effect);
    }

    /// <summary>
    /// Converts the view model to a light effect and sends it; nothing happens if the service is
    /// missing or vm is null.
    /// </summary>
    private void ApplyEffect(ClutchTachiEffectViewModelBase vm)
    {
        IGIPService? giPService =
            Splat.AppLocator.Current.GetService<BELDATIX.Platform.Services.Gamepad.IGIPService>();
        if (giPService != null && vm != null)
        {
            var effects = vm.ToGIPLightEffect();
            giPService.ApplyEffects(BaseId, effects);
        }
    }

    protected override void OnDeactivated()
    {
        WeakReferenceMessenger.Default.Unregister<ValueChangedMessage<GIPDeviceProfile>, ulong>(this, BaseId);
        WeakReferenceMessenger.Default.Unregister<EditEffectMessage, ulong>(this, BaseId);
        // Cleared so a later activation starts from a freshly read profile.
        _deviceProfile = null;
        base.OnDeactivated();
    }

    internal static LightsControlViewModel Create(DeviceInformation deviceInformation)
    {
        return new LightsControlViewModel() { BaseId = deviceInformation.BaseId };
    }

    /// <summary>
    /// The generated setter calls this only when the value actually changes, so loading an
    /// identical brightness sends nothing.
    /// </summary>
    partial void OnBrightnessChanged(int value)
    {
        IGIPService? giPService =
            Splat.AppLocator.Current.GetService<BELDATIX.Platform.Services.Gamepad.IGIPService>();
        if (giPService == null)
        {
            return;
        }

        // The value is clamped before the byte cast: 130 becomes 100 and -5 becomes 0.
        byte brightness = (byte) Math.Clamp(value, 0, 100);
        if (!_updatingFromDevice)
        {
            // User change: the brightness is sent to the device as a change command.
            giPService.ChangeBrightness(BaseId, brightness);
        }
        else
        {
            // Value from the device: only the local light engine is updated.
            giPService.UpdateLightEngineBrightness(BaseId, brightness);
        }
    }

    partial void OnCurrentEffectChanged(ListItemInfo value)
    {
        // Selections made by UpdateEffect are already the device's state, so only user selections
        // are applied.
        if (_updatingFromDevice) return;
        if (value?.Content is ClutchTachiEffectViewModelBase effectViewModelBase)
        {
            ApplyEffect(effectViewModelBase);
        }
    }
}
