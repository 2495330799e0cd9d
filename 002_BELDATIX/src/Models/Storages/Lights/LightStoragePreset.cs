/*
 * Saved lighting preset: a fresh Guid for each instance, a default name from the Resources string
 * table, and its list of software effect view models.
 */
using System;
using System.Collections.ObjectModel;
using BELDATIX.Assets.Languages;
using BELDATIX.ViewModels.Effects.Software;

namespace BELDATIX.Models.Storages.Lights
{
    public class LightStoragePreset
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string PresetName { get; set; } = Resources.UntitlePresetTitle;
        public ObservableCollection<SWEffectViewModelBase> StorageEffects { get; set; } = [];
    }
}
