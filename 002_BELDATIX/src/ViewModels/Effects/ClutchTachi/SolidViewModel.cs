/*
 * Maps the current palette color to a single-color solid GIPLightEffect, and writes a loaded color
 * back into that palette entry.
 */
using BELDATIX.Common;
using BELDATIX.Common.Lights;
using BELDATIX.Controls.Colors;
using BELDATIX.Platform.Services.Gamepad;

namespace BELDATIX.ViewModels.Effects.ClutchTachi;

public class SolidViewModel : ClutchTachiEffectViewModelBase
{
    public override EffectType EffectType => EffectType.Solid;

    public SolidViewModel() : base()
    {

    }

    public override GIPLightEffect ToGIPLightEffect()
    {
        GIPLightEffect lightEffect = new()
        {
            Mode = GIPLightEffectMode.Solid,
            ColorType = GIPLightColorType.Color1,
        };

        // Only the first color slot is filled, because Color1 uses one color.
        lightEffect.Colors[0] = PaletteCurrentColor.SolidColor;

        return lightEffect;
    }

    public override void Load(GIPLightEffect effect)
    {
        _ignorePropertyChangeNotifications = true;

        // This changes the shared ColorItem in place. Setting the property to the same reference
        // would raise no change, so it is set to null first and then set back. Subscribers to
        // PaletteCurrentColorChanged see null and then the item.
        ColorItem colourItem = PaletteCurrentColor;
        colourItem.SolidColor = effect.Colors[0];
        PaletteCurrentColor = null!;
        PaletteCurrentColor = colourItem;

        _ignorePropertyChangeNotifications = false;
    }
}
