/*
 * Maps each EffectType to an icon resource path, a display label and an effect view model, then
 * builds the software and hardware effect lists as ObservableCollection<ListItemInfo>.
 * CreateSWEffectItems calls GetSvgPath, GetSWEffectName and GetSWViewModel for each type, and
 * gives each one a key-selection dictionary from CreateLightKeyCodeDic. CreateHWEffectItems calls
 * GetSvgPath, GetHWEffectName and GetHWViewModel, and passes every item the same effectConfs. The
 * icon and name lookups throw ArgumentOutOfRangeException for an unlisted type, but the view-model
 * lookups return null. So a type must be listed in the icon and name switches for its side, or
 * building the list fails; a listed type with no view model yields an item with null Content.
 */
using Avalonia.Controls;
using BELDATIX.Assets.Languages;
using BELDATIX.Common.Items;
using BELDATIX.Common.Lights;
using BELDATIX.Configurations;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.ViewModels.Effects.Hardware;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BELDATIX.Extensions;

internal static class EffectTypeExtension
{
    /// <summary>
    /// Some effects share icons. SpectrumWave and Wave both use the wave icon, VUMeter uses the
    /// sunrise icon and MirrorWave uses the swipe icon. A new enum member needs a case here before
    /// it reaches either list builder, because the default arm throws.
    /// </summary>
    internal static string GetSvgPath(this EffectType effectType)
    {
        return effectType switch
        {
            EffectType.Alternating => "avares://BELDATIX/Assets/Icons/icon-effect-alternating.svg",
            EffectType.Breathing => "avares://BELDATIX/Assets/Icons/icon-effect-breathing.svg",
            EffectType.Confetti => "avares://BELDATIX/Assets/Icons/icon-effect-confetti.svg",
            EffectType.Solid => "avares://BELDATIX/Assets/Icons/icon-effect-solid.svg",
            EffectType.SpectrumWave => "avares://BELDATIX/Assets/Icons/icon-effect-wave.svg",
            EffectType.Sunrise => "avares://BELDATIX/Assets/Icons/icon-effect-sunrise.svg",
            EffectType.Swipe => "avares://BELDATIX/Assets/Icons/icon-effect-swipe.svg",
            EffectType.Explosion => "avares://BELDATIX/Assets/Icons/icon-effect-explosion.svg",
            EffectType.Flame => "avares://BELDATIX/Assets/Icons/icon-effect-flame.svg",
            EffectType.Twilight => "avares://BELDATIX/Assets/Icons/icon-effect-twilight.svg",
            EffectType.Wave => "avares://BELDATIX/Assets/Icons/icon-effect-wave.svg",
            EffectType.AIImage => "avares://BELDATIX/Assets/Icons/icon-effect-ai-image.svg",
            EffectType.VUMeter => "avares://BELDATIX/Assets/Icons/icon-effect-sunrise.svg",
            EffectType.MirrorWave => "avares://BELDATIX/Assets/Icons/icon-effect-swipe.svg",
            // The further effect types that the device configurations offer have no icon of their own:
            // they show the lights icon.
            EffectType.AllUp or EffectType.Blinking or EffectType.Breathing7 or EffectType.Brightness or
            EffectType.Candle or EffectType.Colorful or EffectType.CountDown or EffectType.Cycle or
            EffectType.DOUBLE_COLOR_BREATHING or EffectType.Disco or EffectType.Draw or EffectType.Effect or
            EffectType.Flash or EffectType.Flight or EffectType.Flow or EffectType.Frequency or
            EffectType.GMResponsive or EffectType.Gilead or EffectType.Glow or EffectType.Graffiti or
            EffectType.HYPERION_BACKGROUND or EffectType.Heartbeat or EffectType.InstantStatic or
            EffectType.LED_EFFECT_TYPE_AUDIO_VISUALIZER_ENERGY_BETR_BREATHE or
            EffectType.LED_EFFECT_TYPE_AUDIO_VISUALIZER_ENERGY_BETR_STATIC or
            EffectType.LED_EFFECT_TYPE_AUDIO_VISUALIZER_ENERGY_BETR_ZOOM_OUT or EffectType.LineWave or
            EffectType.Meteor or EffectType.Morph or EffectType.MotionSync or EffectType.MusicBar or
            EffectType.MusicFlux or EffectType.MusicPulse or EffectType.MusicShine or EffectType.Neon or
            EffectType.Notice or EffectType.Off or EffectType.Perlin or EffectType.PowerOnReturn or
            EffectType.Progressives or EffectType.RAINBOW_RIPPLE or EffectType.REACTIVE_MIX or EffectType.Rain or
            EffectType.Rainbow or EffectType.Reactive or EffectType.Ripple or EffectType.RippleVertical or
            EffectType.Ripple_With_Key or EffectType.Rolling or EffectType.Shining or EffectType.SineWave or
            EffectType.Snow or EffectType.Sonar or EffectType.SpecificBreathing or EffectType.Spray or
            EffectType.Starlight or EffectType.TRI_COLOR_BREATHING or EffectType.Thunder or
            EffectType.TickingBomb or EffectType.Tide or EffectType.UserDefined or EffectType.Vortex or
            EffectType.Wheel or EffectType.EFFECT_ID_KM_LIGHT_SPEED_BLUE or EffectType.EFFECT_ID_KM_LIGHT_RUNNING_WATER
                => "avares://BELDATIX/Assets/Icons/icon-device-config-lights.svg",
            _ => throw new ArgumentOutOfRangeException(nameof(effectType), $"No SVG path defined for {effectType}")
        };
    }

