/*
 * Describes a model's lighting: the layout image and lit regions for each region, the software
 * effects it offers, and optional hardware effects, each with its own HWEffectConfiguration entry.
 * A model that leaves these members out gets no hardware effects, no preset-mode reading and a
 * three-row preview grid.
 */
using System.Collections.ObjectModel;
using Avalonia.Controls;
using Avalonia.Media.Imaging;
using CommunicationHub;
using BELDATIX.Common.Lights;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.ViewModels.Effects.Hardware;

namespace BELDATIX.Configurations;


public interface  ILightConfiguration
{
    bool EnableBlurKeys { get; }

    Bitmap GetLightLayoutImage(CountryCode countryCode, SKUColor skuColor);
    ObservableCollection<LightElement> GetLightKeyLayout(CountryCode countryCode);
    ObservableCollection<EffectType> GetSupportSWEffects();
    /// <summary>
    /// A device that runs no effects of its own offers none; one that does lists them here and
    /// gives each an entry in GetSupportHWEffectConfigurations.
    /// </summary>
    ObservableCollection<EffectType> GetSupportHWEffects() => [];
    Dictionary<EffectType, HWEffectConfiguration> GetSupportHWEffectConfigurations() => new();

    bool IsSupportGetPresetMode => false;
    /// <summary>
    /// Each read builds a new collection: a fixed 32 px top row, a fixed 360 px bottom row, and a
    /// star row that takes the rest.
    /// </summary>
    ObservableCollection<RowDefinition> PreviewRowDefinitions => new()
    {
        new RowDefinition(32, GridUnitType.Pixel),
        new RowDefinition(1, GridUnitType.Star),
        new RowDefinition(360, GridUnitType.Pixel)                                 
    };
    
    /// <summary>
    /// The field initializers run only through new(); default(HWEffectConfiguration) leaves every
    /// flag false and every other field at its zero value.
    /// </summary>
    public struct HWEffectConfiguration()
    {
        public bool IsSupportColorChanged = false;
        public bool IsSupportDirectionChanged = false;
        public bool IsSupportSpeedChanged = false;

        public List<LightingPresetDirection>? SupportedDirections = null;
        public DurationRange DurationRange = new (8,500);
    }
}
