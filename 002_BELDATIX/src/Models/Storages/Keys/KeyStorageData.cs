/*
 * Keeps a device's saved key remaps, macro presets and key colours, and applies them to the live
 * KeyElement collection. UpdateKeyElementsFromStorage walks each stored FunctionAssignmentStorage
 * and finds the matching key by its resolved original target. It writes the disable flag and
 * either a remapped key or a macro into that key's state for the stored layer, then paints colours
 * by position. MacroStorageConfigToMacroConfig turns a stored macro back into a MacroConfig with
 * enum-typed keys, and the setters replace the stored collections whole.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Avalonia.Media;
using CommunicationHub;
using BELDATIX.Common.Device;
using BELDATIX.Commons;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Models.Keys;
using MacroAction = BELDATIX.Models.Keys.MacroAction;
using Serilog;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Models.Storages.Keys
{
    public class KeyStorageData : IStorage
    {
        /// <summary>
        /// Read by UpdateKeyElementsFromStorage in order, so a later entry for the same key and
        /// layer overwrites an earlier one.
        /// </summary>
        public ObservableCollection<FunctionAssignmentStorage> StorageAssignments { get; set; } = new();
        public ObservableCollection<MacroStorageConfig> MacroStroagePresets { get; set; } = new();
        /// <summary>
        /// Matched to key elements by index, not by key.
        /// </summary>
        public ObservableCollection<Color> Colors { get; set; } = new();

        public void Init(DeviceInformation deviceInfo)
        {
        }

        /// <summary>
        /// Changes the given elements' states in place and returns the same collection. A stored
        /// entry is skipped silently when its origin cannot be resolved, when no element matches,
        /// or when that element has no state for the stored layer.
        /// </summary>
        public ObservableCollection<KeyElement> UpdateKeyElementsFromStorage(ObservableCollection<KeyElement> keyElements, bool isDrawWithColor)
        {
            foreach (var keyStorage in StorageAssignments)
            {
                if (keyStorage.OriginUnifiedKey != null && keyStorage.OriginUnifiedKey.Target != null && keyStorage.OriginUnifiedKey.TargetType != null)
                {
                    // origin key
                    var originTargetSource = CommonUtils.ResolveObjectToEnum(keyStorage.OriginUnifiedKey.Target, keyStorage.OriginUnifiedKey.TargetType);
                    if (originTargetSource != null)
                    {
                        // element keys exist keystorage keys
                        var keyAssignment = keyElements.FirstOrDefault(x => x.Context is KeyAssignment keyAssignment && (keyAssignment.OriginalKey.Target?.Equals(originTargetSource) ?? false))?.Context as KeyAssignment;
                        if (keyAssignment != null && keyAssignment.KeyStatus.TryGetValue(keyStorage.Layer, out var keyState))
                        {
                            keyState.IsDisable = keyStorage.IsDisable;
                            // assign key
                            if (keyStorage.AssignUnifiedKey != null && keyStorage.AssignUnifiedKey.Target != null && keyStorage.AssignUnifiedKey.TargetType != null)
                            {
                                var assignTargetSource = CommonUtils.ResolveObjectToEnum(keyStorage.AssignUnifiedKey.Target, keyStorage.AssignUnifiedKey.TargetType);
                                if (assignTargetSource != null)
                                {
                                    keyState.AssignedKey = new UnifiedKey(assignTargetSource);
                                }
                            }
                            else if (keyStorage.AssignedMacroConfig != null)
                            {
                                // A failing macro conversion is logged and skipped, so the
                                // remaining entries are still applied.
                                try
                                {
                                    var tempConfig = MacroStorageConfigToMacroConfig(keyStorage.AssignedMacroConfig);
                                    if (tempConfig != null)
                                    {
                                        MacroConfig macroConfig;
                                        // Standard timing gives every action the same delay: with
                                        // StandardTime 50 and stored delays 10 and 200, both
                                        // actions get DelayTime 50.
                                        if (tempConfig.IsStandardTiming)
                                        {
                                            var actions = new System.Collections.Generic.List<MacroAction>();
                                            for (int idx = 0; idx < tempConfig.Actions.Count; idx++)
                                            {
                                                var act = tempConfig.Actions[idx];
                                                actions.Add(new MacroAction()
                                                {
                                                    DelayTime = tempConfig.StandardTime,
                                                    Key = act.Key,
                                                    PressAction = act.PressAction
                                                });
                                            }

                                            macroConfig = new MacroConfig
                                            {
                                                Id = tempConfig.Id,
                                                GroupId = tempConfig.GroupId,
                                                Name = tempConfig.Name,
                                                Actions = actions,
                                                MacroPlayAction = tempConfig.MacroPlayAction,
                                                RepeatTime = tempConfig.RepeatTime,
                                                IsExpanded = tempConfig.IsExpanded,
                                                IsStandardTiming = tempConfig.IsStandardTiming,
                                                StandardTime = tempConfig.StandardTime
                                            };
                                        }
                                        else
                                        {
                                            // Without standard timing, each action keeps its
                                            // stored delay.
                                            macroConfig = tempConfig;
                                        }
                                        keyState.AssignedMacro = macroConfig;
                                    }
                                }
                                catch (Exception e)
                                {
                                    Log.Error("UpdateKeyElementsFromStorage, AssignedMacroConfig error: " + e.Message);
                                }
                            }
                        }
                    }
                }
            }

            if (isDrawWithColor)
            {
                // Only the overlap is painted: 3 colours and 5 elements fill elements 0 to 2 and
                // leave 3 and 4 unchanged.
                var minimunCount = Math.Min(Colors.Count, keyElements.Count);
                for (int idx = 0; idx < minimunCount; idx++)
                {
                    keyElements[idx].FillColor = Colors[idx];
                }
            }

            return keyElements;
        }

        /// <summary>
        /// Returns null when any action's key type or target is missing or not an enum; the caller
        /// then assigns no macro. A null Actions list or a null action returns the config with
        /// Actions left at MacroConfig's default.
        /// </summary>
        private MacroConfig? MacroStorageConfigToMacroConfig(MacroStorageConfig? macroStorageConfig)
        {
            var originMacroConfig = new MacroConfig
            {
                Id = macroStorageConfig.Id,
                Name = macroStorageConfig.Name,
                GroupId = macroStorageConfig.GroupId,
                MacroPlayAction = macroStorageConfig.MacroPlayAction,
                RepeatTime = macroStorageConfig.RepeatTime,
                IsExpanded = macroStorageConfig.IsExpanded,
                IsStandardTiming = macroStorageConfig.IsStandardTiming,
                StandardTime = macroStorageConfig.StandardTime
            };
            if (macroStorageConfig.Actions == null)
            {
                return originMacroConfig;
            }

            var macroActions = new System.Collections.Generic.List<MacroAction>();

            // Actions are converted in order, and the result replaces the config's actions only
            // after every one succeeds.
            for (int idx = 0; idx < macroStorageConfig?.Actions.Count; idx++)
            {
                var action = macroStorageConfig?.Actions[idx];
                if (action == null)
                {
                    return originMacroConfig;
                }

                var keyTypeString = action.Key.TargetType;
                var keyTargetString = action.Key.Target;
                if (keyTypeString == null || keyTargetString == null)
                {
                    return null;
                }

                // TargetType must be an assembly-qualified name that Type.GetType can resolve,
                // such as the one written by FunctionAssignmentStorage.
                var type = Type.GetType(keyTypeString);
                if (type == null || !type.IsEnum)
                {
                    return null;
                }

                // Enum.ToObject accepts only integral or enum values, so a Target loaded as
                // another type throws an ArgumentException, which the caller's catch logs.
                var resolvedKey = Enum.ToObject(type, keyTargetString);

                macroActions.Add(new MacroAction
                {
                    DelayTime = action.DelayTime,
                    Key = new UnifiedKey(resolvedKey),
                    PressAction = action.PressAction
                });
            }

            originMacroConfig.Actions = macroActions;

            return originMacroConfig;
        }
        
        /// <summary>
        /// Replaces the reference, so the passed collection becomes the stored one.
        /// </summary>
        public void SetKeyStorageAssignments(ObservableCollection<FunctionAssignmentStorage> storageAssignments)
        {
            StorageAssignments = storageAssignments;
        }

        /// <summary>
        /// Replaces the colour list; its order must match the key elements, since colours are
        /// applied by index.
        /// </summary>
        public void SetKeyStorageColors(ObservableCollection<Color> colors)
        {
            Colors = colors;
        }
    }

    /// <summary>
    /// Storage form of a UnifiedKey: the raw Target plus its type name, so it can be resolved back
    /// to a typed key.
    /// </summary>
    public class KeyStorageUnifiedKey
    {
        public string? TargetType { get; set; }
        public object? Target { get; set; }
        public bool IsShowIcon { get; set; }
        public string? IconPath { get; set; }
        public bool IsVisibility { get; set; }
        public bool IsDisabled { get; set; }
    }
}