    /// <summary>
    /// Labels for software effects. SpectrumWave shows as calming waves, Twilight as twinkle and
    /// Wave as surging waves. VUMeter and MirrorWave are not listed and throw, so they must never
    /// reach the software list.
    /// </summary>
    internal static string GetSWEffectName(this EffectType effectType)
    {
        // Unlike GetSvgPath, this switch does not list EFFECT_ID_KM_LIGHT_SPEED_BLUE or
        // EFFECT_ID_KM_LIGHT_RUNNING_WATER, so those two throw here even though they have an icon.
        // The fallback arm shows the raw enum name, for example TRI_COLOR_BREATHING is shown as
        // "TRI_COLOR_BREATHING". Explosion and Flame get labels here, but GetSWViewModel builds no
        // view model for them.
        return effectType switch
        {
            EffectType.Alternating => Resources.Alternating,
            EffectType.Breathing => Resources.Breathing,
            EffectType.Confetti => Resources.Confetti,
            EffectType.Solid => Resources.Solid,
            EffectType.SpectrumWave => Resources.CalmingWaves,
            EffectType.Sunrise => Resources.Sunrise,
            EffectType.Swipe => Resources.Swipe,
            EffectType.Explosion => Resources.Explosion,
            EffectType.Flame => Resources.Flame,
            EffectType.Twilight => Resources.Twinkle,
            EffectType.Wave => Resources.SurgingWaves,
            EffectType.AIImage => Resources.AIImage,
            // The further effect types that the device configurations offer have no localized label:
            // they show their type name.
            EffectType.AllUp or EffectType.Blinking or EffectType.Breathing7 or EffectType.Brightness or
            EffectType.Candle or EffectType.Colorful or EffectType.CountDown or EffectType.Cycle or
            EffectType.DOUBLE_COLOR_BREATHING or EffectType.Disco or EffectType.Draw or EffectType.Effect or
            EffectType.Flash or EffectType.Flight or EffectType.Flow or EffectType.Frequency or
            EffectType.GMResponsive or EffectType.Gilead or EffectType.Glow or EffectType.Graffiti or
            EffectType.HYPERION_BACKGROUND or EffectType.Heartbeat or EffectType.InstantStatic or
            EffectType.LED_EFFECT_TYPE_AUDIO_VISUALIZER_ENERGY_BETR_BREATHE or
            EffectType.LED_EFFECT_TYPE_AUDIO_VISUALIZER_ENERGY_BETR_STATIC or
            EffectType.LED_EFFECT_TYPE_AUDIO_VISUALIZER_ENERGY_BETR_ZOOM_OUT or EffectType.LineWave or
            EffectType.Meteor or EffectType.Morph or EffectType.MotionSync or EffectType.MusicBar or
            EffectType.MusicFlux or EffectType.MusicPulse or EffectType.MusicShine or EffectType.Neon or
            EffectType.Notice or EffectType.Off or EffectType.Perlin or EffectType.PowerOnReturn or
            EffectType.Progressives or EffectType.RAINBOW_RIPPLE or EffectType.REACTIVE_MIX or EffectType.Rain or
            EffectType.Rainbow or EffectType.Reactive or EffectType.Ripple or EffectType.RippleVertical or
            EffectType.Ripple_With_Key or EffectType.Rolling or EffectType.Shining or EffectType.SineWave or
            EffectType.Snow or EffectType.Sonar or EffectType.SpecificBreathing or EffectType.Spray or
            EffectType.Starlight or EffectType.TRI_COLOR_BREATHING or EffectType.Thunder or
            EffectType.TickingBomb or EffectType.Tide or EffectType.UserDefined or EffectType.Vortex or
            EffectType.Wheel
                => effectType.ToString(),
            _ => throw new ArgumentOutOfRangeException(nameof(effectType), $"No name defined for {effectType}")
        };
    }

