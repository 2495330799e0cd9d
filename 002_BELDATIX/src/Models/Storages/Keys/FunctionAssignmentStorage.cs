/*
 * Serializable record of one key's remap on a given switch layer: the original key, whether it is
 * disabled, and either a replacement key or a macro. Each Init overload copies live UnifiedKey and
 * MacroConfig objects into storage forms. These keep the target's assembly-qualified type name
 * beside its value, which KeyStorageData later uses to resolve them back.
 */
using System.Collections.Generic;
using CommunicationHub;
using BELDATIX.Commons;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Models.Keys;
using BELDATIX.Models.Storages.Keys;
using Serilog;

namespace BELDATIX.Models.Storages.Keys
{
    public class FunctionAssignmentStorage
    {
        public bool IsDisable { get; set; }
        public SwitchLayer Layer { get; set; }
        public KeyStorageUnifiedKey OriginUnifiedKey { get; set; }
        public KeyStorageUnifiedKey AssignUnifiedKey { get; set; }
        public MacroStorageConfig? AssignedMacroConfig { get; set; }

        /// <summary>
        /// Key-remap overload: it fills AssignUnifiedKey and leaves AssignedMacroConfig untouched.
        /// </summary>
        internal void Init(bool isDisable, SwitchLayer currentLayer, UnifiedKey originalKey,
            UnifiedKey assignedKey)
        {
            IsDisable = isDisable;
            Layer = currentLayer;
            // originalKey.Target must be non-null because GetType is called on it; the type name
            // lets the stored value be resolved back to its type when loading.
            OriginUnifiedKey = new KeyStorageUnifiedKey()
            {
                TargetType = originalKey.Target.GetType().AssemblyQualifiedName, Target = originalKey.Target,
                IsShowIcon = originalKey.IsShowIcon, IconPath = originalKey.IconPath,
                IsVisibility = originalKey.IsVisibility
            };
            // A null assignedKey leaves AssignUnifiedKey as it was, which is null on a fresh
            // instance.
            if (assignedKey != null)
            {
                AssignUnifiedKey = new KeyStorageUnifiedKey()
                {
                    TargetType = assignedKey.Target.GetType().AssemblyQualifiedName, Target = assignedKey.Target,
                    IsShowIcon = assignedKey.IsShowIcon, IconPath = assignedKey.IconPath,
                    IsVisibility = assignedKey.IsVisibility
                };
            }
        }

        /// <summary>
        /// Macro overload: it fills AssignedMacroConfig and leaves AssignUnifiedKey untouched. This
        /// matters because loading checks AssignUnifiedKey first.
        /// </summary>
        internal void Init(bool isDisable, SwitchLayer currentLayer, UnifiedKey originalKey, MacroConfig assignedConfig)
        {
            IsDisable = isDisable;
            Layer = currentLayer;
            OriginUnifiedKey = new KeyStorageUnifiedKey()
            {
                TargetType = originalKey.Target.GetType().AssemblyQualifiedName, Target = originalKey.Target,
                IsShowIcon = originalKey.IsShowIcon, IconPath = originalKey.IconPath,
                IsVisibility = originalKey.IsVisibility
            };
            if (assignedConfig != null)
            {
                AssignedMacroConfig = new MacroStorageConfig()
                {
                    Id = assignedConfig.Id,
                    Name = assignedConfig.Name,
                    GroupId = assignedConfig.GroupId,
                    MacroPlayAction = assignedConfig.MacroPlayAction,
                    RepeatTime = assignedConfig.RepeatTime,
                    IsExpanded = assignedConfig.IsExpanded,
                    IsStandardTiming = assignedConfig.IsStandardTiming,
                    StandardTime = assignedConfig.StandardTime
                };
                // Every action is copied in order into a MacroStorageAction, so each action's key
                // also needs a non-null Target.
                var tmpActions = new List<MacroStorageAction>();
                for (int idx = 0; idx < assignedConfig.Actions.Count; idx++)
                {
                    var action = assignedConfig.Actions[idx];
                    tmpActions.Add(new MacroStorageAction()
                    {
                        DelayTime = action.DelayTime,
                        Key = new KeyStorageUnifiedKey()
                        {
                            TargetType = action.Key.Target.GetType().AssemblyQualifiedName, Target = action.Key.Target,
                            IsShowIcon = action.Key.IsShowIcon, IconPath = action.Key.IconPath,
                            IsVisibility = action.Key.IsVisibility
                        },
                        PressAction = action.PressAction
                    });
                }

                // Set after the loop, so the stored config gets its own list rather than sharing
                // assignedConfig.Actions.
                AssignedMacroConfig.Actions = tmpActions;
            }
        }
    }
}
