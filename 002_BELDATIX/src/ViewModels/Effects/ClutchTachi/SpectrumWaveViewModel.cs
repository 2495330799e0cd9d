/*
 * Maps a gradient of up to three stops and an inverted speed scale to a spectrum wave
 * GIPLightEffect, and maps them back in Load. Stop edits made in the gradient editor reach the
 * base edit message through GradientEditorPropertyChangedCommand, because those edits change stops
 * in place and do not replace GradientCurrentColor.
 */
using Avalonia.Media;
using CommunityToolkit.Mvvm.Input;
using BELDATIX.Common.Lights;
using BELDATIX.Platform.Services.Gamepad;
using BELDATIX.Controls.Colors;
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;

namespace BELDATIX.ViewModels.Effects.ClutchTachi;

public partial class SpectrumWaveViewModel : ClutchTachiEffectViewModelBase
{
    public override EffectType EffectType => EffectType.SpectrumWave;

    public SpectrumWaveViewModel() : base()
    {
        // Cloning keeps edits from changing the template entry in GradientColors.
        GradientCurrentColor = GradientColors.First().Clone();
        DirectionIsEnabled = false;
    }

    public override GIPLightEffect ToGIPLightEffect()
    {
        // The device speed byte is inverted and runs from 8 to 124. A speed of 100% gives 8, 0%
        // gives 124, and 50% gives (1-0.5)*116+8 = 66.
        GIPLightEffect lightEffect = new()
        {
            Mode = GIPLightEffectMode.Wave,
            Speed = (byte)(((1 - (SpeedPercentage / 100)) * 116) + 8),
            ColorType = GIPLightColorType.Spectrum,
        };

        lightEffect.Colors[0] = GradientCurrentColor.Colors[0].Color;
        // Stop 0 is always read. Stops 1 and 2 are copied only if they exist.
        if (GradientCurrentColor.Colors.Count > 1) {
            lightEffect.Colors[1] = GradientCurrentColor.Colors[1].Color;
        }
        if (GradientCurrentColor.Colors.Count > 2) {
            lightEffect.Colors[2] = GradientCurrentColor.Colors[2].Color;
        }

        return lightEffect;
    }

    public override void Load(GIPLightEffect effect)
    {
        Int32 delta = 0;
        // The device speed is clamped to the range 8 to 124 by turning it into a delta from 0 to
        // 116. For example, a speed of 66 gives a delta of 58, and 200 gives 116, which becomes
        // 0%.
        if (effect.Speed > 8) {
            delta = effect.Speed - 8;
        }
        if (delta > 116) {
            delta = 116;
        }

        _ignorePropertyChangeNotifications = true;
        // All three stops are written in place with no count check, so the current gradient needs
        // three stops. The default gradient has exactly three.
        GradientCurrentColor.Colors[0].Color = effect.Colors[0];
        GradientCurrentColor.Colors[1].Color = effect.Colors[1];
        GradientCurrentColor.Colors[2].Color = effect.Colors[2];
        // The cast truncates the result. A delta of 57 gives 50.86, which becomes 50.
        SpeedPercentage = (Int32)((116 - delta) / (double)116 * 100);
        _ignorePropertyChangeNotifications = false;
    }

    [ObservableProperty]
    private ObservableCollection<ColorItem> _gradientColors = new()
    {
        new(ColorType.Gradient, new ObservableCollection<ColorStop>(){ new() { Color = Color.FromRgb(255, 0, 0), Position = 0.0 }, new() { Color = Color.FromRgb(109, 212, 0), Position = 0.50 }, new() { Color = Color.FromRgb(182, 32, 224), Position = 1.00 } }),
    };

    [ObservableProperty]
    private ColorItem _gradientCurrentColor;

    partial void OnGradientCurrentColorChanged(ColorItem value)
    {
        RequestEditEffectMessage();
    }

    [ObservableProperty]
    private bool _directionIsEnabled;

    /// <summary>
    /// The stop argument is not used. Any stop edit sends the whole effect again.
    /// </summary>
    [RelayCommand]
    public void GradientEditorPropertyChanged(ColorStop colorStop)
    {
        RequestEditEffectMessage();
    }
}