    /// <summary>
    /// Only seven effects get a real label, plus eight that fall back to their raw enum name.
    /// Cycle, VUMeter and MirrorWave use fixed English text; the others with real labels use
    /// resource strings. Software-only types such as Confetti, Sunrise or Swipe throw here, so they
    /// must not be passed to CreateHWEffectItems.
    /// </summary>
    internal static string GetHWEffectName(this EffectType effectType)
    {
        return effectType switch
        {
            EffectType.Alternating => Resources.Alternating,
            EffectType.Breathing => Resources.Breathing,
            EffectType.Solid => Resources.Solid,
            EffectType.Cycle => "Cycle",
            EffectType.Wave => Resources.SurgingWaves,
            EffectType.VUMeter => "VU Meter",
            EffectType.MirrorWave => "Mirror Wave",
            // The further hardware effects that the device configurations offer show their type name.
            EffectType.Off or EffectType.Flash or EffectType.Sonar or EffectType.Rain or EffectType.TRI_COLOR_BREATHING or
            EffectType.RAINBOW_RIPPLE or EffectType.EFFECT_ID_KM_LIGHT_SPEED_BLUE or EffectType.EFFECT_ID_KM_LIGHT_RUNNING_WATER
                => effectType.ToString(),
            _ => throw new ArgumentOutOfRangeException(nameof(effectType), $"No name defined for {effectType}")
        };
    }

    /// <summary>
    /// Each arm creates a software view model and hands it the caller's selectedKeys dictionary and
    /// baseId. The software types are written with their full namespace because the same
    /// unqualified names in this file resolve to the hardware view models imported above. Every
    /// other type, including Explosion and Flame, returns null.
    /// </summary>
    internal static object? GetSWViewModel(this EffectType effectType,
        Dictionary<LightKeyCode, bool> selectedKeys, ulong baseId)
    {
        return effectType switch
        {
            EffectType.Alternating => new ViewModels.Effects.Software.AlternatingViewModel { SelectedKeys = selectedKeys, BaseId = baseId },
            EffectType.Breathing => new ViewModels.Effects.Software.BreathingViewModel { SelectedKeys = selectedKeys, BaseId = baseId },
            EffectType.Confetti => new ViewModels.Effects.Software.ConfettiViewModel { SelectedKeys = selectedKeys, BaseId = baseId },
            EffectType.Solid => new ViewModels.Effects.Software.SolidViewModel { SelectedKeys = selectedKeys, BaseId = baseId },
            EffectType.SpectrumWave => new ViewModels.Effects.Software.SpectrumWaveViewModel { SelectedKeys = selectedKeys, BaseId = baseId },
            EffectType.Sunrise => new ViewModels.Effects.Software.SunriseViewModel { SelectedKeys = selectedKeys, BaseId = baseId },
            EffectType.Swipe => new ViewModels.Effects.Software.SwipeViewModel { SelectedKeys = selectedKeys, BaseId = baseId },
            EffectType.Twilight => new ViewModels.Effects.Software.TwilightViewModel { SelectedKeys = selectedKeys, BaseId = baseId },
            EffectType.Wave => new ViewModels.Effects.Software.WaveViewModel { SelectedKeys = selectedKeys, BaseId = baseId },
            EffectType.AIImage => new ViewModels.Effects.Software.AIImageViewModel { SelectedKeys = selectedKeys, BaseId = baseId },
            _ => null
        };
    }

