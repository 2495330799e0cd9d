/*
 * Holds a device's saved lighting state: a list of presets, each with a stack of software effect
 * view models, plus an on/off flag, a global brightness, per-mode hardware-effect colors and the
 * selected preset index. Init builds default presets from the device's key layout. Mice whose
 * layout has at least five distinct rows get ten tuned presets, and every other device gets a
 * single Wave preset. ParseToLightPresets and ParseFromLightPresets convert between these storage
 * presets and the UI-facing LightPreset list, passing the same effect view model instances through
 * in both directions. The private factories configure effects with fixed speeds, angles and
 * colors, and the key helpers order keys by integer row (Y) and then by X to split them into
 * groups or pick subsets.
 */
using CommunicationHub;
using BELDATIX.Common.Device;
using BELDATIX.Common.Items;
using BELDATIX.Common.Lights;
using BELDATIX.Controls.Colors;
using BELDATIX.Extensions;
using BELDATIX.ViewModels;
using BELDATIX.ViewModels.Effects.Software;
using System.Collections.ObjectModel;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Models.Storages.Lights
{
    /// <summary>
    /// Before Init runs, the object holds an empty preset list, lights on, brightness 100 and
    /// SelectedIndex 0.
    /// </summary>
    public class LightStorageData : IStorage
    {
        #region Properties
        /// <summary>
        /// Init and ParseFromLightPresets both replace this collection with a new instance, so code
        /// holding the old reference will not see later presets.
        /// </summary>
        public ObservableCollection<LightStoragePreset> StoragePresets { get; set; } = new();
        public bool IsLightsOn { get; set; } = true;
        public int GlobalBrightness { get; set; } = 100;
        /// <summary>
        /// Starts empty and is not filled anywhere in this class; entries are keyed by hardware
        /// preset mode.
        /// </summary>
        public Dictionary<LightingPresetMode, ObservableCollection<ColorItem>> HWEffectPaletteColors { get; set; } = new();
        public Dictionary<LightingPresetMode, ColorItem> HWEffectColors { get; set; } = new();
        /// <summary>
        /// Index into StoragePresets; Init resets it to 0 and ParseFromLightPresets clamps it into
        /// the list's range.
        /// </summary>
        public int SelectedIndex { get; set; }
        #endregion
        public void Init(DeviceInformation deviceInfo)
        {
            // The key layout depends on both the device model and the country code, so regional
            // layouts can yield different key sets and row counts.
            var deviceLayout = DeviceModelExtension.GetDeviceLightConfiguration(deviceInfo.DeviceModel).GetLightKeyLayout(deviceInfo.CountryCode);
            var lightKeyCode = EffectTypeExtension.CreateLightKeyCodeDic(deviceLayout);
            // Rows are counted by Y truncated to an integer, so keys at Y 0.0, 0.4 and 1.0 fall
            // into rows 0, 0 and 1, giving a count of 2.
            var rowCount = lightKeyCode.Keys.Select(k => (int)k.Position.Y).Distinct().Count();

            SelectedIndex = 0;
            // Only mice with five or more rows get the tuned set, which guarantees that Rainbow
            // Road has at least as many rows as it has speed/angle entries.
            if (deviceInfo.Category == ProductCategory.Mouse && rowCount >= 5)
            {
                StoragePresets = new ObservableCollection<LightStoragePreset>
                {
                    CreateOceanPreset(lightKeyCode, deviceInfo.BaseId),
                    CreateSweetheartPreset(lightKeyCode, deviceInfo.BaseId),
                    CreateSlimePreset(lightKeyCode, deviceInfo.BaseId),
                    CreateCottonCandyPreset(lightKeyCode, deviceInfo.BaseId),
                    CreateSherbertPreset(lightKeyCode, deviceInfo.BaseId),
                    CreateGalaxyPreset(lightKeyCode, deviceInfo.BaseId),
                    CreateVillainPreset(lightKeyCode, deviceInfo.BaseId),
                    CreateBotanicalPreset(lightKeyCode, deviceInfo.BaseId),
                    CreateSpringPreset(lightKeyCode, deviceInfo.BaseId),
                    CreateRainbowRoadPreset(lightKeyCode, deviceInfo.BaseId)
                };
                // Returning here skips the single-Wave default below.
                return;
            }

            // The factory's result must be a SWEffectViewModelBase; a null or any other type stops
            // Init with an InvalidOperationException.
            var viewModel = EffectTypeExtension.GetSWViewModel(EffectType.Wave, lightKeyCode, deviceInfo.BaseId)
                as SWEffectViewModelBase
                ?? throw new InvalidOperationException("GetViewModel returned null or wrong type for EffectType.Wave");

            // The preset's Id is not assigned here, so it keeps LightStoragePreset's default.
            var defaultPreset = new LightStoragePreset
            {
                PresetName = EffectTypeExtension.GetSWEffectName(EffectType.Wave),
                StorageEffects = new ObservableCollection<SWEffectViewModelBase>
                {
                    viewModel
                }
            };

            SelectedIndex = 0;
            StoragePresets = new ObservableCollection<LightStoragePreset>
            {
                defaultPreset
            };
        }

        /// <summary>
        /// Builds one LightPreset per storage preset, in order, copying Id and name. Each effect is
        /// wrapped in a ListItemInfo whose icon and name come from its EffectType, and whose
        /// Content is the same view model object, so edits made through the UI change the stored
        /// effect.
        /// </summary>
        public ObservableCollection<LightPreset> ParseToLightPresets()
        {
            return new ObservableCollection<LightPreset>(StoragePresets.Select(storagePreset =>
                new LightPreset
                {
                    Id = storagePreset.Id,
                    Name = storagePreset.PresetName,
                    Effects = new ObservableCollection<ListItemInfo>(storagePreset.StorageEffects.Select(effect => new ListItemInfo
                    {
                        IconPath = EffectTypeExtension.GetSvgPath(effect.EffectType),
                        Name = EffectTypeExtension.GetSWEffectName(effect.EffectType),
                        Content = effect
                    }))
                })
            );
        }

        /// <summary>
        /// SelectedIndex is worked out before the presets are rebuilt. IndexOf returns -1 for a
        /// preset not in the list, and the clamp turns that into 0. An empty list gives the range
        /// [0, 0]. With three presets and the current one at index 2, the result is 2.
        /// </summary>
        public void ParseFromLightPresets(LightPreset? currentPreset, ObservableCollection<LightPreset> presets)
        {
            SelectedIndex = currentPreset is not null
                ? Math.Clamp(presets.IndexOf(currentPreset), 0, Math.Max(0, presets.Count - 1))
                : 0;
            // Both Select calls are lazy and only run when the ObservableCollection constructors
            // enumerate them. If any effect fails the cast, the exception comes before
            // StoragePresets is assigned, so the old presets stay in place while SelectedIndex has
            // already been updated.
            StoragePresets = new ObservableCollection<LightStoragePreset>(presets.Select(preset =>
                {
                    // Every ListItemInfo.Content must be a SWEffectViewModelBase, which is the
                    // type ParseToLightPresets stores there.
                    var effects = preset.Effects.Select(effect =>
                        effect.Content as SWEffectViewModelBase
                        ?? throw new InvalidOperationException("Effect content must be of type EffectViewModelBase."));

                    return new LightStoragePreset
                    {
                        Id = preset.Id,
                        PresetName = preset.Name,
                        StorageEffects = new ObservableCollection<SWEffectViewModelBase>(effects)
                    };
                })
            );
        }

        #region Preset Factories

        /// <summary>
        /// Ocean is a single spectrum wave built by the shared factory from the full key map, with
        /// a three-stop gradient spread evenly across positions 0, 0.5 and 1.
        /// </summary>
        private static LightStoragePreset CreateOceanPreset(Dictionary<LightKeyCode, bool> lightKeyCode, ulong baseId)
        {
            var viewModel = EffectTypeExtension.GetSWViewModel(EffectType.SpectrumWave, lightKeyCode, baseId)
                as SpectrumWaveViewModel
                ?? throw new InvalidOperationException("GetViewModel returned null or wrong type for EffectType.SpectrumWave");
            viewModel.Opacity = 100;
            viewModel.SpeedPercentage = 25;
            viewModel.Angle = 155;
            viewModel.GradientCurrentColor = new ColorItem(type: ColorType.Gradient,
                colorStops: new ObservableCollection<ColorStop>
                {
                    new() { Color = Avalonia.Media.Color.FromRgb(0, 145, 255), Position = 0 },
                    new() { Color = Avalonia.Media.Color.FromRgb(68, 215, 182), Position = 0.5 },
                    new() { Color = Avalonia.Media.Color.FromRgb(255, 255, 255), Position = 1 }
                });

            return new LightStoragePreset
            {
                PresetName = "Ocean",
                StorageEffects = new ObservableCollection<SWEffectViewModelBase> { viewModel }
            };
        }

        /// <summary>
        /// Sweetheart is a single swipe between two reds at speed 71 and angle 60, also built by
        /// the shared factory.
        /// </summary>
        private static LightStoragePreset CreateSweetheartPreset(Dictionary<LightKeyCode, bool> lightKeyCode, ulong baseId)
        {
            var viewModel = EffectTypeExtension.GetSWViewModel(EffectType.Swipe, lightKeyCode, baseId)
                           as SwipeViewModel
                ?? throw new InvalidOperationException("GetViewModel returned null or wrong type for EffectType.Swipe");
            viewModel.Opacity = 100;
            viewModel.SpeedPercentage = 71;
            viewModel.Angle = 60;
            viewModel.Color1 = Avalonia.Media.Color.FromRgb(255, 102, 102);
            viewModel.Color2 = Avalonia.Media.Color.FromRgb(255, 51, 51);

            return new LightStoragePreset
            {
                PresetName = "Sweetheart",
                StorageEffects = new ObservableCollection<SWEffectViewModelBase> { viewModel }
            };
        }

        /// <summary>
        /// Slime stacks four Wave effects, one per column group from SplitKeysByColumn. Speeds fall
        /// from 50 to 35 by group index, and every group uses angle 90.
        /// </summary>
        private static LightStoragePreset CreateSlimePreset(Dictionary<LightKeyCode, bool> lightKeyCode, ulong baseId)
        {
            var keyGroups = SplitKeysByColumn(lightKeyCode);
            // This array has exactly four entries to match the four groups SplitKeysByColumn
            // always returns; changing the group count means resizing this array, or speeds[i]
            // goes out of range.
            double[] speeds = [50, 45, 40, 35];
            var effects = new ObservableCollection<SWEffectViewModelBase>();

            for (int i = 0; i < keyGroups.Count; i++)
            {
                var waveVm = new WaveViewModel
                {
                    SelectedKeys = keyGroups[i],
                    BaseId = baseId,
                    Opacity = 100,
                    SpeedPercentage = speeds[i],
                    Angle = 90
                };

                // Each group gets its own ColorItem instance, so no gradient object is shared
                // between effects, although the stops are identical.
                waveVm.GradientCurrentColor = new ColorItem(type: ColorType.Gradient,
                    colorStops: new ObservableCollection<ColorStop>
                    {
                        new() { Color = Avalonia.Media.Color.FromRgb(236, 247, 0), Position = 0.333 },
                        new() { Color = Avalonia.Media.Color.FromRgb(109, 212, 0), Position = 0.66 }
                    });

                effects.Add(waveVm);
            }

            return new LightStoragePreset
            {
                PresetName = "Slime",
                StorageEffects = effects
            };
        }

        /// <summary>
        /// Cotton Candy layers a red breathing effect at speed 60 under a light-blue solid at
        /// opacity 23, both covering all keys.
        /// </summary>
        private static LightStoragePreset CreateCottonCandyPreset(Dictionary<LightKeyCode, bool> lightKeyCode, ulong baseId)
        {
            var breathing = new BreathingViewModel
            {
                SelectedKeys = new Dictionary<LightKeyCode, bool>(lightKeyCode),
                BaseId = baseId,
                Opacity = 100,
                SpeedPercentage = 60
            };
            breathing.PaletteCurrentColor = new ColorItem(type: ColorType.Solid,
                colorStops: new ObservableCollection<ColorStop>
                {
                    new() { Color = Avalonia.Media.Color.FromRgb(255, 0, 0)}
                });

            var solid = new SolidViewModel
            {
                SelectedKeys = new Dictionary<LightKeyCode, bool>(lightKeyCode),
                BaseId = baseId,
                Opacity = 23
            };
            solid.PaletteCurrentColor = new ColorItem(type: ColorType.Solid,
                colorStops: new ObservableCollection<ColorStop>
                {
                    new() { Color = Avalonia.Media.Color.FromRgb(50, 197, 255)  }
                });


            return new LightStoragePreset
            {
                PresetName = "Cotton Candy",
                StorageEffects = new ObservableCollection<SWEffectViewModelBase> { breathing, solid }
            };
        }

        /// <summary>
        /// Sherbert is one spectrum wave over all keys at speed 70 and angle 0, with a
        /// purple-to-orange gradient at 0, 0.5 and 1.
        /// </summary>
        private static LightStoragePreset CreateSherbertPreset(Dictionary<LightKeyCode, bool> lightKeyCode, ulong baseId)
        {
            var spectrumWave = new SpectrumWaveViewModel
            {
                SelectedKeys = new Dictionary<LightKeyCode, bool>(lightKeyCode),
                BaseId = baseId,
                Opacity = 100,
                SpeedPercentage = 70,
                Angle = 0
            };
            spectrumWave.GradientCurrentColor = new ColorItem(type: ColorType.Gradient,
                colorStops: new ObservableCollection<ColorStop>
                {
                    new() { Color = Avalonia.Media.Color.FromRgb(182, 32, 224), Position = 0 },
                    new() { Color = Avalonia.Media.Color.FromRgb(247, 181, 0), Position = 0.5 },
                    new() { Color = Avalonia.Media.Color.FromRgb(255, 102, 0), Position = 1 }
                });

            return new LightStoragePreset
            {
                PresetName = "Sherbert",
                StorageEffects = new ObservableCollection<SWEffectViewModelBase> { spectrumWave }
            };
        }

        /// <summary>
        /// Galaxy stacks three layers. The first is a static white/purple alternating effect (speed
        /// 0) on one key in every four. The second is a moving alternating effect on three keys in
        /// every five. The third is a wave over every key. With keys in sorted positions 0 to 9,
        /// the first layer takes 0, 4 and 8, and the second takes 0, 1, 2, 5, 6 and 7.
        /// </summary>
        private static LightStoragePreset CreateGalaxyPreset(Dictionary<LightKeyCode, bool> lightKeyCode, ulong baseId)
        {
            var alternatingWhite = new AlternatingViewModel
            {
                SelectedKeys = SelectKeysWithPattern(lightKeyCode, selectCount: 1, skipCount: 3),
                BaseId = baseId,
                Opacity = 100,
                SpeedPercentage = 0,
                Color1 = Avalonia.Media.Color.FromRgb(255, 255, 255),
                Color2 = Avalonia.Media.Color.FromRgb(106, 80, 201)
            };

            var alternatingPurple = new AlternatingViewModel
            {
                SelectedKeys = SelectKeysWithPattern(lightKeyCode, selectCount: 3, skipCount: 2),
                BaseId = baseId,
                Opacity = 100,
                SpeedPercentage = 23,
                Color1 = Avalonia.Media.Color.FromRgb(227, 0, 255),
                Color2 = Avalonia.Media.Color.FromRgb(100, 42, 213)
            };

            // ToDictionary makes an independent copy of the key map, just as the copy constructor
            // does in the other factories.
            var wave = new WaveViewModel
            {
                SelectedKeys = lightKeyCode.ToDictionary(kvp => kvp.Key, kvp => kvp.Value),
                BaseId = baseId,
                Opacity = 100,
                SpeedPercentage = 28,
                Angle = 300
            };
            // The gradient stops run only from 0.125 to 0.75, leaving both ends of the range
            // without a stop.
            wave.GradientCurrentColor = new ColorItem(type: ColorType.Gradient,
                colorStops: new ObservableCollection<ColorStop>
                {
                    new() { Color = Avalonia.Media.Color.FromRgb(0, 231, 255), Position = 0.125 },
                    new() { Color = Avalonia.Media.Color.FromRgb(120, 93, 216), Position = 0.25 },
                    new() { Color = Avalonia.Media.Color.FromRgb(116, 87, 221), Position = 0.5 },
                    new() { Color = Avalonia.Media.Color.FromRgb(98, 54, 255), Position = 0.75 }
                });

            return new LightStoragePreset
            {
                PresetName = "Galaxy",
                StorageEffects = new ObservableCollection<SWEffectViewModelBase> { alternatingWhite, alternatingPurple, wave }
            };
        }

        /// <summary>
        /// Villain is one alternating effect from the shared factory, green against magenta at
        /// speed 38.
        /// </summary>
        private static LightStoragePreset CreateVillainPreset(Dictionary<LightKeyCode, bool> lightKeyCode, ulong baseId)
        {
            var alternating = EffectTypeExtension.GetSWViewModel(EffectType.Alternating, lightKeyCode, baseId)
                as AlternatingViewModel
                ?? throw new InvalidOperationException("GetViewModel returned null or wrong type for EffectType.Alternating");

            alternating.Opacity = 100;
            alternating.SpeedPercentage = 38;
            alternating.Color1 = Avalonia.Media.Color.FromRgb(88, 255, 0);
            alternating.Color2 = Avalonia.Media.Color.FromRgb(255, 0, 243);

            return new LightStoragePreset
            {
                PresetName = "Villain",
                StorageEffects = new ObservableCollection<SWEffectViewModelBase> { alternating }
            };
        }

        /// <summary>
        /// Botanical is a swipe over all keys between a green and an ochre, at speed 24 and angle
        /// 0.
        /// </summary>
        private static LightStoragePreset CreateBotanicalPreset(Dictionary<LightKeyCode, bool> lightKeyCode, ulong baseId)
        {
            var swipe = new SwipeViewModel
            {
                SelectedKeys = new Dictionary<LightKeyCode, bool>(lightKeyCode),
                BaseId = baseId,
                Opacity = 100,
                SpeedPercentage = 24,
                Angle = 0,
                Color1 = Avalonia.Media.Color.FromRgb(130, 203, 52),
                Color2 = Avalonia.Media.Color.FromRgb(203, 163, 52)
            };

            return new LightStoragePreset
            {
                PresetName = "Botanical",
                StorageEffects = new ObservableCollection<SWEffectViewModelBase> { swipe }
            };
        }

        /// <summary>
        /// Spring is one spectrum wave at angle 270. Its first two stops share the same red, so the
        /// gradient is flat red from 0 to 0.5 before blending through yellow, green and orange.
        /// </summary>
        private static LightStoragePreset CreateSpringPreset(Dictionary<LightKeyCode, bool> lightKeyCode, ulong baseId)
        {
            var spectrumWave = new SpectrumWaveViewModel
            {
                SelectedKeys = new Dictionary<LightKeyCode, bool>(lightKeyCode),
                BaseId = baseId,
                Opacity = 100,
                SpeedPercentage = 50,
                Angle = 270
            };
            spectrumWave.GradientCurrentColor = new ColorItem(type: ColorType.Gradient,
                colorStops: new ObservableCollection<ColorStop>
                {
                    new() { Color = Avalonia.Media.Color.FromRgb(255, 51, 51), Position = 0 },
                    new() { Color = Avalonia.Media.Color.FromRgb(255, 51, 51), Position = 0.5 },
                    new() { Color = Avalonia.Media.Color.FromRgb(255, 194, 26), Position = 0.69 },
                    new() { Color = Avalonia.Media.Color.FromRgb(154, 222, 84), Position = 0.792 },
                    new() { Color = Avalonia.Media.Color.FromRgb(255, 148, 77), Position = 0.827 }
                });

            return new LightStoragePreset
            {
                PresetName = "Spring",
                StorageEffects = new ObservableCollection<SWEffectViewModelBase> { spectrumWave }
            };
        }

        /// <summary>
        /// Rainbow Road adds one spectrum wave per row, and each row gets its own speed and angle.
        /// No gradient is set, so each effect keeps SpectrumWaveViewModel's default colors.
        /// </summary>
        private static LightStoragePreset CreateRainbowRoadPreset(Dictionary<LightKeyCode, bool> lightKeyCode, ulong baseId)
        {
            // Groups come back ordered by ascending integer Y, so group 0 is the row with the
            // smallest Y.
            var keyGroups = SplitKeysByRow(lightKeyCode);
            (double speed, double angle)[] speedAngles =
            [
                (70, 48),   // group 0
                (65, 109),  // group 1
                (50, 135),  // group 2
                (65, 237),  // group 3
                (70, 201)   // group 4
            ];

            var effects = new ObservableCollection<SWEffectViewModelBase>();
            for (int i = 0; i < keyGroups.Count; i++)
            {
                // Rows beyond the fifth reuse entry 2 (speed 50, angle 135). With seven rows, for
                // example, groups 5 and 6 both get (50, 135).
                int speedIndex = i < 5 ? i : 2;
                var (speed, angle) = speedAngles[speedIndex];
                effects.Add(new SpectrumWaveViewModel
                {
                    SelectedKeys = keyGroups[i],
                    BaseId = baseId,
                    Opacity = 100,
                    SpeedPercentage = speed,
                    Angle = angle
                });
            }

            return new LightStoragePreset
            {
                PresetName = "Rainbow Road",
                StorageEffects = effects
            };
        }
        #endregion

        #region key helpers

        /// <summary>
        /// Within each row, keys are sorted by X and dealt round-robin into four groups by their
        /// position in the row, not by X value. A row of six keys sends its keys to groups 0, 1, 2,
        /// 3, 0 and 1. Four groups are always returned, a group stays empty if no row reaches its
        /// position, and every value is true whatever the input's flag was.
        /// </summary>
        private static IReadOnlyList<Dictionary<LightKeyCode, bool>> SplitKeysByColumn(Dictionary<LightKeyCode, bool> allKeys)
        {
            var groups = Enumerable.Range(0, 4).Select(_ => new Dictionary<LightKeyCode, bool>()).ToList();
            // The rows are visited in ascending order, which only affects the insertion order
            // within each group, not which group a key joins.
            foreach (var byRow in allKeys.Keys.GroupBy(k => (int)k.Position.Y).OrderBy(g => g.Key))
            {
                var sortedCols = byRow.OrderBy(k => k.Position.X).ToList();
                for (int i = 0; i < sortedCols.Count; i++)
                    groups[i % 4][sortedCols[i]] = true;
            }
            return groups;
        }

        /// <summary>
        /// Returns one dictionary per distinct integer Y, in ascending order, so the count matches
        /// the rowCount computed in Init. Keys within a row are inserted left to right, and every
        /// value is true whatever the input flag was.
        /// </summary>
        private static IReadOnlyList<Dictionary<LightKeyCode, bool>> SplitKeysByRow(Dictionary<LightKeyCode, bool> allKeys)
        {
            return allKeys.Keys
                .GroupBy(k => (int)k.Position.Y)
                .OrderBy(g => g.Key)
                .Select(g => g.OrderBy(k => k.Position.X).ToDictionary(k => k, _ => true))
                .ToList();
        }

        /// <summary>
        /// Selects keys following a repeating pattern of selectCount selected keys per (selectCount + skipCount) keys,
        /// sorted row-left-to-right, row-by-row.
        /// e.g. selectCount=3, skipCount=2 → keys 0,1,2 selected, 3,4 skipped, repeat.
        /// </summary>
        private static Dictionary<LightKeyCode, bool> SelectKeysWithPattern(Dictionary<LightKeyCode, bool> allKeys, int selectCount, int skipCount)
        {
            // Flattens the keys into reading order: rows by ascending integer Y, then each row by
            // ascending X, so the pattern below runs continuously across row ends.
            var sorted = allKeys.Keys
                .GroupBy(k => (int)k.Position.Y)
                .OrderBy(g => g.Key)
                .SelectMany(g => g.OrderBy(k => k.Position.X))
                .ToList();

            var result = new Dictionary<LightKeyCode, bool>();
            // selectCount plus skipCount must be positive, since a cycle of zero makes the modulo
            // below throw DivideByZeroException.
            int cycle = selectCount + skipCount;
            for (int i = 0; i < sorted.Count; i++)
            {
                // With selectCount 1 and skipCount 3 the cycle is 4, so i = 0, 4, 8 and so on are
                // selected and the rest are skipped.
                if (i % cycle < selectCount)
                    result[sorted[i]] = true;
            }
            return result;
        }
        #endregion
    }
}
