using CommunicationHub;
using BELDATIX.Common.Lights;
using BELDATIX.Platform.Services.Gamepad;

namespace BELDATIX.ViewModels.Effects.ClutchTachi;

public class BreathingViewModel : ClutchTachiEffectViewModelBase
{
    // Device speed bytes: BriSpeedMin is the fastest breathing, BriSpeedMax the slowest.
    private const int BriSpeedMin = 8;
    private const int BriSpeedMax = 124;

    public override EffectType EffectType => EffectType.Breathing;

    public override GIPLightEffect ToGIPLightEffect()
    {
        // Speed → GIP: percentage to byte (speed 0=slowest, 100=fastest)
        var gipSpeed = (byte)((1 - SpeedPercentage / 100.0) * (BriSpeedMax - BriSpeedMin) + BriSpeedMin);

        var gipLightEffect = new GIPLightEffect
        {
            Mode = GIPLightEffectMode.Breathe,
            Speed = gipSpeed,
            ColorType = GIPLightColorType.Color1
        };

        gipLightEffect.Colors[0] = PaletteCurrentColor.SolidColor;

        return gipLightEffect;
    }

    public override void Load(GIPLightEffect effect)
    {
        // GIP → ViewModel: speed byte back to percentage
        var speedValue = 0;
        // Clamps the byte into the min-to-max span, so values below the minimum read as the
        // fastest and values above the maximum as the slowest.
        if (effect.Speed > BriSpeedMin)
        {
            speedValue = effect.Speed - BriSpeedMin;
        }

        if (speedValue > (BriSpeedMax - BriSpeedMin))
        {
            speedValue = BriSpeedMax - BriSpeedMin;
        }

        // Suppresses change notifications while loading, so restoring device state does not echo
        // back as a new effect.
        _ignorePropertyChangeNotifications = true;

        PaletteCurrentColor.SolidColor = effect.Colors[0];

        // Speed → slider is a percentage; gamepad speed is a byte (8–124)
        SpeedPercentage = (int)((BriSpeedMax - BriSpeedMin - speedValue) / (double)(BriSpeedMax - BriSpeedMin) * 100);

        _ignorePropertyChangeNotifications = false;
    }
}