    /// <summary>
    /// Each arm calls the hardware view model's static Create with baseId and the whole effectConfs
    /// dictionary rather than a single entry. The eight types that GetHWEffectName names by raw
    /// enum name have no arm here, so they return null and their list items get null Content.
    /// </summary>
    internal static object? GetHWViewModel(this EffectType effectType,
        ulong baseId, Dictionary<EffectType, ILightConfiguration.HWEffectConfiguration>
            effectConfs)
    {
        return effectType switch
        {
            EffectType.Alternating => AlternatingViewModel.Create(baseId, effectConfs),
            EffectType.Breathing => BreathingViewModel.Create(baseId, effectConfs),
            EffectType.Solid => SolidViewModel.Create(baseId, effectConfs),
            EffectType.Cycle => CycleViewModel.Create(baseId, effectConfs),
            EffectType.Wave => WaveViewModel.Create(baseId, effectConfs),
            EffectType.VUMeter => VUMeterViewModel.Create(baseId, effectConfs),
            EffectType.MirrorWave => MirrorWaveViewModel.Create(baseId, effectConfs),
            _ => null
        };
    }

    /// <summary>
    /// Items keep the order of effectTypes, and an empty list gives an empty collection. Every item
    /// gets the same baseId. An exception from the icon or name lookup propagates out, and the
    /// collection built so far is discarded.
    /// </summary>
    internal static ObservableCollection<ListItemInfo> CreateSWEffectItems(this IReadOnlyList<EffectType> effectTypes, ObservableCollection<LightElement> keyLayouts, ulong baseId)
    {
        var effectItems = new ObservableCollection<ListItemInfo>();
        

        foreach (EffectType effectType in effectTypes)
        {
            // The dictionary is rebuilt on every pass, so each effect gets its own dictionary
            // instance and starts with all keys selected.
            Dictionary<LightKeyCode, bool> selectedKeys = keyLayouts.CreateLightKeyCodeDic();
            ListItemInfo effect = new ListItemInfo()
            {
                IconPath = GetSvgPath(effectType),
                Name = GetSWEffectName(effectType),
                Content = GetSWViewModel(effectType, selectedKeys, baseId)
            };
            effectItems.Add(effect);
        }

        return effectItems;
    }
        
    /// <summary>
    /// Every item receives the same baseId and the same effectConfs dictionary instance. Each type
    /// in effectTypes must be listed in both GetSvgPath and GetHWEffectName, or the method throws
    /// before returning any list.
    /// </summary>
    internal static ObservableCollection<ListItemInfo> CreateHWEffectItems(this IReadOnlyList<EffectType> effectTypes, ulong baseId, Dictionary<EffectType, ILightConfiguration.HWEffectConfiguration> effectConfs)
    {
        var effectItems = new ObservableCollection<ListItemInfo>();

        foreach (EffectType effectType in effectTypes)
        {
            ListItemInfo effect = new ListItemInfo()
            {
                IconPath = GetSvgPath(effectType),
                Name = GetHWEffectName(effectType),
                Content = GetHWViewModel(effectType, baseId, effectConfs)
            };
            effectItems.Add(effect);
        }

        return effectItems;
    }       
    
    /// <summary>
    /// Builds the key-selection map with every key set to true. For example, three layout elements,
    /// two whose Context is a LightKeyCode and one whose Context is something else, give two
    /// entries, both true. Dictionary.Add throws ArgumentException if two elements carry keys that
    /// are equal under the dictionary's equality.
    /// </summary>
    public static Dictionary<LightKeyCode, bool> CreateLightKeyCodeDic(this ObservableCollection<LightElement> keyLayouts)
    {
        Dictionary<LightKeyCode, bool> selectedKeys = new Dictionary<LightKeyCode, bool>();
        foreach (LightElement keyLayout in keyLayouts)
        {
            // The as cast yields null instead of throwing, so an element with a null Context or a
            // non-key Context is skipped.
            LightKeyCode? keyCode = keyLayout.Context as LightKeyCode;
            if (keyCode != null)
            {
                selectedKeys.Add(keyCode, true);
            }
        }

        return selectedKeys;
    }
}
