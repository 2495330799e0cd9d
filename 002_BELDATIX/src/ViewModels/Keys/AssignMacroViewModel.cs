/*
 * Edits the macro presets of one device and keeps three forms of them in step: the MacroConfig
 * list shown for picking, the MacroItem rows of the editing panel, and the MacroStorageConfig list
 * that is written through StorageCenter. The constructor turns stored presets into MacroConfig
 * objects. It asks the messenger for device info to decide whether a third play mode is offered,
 * and it listens for key-selection and wireless-connection messages tagged with BaseId. Selecting
 * a preset fills the panel and announces the preset with a MacroAssignmentMessage. Later edits to
 * actions, timing or play mode send that message again and save the preset back to the storage
 * entry that has the same Id. The private Update helpers that end in a silent write set a matching
 * _ignore flag around the property write, so the property's On...Changed hook skips its usual
 * saving and messaging when the code, rather than the user, changes the value.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Common.Messages.General;
using BELDATIX.Commons;
using BELDATIX.Controls.Macros;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using BELDATIX.Messages;
using BELDATIX.Messages.Keys;
using BELDATIX.Models.Keys;
using BELDATIX.Models.Storages.Keys;
using Serilog;
using MacroAction = BELDATIX.Models.Keys.MacroAction;

namespace BELDATIX.ViewModels.Keys
{
    public partial class AssignMacroViewModel : ObservableObject
    {
        /// <summary>
        /// Each preset here is meant to have its stored form in MacroStroagePresets, which
        /// SavePrest finds by Id.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<MacroConfig> _presets = [];

        /// <summary>
        /// The preset being edited. Assigning it through the property runs OnCurrentPresetChanged,
        /// which rebuilds the panel and announces the preset. UpdateCurrentPresetSilently changes
        /// it and gets only the panel reset.
        /// </summary>
        [ObservableProperty]
        private MacroConfig _currentPreset;

        /// <summary>
        /// Controls the expanded editor. A user change is copied into IsExpanded and ShowTiming and
        /// saved as the preset's IsExpanded.
        /// </summary>
        [ObservableProperty]
        private bool _isExpandedView = false;

        /// <summary>
        /// When true, actions are shown and announced with the single StandardTime delay instead of
        /// their own delays, though the preset still keeps its own per-action times.
        /// </summary>
        [ObservableProperty]
        private bool _isStandardTiming = false;

        /// <summary>
        /// The uniform delay used while IsStandardTiming is on. It starts at 50 and is replaced by
        /// the preset's StandardTime when a preset with standard timing is selected.
        /// </summary>
        [ObservableProperty]
        private uint _standardTime = 50;

        /// <summary>
        /// Index into MacroPlayActions: 0 is PlayOnce, 1 is ToggleContinuously and 2 is
        /// WhileKeyPressed. UpdateSelectedMacroPlayAction and OnSelectedMacroPlayActionIdxChanged
        /// both use this mapping.
        /// </summary>
        [ObservableProperty]
        private int _selectedMacroPlayActionIdx;

        /// <summary>
        /// Labels for the play-mode picker, filled by the constructor in the same order as those
        /// indices. The third label is added only when the device reply supports hold repeat.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<string> macroPlayActions = [];

        /// <summary>
        /// True only while a preset is loaded. It is cleared whenever the current preset becomes
        /// null.
        /// </summary>
        [ObservableProperty]
        private bool _isEnableRightPanel = false;

        /// <summary>
        /// Set to false when a wireless-connection message carrying this instance's BaseId arrives.
        /// </summary>
        [ObservableProperty]
        private bool _isMacroPanelOpen = false;

        /// <summary>
        /// Rows of the macro panel. UpdateMacroPanel rebuilds them from a preset's actions, and
        /// OnMacrosUpdated reads them back into the preset.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<MacroItem> _macros = [];

        [ObservableProperty]
        private bool _isExpanded = false;

        [ObservableProperty]
        private bool _showTiming = false;

        /// <summary>
        /// While true, OnMacrosUpdated ignores panel changes. ResetMacroPanel clears this flag.
        /// </summary>
        [ObservableProperty]
        private bool _isRecording = false;

        /// <summary>
        /// Token for every messenger send and registration in this class, so this instance only
        /// exchanges messages meant for the same device.
        /// </summary>
        [ObservableProperty]
        private ulong _baseId = 0;

        /// <summary>
        /// This is the persisted list that SavePrest, NewPreset, DuplicatePreset and DeletePreset
        /// write to. SavePrest matches its entries to Presets by Id.
        /// </summary>
        public readonly ObservableCollection<MacroStorageConfig> MacroStroagePresets;

        /// <summary>
        /// Set by UpdateIsExpandedViewSilently so that OnIsExpandedViewChanged neither copies the
        /// value nor saves it.
        /// </summary>
        private bool _ignoreIsExpandedView = false;

        /// <summary>
        /// Set by UpdateIsStandardTimingSilently so that OnIsStandardTimingChanged does not
        /// rebuild, announce or save.
        /// </summary>
        private bool _ignoreIsStandardTiming = false;

        /// <summary>
        /// Set by UpdateStandardTimeSiliently so that OnStandardTimeChanged does not rebuild,
        /// announce or save.
        /// </summary>
        private bool _ignoreStandardTimeChanged = false;

        /// <summary>
        /// Set by UpdateCurrentPresetSilently so that OnCurrentPresetChanged stops right after
        /// resetting the panel.
        /// </summary>
        private bool _ignoreCurrentPresetChanged = false;

        /// <summary>
        /// Set by UpdateSelectedMacroPlayActionIdxSiliently so that selecting a preset does not
        /// rewrite its play action or save it.
        /// </summary>
        private bool _ignoreSelectedMacroPlayActionIdxChanged = false;

        /// <summary>
        /// Fixed delay that OnMacrosUpdated gives to wheel-scroll rows, in place of the Time the
        /// row holds.
        /// </summary>
        private const uint MACRO_PRESSED_DELAY = 30;

        public AssignMacroViewModel(ulong baseId, ObservableCollection<MacroStorageConfig> macroStoragePresets)
        {
            // In the designer, two sample presets stand in for storage, and MacroStroagePresets is
            // left unassigned.
            if (Design.IsDesignMode)
            {
                BaseId = 7799076;
                MacroConfig menuItem1 = new MacroConfig()
                {
                    Id = Guid.NewGuid(),
                    Name = $"New Macro {1}"
                };
                Presets.Add(

                    menuItem1
                );

                MacroConfig menuItem2 = new MacroConfig()
                {
                    Id = Guid.NewGuid(),
                    Name = $"New Macro {2}"
                };
                Presets.Add(
                    menuItem2
                );

                UpdateCurrentPresetSilently(menuItem1);
            }
            else
            {
                // BaseId is set before the messenger calls below because they use it as their
                // token.
                BaseId = baseId;

                ObservableCollection<MacroConfig> configs = [];
                // When the list is null, the lifted comparison is false, so the loop runs zero
                // times and Presets ends up empty.
                for (int i = 0; i < macroStoragePresets?.Count; i++)
                {
                    MacroConfig macro = MacroStorageConfigToMacroConfig(macroStoragePresets[i]);
                    // A stored preset that fails to convert is left out of Presets but stays
                    // untouched in MacroStroagePresets.
                    if (macro is not null)
                    {
                        configs.Add(macro);
                    }
                }
                Presets = configs;

                if (macroStoragePresets is not null)
                {
                    // Kept by reference, so the adds, removals and replacements made by this class
                    // change the caller's collection itself.
                    MacroStroagePresets = macroStoragePresets;
                }
            }

            // Request sent with BaseId as the token. If no handler replies for this device,
            // HasReceivedResponse is false and the hold-repeat option is not offered.
            var deviceMsg = WeakReferenceMessenger.Default.Send<DeviceMessage, ulong>(new(), BaseId);
            MacroPlayActions.Add("Play Once");
            MacroPlayActions.Add("Toggle Repeat");
            if (deviceMsg.HasReceivedResponse && CanShowHoldRepeatOption(deviceMsg))
            {
                MacroPlayActions.Add("Hold Repeat");
            }

            // When a key is selected on this device, the selection follows the macro already
            // assigned to that key on the chosen layer.
            WeakReferenceMessenger.Default.Register<KeySelectMessage, ulong>(this, BaseId,
            (receipt, message) =>
            {
                // The handler's work is moved onto the UI thread, because it changes properties
                // that the view observes.
                Dispatcher.UIThread.Invoke(() =>
                {
                    try
                    {
                        if (message.Key.Context is not null)
                        {
                            if (message.Key.Context is KeyAssignment assignment)
                            {
                                // If the layer has no entry, status stays null and the else branch
                                // clears the selection.
                                assignment.KeyStatus.TryGetValue(message.Layer, out var status);
                                var assignedMacro = status?.AssignedMacro;
                                if (assignedMacro is not null)
                                {
                                    // This is a normal assignment, so the full load in
                                    // OnCurrentPresetChanged runs. If no preset has the assigned
                                    // Id, FirstOrDefault gives null and the right panel is
                                    // disabled.
                                    CurrentPreset = Presets.FirstOrDefault(p => p.Id == assignedMacro.Id);

                                }
                                else
                                {
                                    // Silent clear: the panel is reset and the right panel
                                    // disabled, without sending a MacroAssignmentMessage.
                                    UpdateCurrentPresetSilently(null);
                                }
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        Log.Error("KeySelectMessage MSG error: " + exp.Message);
                    }
                });

            });

            WeakReferenceMessenger.Default.Register<WirelessDeviceConnectedMessage>(this,
            (recipient, message) =>
            {
                // Only the first element of the message's value is compared with BaseId.
                var (id, _) = message.Value;
                if (id == BaseId)
                {
                    IsMacroPanelOpen = false;
                }
            });
        }

        ~AssignMacroViewModel()
        {
            // Removes both registrations made in the constructor, using the same token for the
            // key-selection handler.
            WeakReferenceMessenger.Default.Unregister<KeySelectMessage, ulong>(this, BaseId);
            WeakReferenceMessenger.Default.Unregister<WirelessDeviceConnectedMessage>(this);
        }

        private void UpdateIsExpandedViewSilently(bool enabled)
        {
            // Writes the expand state without saving it to the preset.
            CommonUtils.RunOnUIThread(() =>
            {
                _ignoreIsExpandedView = true;
                IsExpandedView = enabled;
                // IsExpanded and ShowTiming are set here because the flag also stops
                // OnIsExpandedViewChanged from copying the value into them.
                IsExpanded = enabled;
                ShowTiming = enabled;
                _ignoreIsExpandedView = false;
            });
        }

        private void UpdateIsStandardTimingSilently(bool enabled)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _ignoreIsStandardTiming = true;
                IsStandardTiming = enabled;
                _ignoreIsStandardTiming = false;
            });
        }

        /// <summary>
        /// Changes CurrentPreset while skipping everything in OnCurrentPresetChanged after its
        /// panel reset.
        /// </summary>
        private void UpdateCurrentPresetSilently(MacroConfig macroConfig)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _ignoreCurrentPresetChanged = true;
                CurrentPreset = macroConfig;
                // Needed because OnCurrentPresetChanged returns early under the flag and so would
                // not disable the panel for a null preset.
                if (CurrentPreset is null)
                {
                    IsEnableRightPanel = false;
                }
                _ignoreCurrentPresetChanged = false;
            });
        }

        private void UpdateStandardTimeSiliently(uint time)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _ignoreStandardTimeChanged = true;
                StandardTime = time;
                _ignoreStandardTimeChanged = false;
            });
        }

        private void UpdateSelectedMacroPlayActionIdxSiliently(int idx)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _ignoreSelectedMacroPlayActionIdxChanged = true;
                SelectedMacroPlayActionIdx = idx;
                _ignoreSelectedMacroPlayActionIdxChanged = false;
            });
        }

        /// <summary>
        /// Builds a MacroConfig from its stored form. Each stored key is rebuilt from an enum type
        /// name plus a raw value. The method returns null when a key cannot be rebuilt or when
        /// anything throws.
        /// </summary>
        private MacroConfig MacroStorageConfigToMacroConfig(MacroStorageConfig macroStorageConfig)
        {
            try
            {
                var macroConfig = new MacroConfig()
                {
                    Id = macroStorageConfig.Id,
                    Name = macroStorageConfig.Name,
                    GroupId = macroStorageConfig.GroupId,
                    MacroPlayAction = macroStorageConfig.MacroPlayAction,
                    RepeatTime = macroStorageConfig.RepeatTime,
                    IsExpanded = macroStorageConfig.IsExpanded,
                    IsStandardTiming = macroStorageConfig.IsStandardTiming,
                    StandardTime = macroStorageConfig.StandardTime,
                };

                List<MacroAction> actions = [];
                // Each stored key names its enum type by assembly-qualified name, which is how
                // MacroConfigToMacroStorageConfig writes it.
                for (int i = 0; i < macroStorageConfig?.Actions.Count; i++)
                {
                    var macroStorageAction = macroStorageConfig?.Actions[i];
                    if (macroStorageAction is null)
                    {
                        // A null entry ends the loop and returns the preset without assigning
                        // Actions, so this action and every one after it are dropped.
                        return macroConfig;
                    }

                    var actionName = macroStorageAction.Key.TargetType;
                    var actionValue = macroStorageAction.Key.Target;

                    if (actionName is null || actionValue is null)
                    {
                        // A single unreadable key discards the whole preset, which the constructor
                        // then leaves out of Presets.
                        return null;
                    }

                    var targetType = Type.GetType(actionName);
                    if (targetType is null || !targetType.IsEnum)
                    {
                        return null;
                    }

                    // Enum.ToObject turns the stored raw value back into a value of the named enum
                    // type.
                    object target = Enum.ToObject(targetType, actionValue);
                    actions.Add(new()
                    {
                        DelayTime = macroStorageAction.DelayTime,
                        Key = new(target),
                        PressAction = macroStorageAction.PressAction,
                    });
                }

                macroConfig.Actions = actions;

                return macroConfig;
            }
            catch (Exception exp)
            {
                Log.Error("MacroStorageConfigToMacroConfig error: " + exp.Message);
                return null;
            }
        }

        /// <summary>
        /// Reverse of MacroStorageConfigToMacroConfig. It copies the scalar fields and records each
        /// key's runtime enum type so the key can be rebuilt on load. It returns null if anything
        /// throws.
        /// </summary>
        private MacroStorageConfig MacroConfigToMacroStorageConfig(MacroConfig macroConfig)
        {
            try
            {
                var configStorage = new MacroStorageConfig()
                {
                    Id = macroConfig.Id,
                    Name = macroConfig.Name,
                    GroupId = macroConfig.GroupId,
                    MacroPlayAction = macroConfig.MacroPlayAction,
                    RepeatTime = macroConfig.RepeatTime,
                    IsExpanded = macroConfig.IsExpanded,
                    IsStandardTiming = macroConfig.IsStandardTiming,
                    StandardTime = macroConfig.StandardTime,
                };

                // With no action list, the stored entry keeps whatever Actions default
                // MacroStorageConfig has.
                if (macroConfig.Actions is null)
                {
                    return configStorage;
                }

                List<MacroStorageAction> actions = [];
                for (int i = 0; i < macroConfig.Actions.Count; i++)
                {
                    var macroAction = macroConfig.Actions[i];

                    // TargetType stores the runtime type of the key's target, so Type.GetType can
                    // find the same enum type when loading.
                    actions.Add(new()
                    {
                        DelayTime = macroAction.DelayTime,
                        Key = new KeyStorageUnifiedKey()
                        {
                            TargetType = macroAction.Key.Target.GetType().AssemblyQualifiedName,
                            Target = macroAction.Key.Target,
                            IsShowIcon = macroAction.Key.IsShowIcon,
                            IconPath = macroAction.Key.IconPath,
                            IsVisibility = macroAction.Key.IsVisibility,
                        },
                        PressAction = macroAction.PressAction,
                    });

                }

                configStorage.Actions = actions;

                return configStorage;
            }
            catch (Exception exp)
            {
                Log.Error("MacroConfigToMacroStorageConfig error: " + exp.Message);
                return null;
            }
        }

        /// <summary>
        /// Maps a panel key code to a device key. Mouse buttons become MouseKeyCode values and the
        /// two wheel directions become MouseWheelCode values. Any other code is cast through byte
        /// to KeyboardKeyCode, so this relies on keyboard KeyCode values sharing numbers with
        /// KeyboardKeyCode. ConvertMacroAction's reverse cast relies on the same thing.
        /// </summary>
        private UnifiedKey ConvertKey(KeyCode key)
        {
            object target = key switch
            {
                KeyCode.MouseLeft => CommunicationHub.MouseKeyCode.LeftButton,
                KeyCode.MouseRight => CommunicationHub.MouseKeyCode.RightButton,
                KeyCode.MouseWheel => CommunicationHub.MouseKeyCode.MiddleButton,
                KeyCode.MouseBackward => CommunicationHub.MouseKeyCode.BackButton,
                KeyCode.MouseForward => CommunicationHub.MouseKeyCode.ForwardButton,
                KeyCode.MouseDPI => CommunicationHub.MouseKeyCode.DpiButton,
                KeyCode.MouseWheelUp => CommunicationHub.MouseWheelCode.ScrollUp,
                KeyCode.MouseWheelDown => CommunicationHub.MouseWheelCode.ScrollDown,
                _ => (CommunicationHub.KeyboardKeyCode)(byte)key,
            };

            return new UnifiedKey(target);
        }

        /// <summary>
        /// Up maps to Released. Down, and any other value, maps to Pressed.
        /// </summary>
        private CommunicationHub.PressAction ConvertActionType(MacroActionType type) => type switch
        {
            MacroActionType.Up => CommunicationHub.PressAction.Released,
            MacroActionType.Down => CommunicationHub.PressAction.Pressed,
            _ => CommunicationHub.PressAction.Pressed,
        };

        /// <summary>
        /// Turns a stored action straight into a panel row. It resolves the key as
        /// MacroStorageConfigToMacroConfig does and then maps it as ConvertMacroAction does. It
        /// returns null for a missing or non-enum key type.
        /// </summary>
        private MacroItem ConvertMacroStorageAction(MacroStorageAction action)
        {
            if (action is null)
            {
                return null;
            }

            var actionName = action.Key?.TargetType;
            var actionValue = action.Key?.Target;
            if (actionName is null || actionValue is null)
            {
                return null;
            }

            var targetType = Type.GetType(actionName);
            if (targetType is null || !targetType.IsEnum)
            {
                return null;
            }

            object target = Enum.ToObject(targetType, actionValue);
            // Keyboard codes are cast straight to KeyCode, on the assumption that both enums share
            // numbers.
            if (target is CommunicationHub.KeyboardKeyCode keyboardKeyCode)
            {
                return new()
                {
                    Key = (KeyCode)keyboardKeyCode,
                    Action = action.PressAction == CommunicationHub.PressAction.Released ?
                                    MacroActionType.Up : MacroActionType.Down,
                    Time = Convert.ToInt32(action.DelayTime),
                };
            }
            else if (target is CommunicationHub.MouseKeyCode mouseKeyCode)
            {
                // A mouse button that is not listed below stays KeyCode.None.
                var keyCode = KeyCode.None;
                switch (mouseKeyCode)
                {
                    case CommunicationHub.MouseKeyCode.LeftButton: keyCode = KeyCode.MouseLeft; break;
                    case CommunicationHub.MouseKeyCode.RightButton: keyCode = KeyCode.MouseRight; break;
                    case CommunicationHub.MouseKeyCode.MiddleButton: keyCode = KeyCode.MouseWheel; break;
                    case CommunicationHub.MouseKeyCode.BackButton: keyCode = KeyCode.MouseBackward; break;
                    case CommunicationHub.MouseKeyCode.ForwardButton: keyCode = KeyCode.MouseForward; break;
                    case CommunicationHub.MouseKeyCode.DpiButton: keyCode = KeyCode.MouseDPI; break;

                }

                return new()
                {
                    Key = keyCode,
                    Action = action.PressAction == CommunicationHub.PressAction.Released ?
                            MacroActionType.Up : MacroActionType.Down,
                    Time = Convert.ToInt32(action.DelayTime),
                };
            }
            else if (target is CommunicationHub.MouseWheelCode mouseWheelCode)
            {
                // Only a Pressed wheel step becomes a row, and that row is marked Up. A Released
                // wheel step falls through to the final return of null.
                if (mouseWheelCode == CommunicationHub.MouseWheelCode.ScrollUp && action.PressAction == CommunicationHub.PressAction.Pressed)
                {
                    return new()
                    {
                        Key = KeyCode.MouseWheelUp,
                        Action = MacroActionType.Up,
                        Time = Convert.ToInt32(action.DelayTime),
                    };
                }
                else if (mouseWheelCode == CommunicationHub.MouseWheelCode.ScrollDown && action.PressAction == CommunicationHub.PressAction.Pressed)
                {
                    return new()
                    {
                        Key = KeyCode.MouseWheelDown,
                        Action = MacroActionType.Up,
                        Time = Convert.ToInt32(action.DelayTime),
                    };
                }
            }


            // Reached for a Released wheel step or for a target of any other enum type, so no row
            // is made.
            return null;

        }

        /// <summary>
        /// Turns a preset's in-memory action into a panel row. Keyboard codes are cast directly,
        /// mouse buttons go through a switch, and wheel steps are kept only when Pressed. Anything
        /// else gives null, which UpdateMacroPanel skips.
        /// </summary>
        private MacroItem ConvertMacroAction(MacroAction action)
        {
            if (action is null)
            {
                return null;
            }

            object target = action.Key.Target;
            if (target is CommunicationHub.KeyboardKeyCode keyboardKeyCode)
            {
                return new()
                {
                    Key = (KeyCode)keyboardKeyCode,
                    Action = action.PressAction == CommunicationHub.PressAction.Released ?
                                    MacroActionType.Up : MacroActionType.Down,
                    Time = Convert.ToInt32(action.DelayTime),
                };
            }
            else
            {
                target = action.Key.Target;
                if (target is CommunicationHub.MouseKeyCode mouseKeyCode)
                {
                    // A mouse button that is not listed below stays KeyCode.None.
                    var keyCode = KeyCode.None;
                    switch (mouseKeyCode)
                    {
                        case CommunicationHub.MouseKeyCode.LeftButton: keyCode = KeyCode.MouseLeft; break;
                        case CommunicationHub.MouseKeyCode.RightButton: keyCode = KeyCode.MouseRight; break;
                        case CommunicationHub.MouseKeyCode.MiddleButton: keyCode = KeyCode.MouseWheel; break;
                        case CommunicationHub.MouseKeyCode.BackButton: keyCode = KeyCode.MouseBackward; break;
                        case CommunicationHub.MouseKeyCode.ForwardButton: keyCode = KeyCode.MouseForward; break;
                        case CommunicationHub.MouseKeyCode.DpiButton: keyCode = KeyCode.MouseDPI; break;

                    }

                    return new()
                    {
                        Key = keyCode,
                        Action = action.PressAction == CommunicationHub.PressAction.Released ?
                                MacroActionType.Up : MacroActionType.Down,
                        Time = Convert.ToInt32(action.DelayTime),
                    };
                }
                else
                {
                    target = action.Key.Target;
                    if (target is CommunicationHub.MouseWheelCode mouseWheelCode)
                    {
                        // As with stored actions, a Pressed wheel step becomes an Up row. A
                        // Released wheel step gives no row.
                        if (mouseWheelCode == CommunicationHub.MouseWheelCode.ScrollUp && action.PressAction == CommunicationHub.PressAction.Pressed)
                        {
                            return new()
                            {
                                Key = KeyCode.MouseWheelUp,
                                Action = MacroActionType.Up,
                                Time = Convert.ToInt32(action.DelayTime),
                            };
                        }
                        else if (mouseWheelCode == CommunicationHub.MouseWheelCode.ScrollDown && action.PressAction == CommunicationHub.PressAction.Pressed)
                        {
                            return new()
                            {
                                Key = KeyCode.MouseWheelDown,
                                Action = MacroActionType.Up,
                                Time = Convert.ToInt32(action.DelayTime),
                            };
                        }
                    }

                }

                return null;
            }
        }

        /// <summary>
        /// Rebuilds Macros from a preset's actions. A null preset leaves the current rows as they
        /// are. A null Actions list throws inside the try, is logged, and also leaves the rows
        /// unchanged.
        /// </summary>
        private void UpdateMacroPanel(MacroConfig preset)
        {
            try
            {
                if (preset is null)
                {
                    return;
                }
                ObservableCollection<MacroItem> menuItems = [];
                for (int i = 0; i < preset.Actions.Count; i++)
                {
                    var action = preset.Actions[i];
                    var macroItem = ConvertMacroAction(action);
                    if (macroItem is not null)
                    {
                        menuItems.Add(macroItem);
                    }
                }
                // Assigned as a whole new collection, so one Macros change notification carries
                // the complete list.
                Macros = menuItems;
            }
            catch (Exception exp)
            {
                Log.Error("UpdateMacroPanel error: " + exp.Message);
            }
        }

        /// <summary>
        /// Sets the picker silently, so the change handler does not rewrite the preset, announce it
        /// or save it. A play action outside these three cases leaves the index as it was.
        /// </summary>
        private void UpdateSelectedMacroPlayAction(MacroConfig preset)
        {
            if (preset.MacroPlayAction == CommunicationHub.MacroPlayAction.PlayOnce)
            {
                UpdateSelectedMacroPlayActionIdxSiliently(0);
            }
            else if (preset.MacroPlayAction == CommunicationHub.MacroPlayAction.ToggleContinuously)
            {
                UpdateSelectedMacroPlayActionIdxSiliently(1);
            }
            else if (preset.MacroPlayAction == CommunicationHub.MacroPlayAction.WhileKeyPressed)
            {
                UpdateSelectedMacroPlayActionIdxSiliently(2);
            }
        }

        /// <summary>
        /// Subscribed on the current preset by OnCurrentPresetChanged. A change to Name tells
        /// listeners on this BaseId and saves the preset. Changes to other properties are ignored.
        /// </summary>
        private void NameChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == nameof(MacroConfig.Name) && CurrentPreset is not null)
                {
                    WeakReferenceMessenger.Default.Send<ChangeMacroName, ulong>(new ChangeMacroName(CurrentPreset), BaseId);
                    if (Presets is not null)
                    {
                        SavePrest(CurrentPreset);
                    }
                }
            }
            catch (Exception exp)
            {
                Log.Error("NameChanged error: " + exp.Message);
            }
        }

        /// <summary>
        /// Stops recording, empties the rows and collapses the view. The silent collapse leaves the
        /// preset's saved IsExpanded unchanged.
        /// </summary>
        private void ResetMacroPanel()
        {
            IsRecording = false;

            Macros = [];
            UpdateIsExpandedViewSilently(false);
        }

        /// <summary>
        /// This finds the preset's stored entry in MacroStroagePresets by Id and overwrites it,
        /// then persists all app storage. A preset not found in Presets or in storage is not
        /// saved.
        /// </summary>
        private void SavePrest(MacroConfig preset)
        {
            // Writes happen only if the preset is in Presets and a stored entry has its Id. A
            // conversion failure or a missing Id writes nothing and logs nothing.
            try
            {
                // The preset must be found in Presets before anything is written. The index is not
                // used after this check.
                var index = Presets.IndexOf(preset);
                if (index < 0)
                {
                    Log.Error("Saving fail! Cannot found preset in Presets.");
                    return;
                }

                var macroStorage = MacroConfigToMacroStorageConfig(preset);
                // Storage is matched by Id rather than by position, so the two lists can be in
                // different orders.
                var storageIndex = MacroStroagePresets.IndexOf(MacroStroagePresets.FirstOrDefault(p => p.Id == preset.Id));
                if (macroStorage != null && storageIndex >= 0)
                {
                    MacroStroagePresets[storageIndex] = macroStorage;
                    StorageCenter.Instance.SaveAppStorage();
                }
            }
            catch (Exception exp)
            {
                Log.Error("SavePrest error: " + exp.Message);
            }
        }

        /// <summary>
        /// Writes the panel rows back into the current preset, announces the preset and saves it.
        /// It does nothing while recording or when no preset is loaded.
        /// </summary>
        [RelayCommand]
        public void OnMacrosUpdated()
        {
            try
            {
                if (CurrentPreset is null || IsRecording)
                {
                    return;
                }

                // Wheel rows always get MACRO_PRESSED_DELAY. For example, a wheel-up row with Time
                // 500 is stored with delay 30, while a key row with Time 120 keeps 120.
                CurrentPreset.Actions = Macros.Select(m => new MacroAction()
                {
                    DelayTime = (m.Key == KeyCode.MouseWheelUp || m.Key == KeyCode.MouseWheelDown) ? MACRO_PRESSED_DELAY : Convert.ToUInt32(m.Time),
                    Key = ConvertKey(m.Key),
                    PressAction = ConvertActionType(m.Action),
                }).ToList();

                // Only the announced copy gets uniform delays. CurrentPreset keeps the panel's own
                // times, and that is what gets saved.
                var preset = CurrentPreset;
                if (CurrentPreset.IsStandardTiming)
                {
                    preset = StandalizeDelayTime(CurrentPreset, StandardTime);
                }

                WeakReferenceMessenger.Default.Send<MacroAssignmentMessage, ulong>(new(preset, true), BaseId);
                SavePrest(CurrentPreset);
            }
            catch (Exception exp)
            {
                Log.Error("OnMacrosUpdated error: " + exp.Message);
            }
        }

        private bool CanShowHoldRepeatOption(DeviceMessage deviceMsg)
        {
            // Called only after HasReceivedResponse is checked, so a reply is present.
            var mode = deviceMsg.Response.DeviceInfo.DeviceModel;
            return mode.IsSupportedHoldRepeat();
        }

        [RelayCommand]
        public void NewPreset()
        {
            try
            {
                ResetMacroPanel();
                var newPreset = new MacroConfig()
                {
                    Id = Guid.NewGuid(),
                    Name = "New Macro",
                    Actions = [],
                };

                Presets.Add(newPreset);
                // Setting the property runs OnCurrentPresetChanged, which subscribes NameChanged,
                // shows the empty panel and announces the preset. The storage entry is added only
                // after that.
                CurrentPreset = newPreset;

                var macroStorage = MacroConfigToMacroStorageConfig(newPreset);
                if (macroStorage != null)
                {
                    MacroStroagePresets.Add(macroStorage);
                    StorageCenter.Instance.SaveAppStorage();
                }
            }
            catch (Exception exp)
            {
                Log.Error("New Preset error: " + exp.Message);
            }
        }

        [RelayCommand]
        public void DeletePreset(MacroConfig preset)
        {
            try
            {
                ResetMacroPanel();
                Presets.Remove(preset);
                WeakReferenceMessenger.Default.Send<RemoveMacroAssignment, ulong>(new RemoveMacroAssignment(preset), BaseId);

                // Storage is matched by Id. If no entry matches, nothing is written.
                var macroStorage = MacroStroagePresets.FirstOrDefault<MacroStorageConfig>(p => p.Id == preset.Id);
                if (macroStorage != null)
                {
                    MacroStroagePresets.Remove(macroStorage);
                    StorageCenter.Instance.SaveAppStorage();
                }
            }
            catch (Exception exp)
            {
                Log.Error("Delete Preset error: " + exp.Message);
            }
        }

        [RelayCommand]
        public void DuplicatePreset(MacroConfig preset)
        {
            try
            {
                ResetMacroPanel();
                // Each action is a new MacroAction object, but it shares its Key instance with the
                // source action.
                MacroConfig newPreset = new()
                {
                    Id = Guid.NewGuid(),
                    Name = $"{preset.Name} Copy",
                    GroupId = preset.GroupId,

                    MacroPlayAction = preset.MacroPlayAction,
                    RepeatTime = preset.RepeatTime,

                    IsExpanded = preset.IsExpanded,
                    IsStandardTiming = preset.IsStandardTiming,
                    StandardTime = preset.StandardTime,

                    Actions = preset.Actions.Select(a => new MacroAction()
                    {
                        DelayTime = a.DelayTime,
                        Key = a.Key,
                        PressAction = a.PressAction,
                    }).ToList(),
                };

                Presets.Add(newPreset);

                var macroStorage = MacroConfigToMacroStorageConfig(newPreset);
                if (macroStorage != null)
                {
                    MacroStroagePresets.Add(macroStorage);
                    StorageCenter.Instance.SaveAppStorage();
                }

                // The copy is selected last, so its stored entry already exists when
                // OnCurrentPresetChanged runs.
                CurrentPreset = newPreset;
            }
            catch (Exception exp)
            {
                Log.Error("Duplicate Preset error: " + exp.Message);
            }
        }

        partial void OnCurrentPresetChanged(MacroConfig oldValue, MacroConfig newValue)
        {
            // Loads the newly selected preset into every editor control and announces it. A null
            // preset only disables the right panel.
            try
            {
                // The reset runs before the flag check, so even a silent change empties the panel
                // and collapses the view.
                ResetMacroPanel();
                if (_ignoreCurrentPresetChanged)
                {
                    // A silent change skips everything below, including moving the NameChanged
                    // subscription.
                    return;
                }

                if (oldValue is not null)
                {
                    oldValue.PropertyChanged -= NameChanged;
                }

                if (newValue is not null)
                {
                    newValue.PropertyChanged += NameChanged;
                    UpdateSelectedMacroPlayAction(newValue);
                    // The control values are written silently, so loading a preset does not save
                    // it again.
                    UpdateIsExpandedViewSilently(newValue.IsExpanded);
                    UpdateIsStandardTimingSilently(newValue.IsStandardTiming);

                    var preset = newValue;
                    // With standard timing on, the panel and the message show uniform delays. For
                    // example, a StandardTime of 50 shows every action at 50.
                    if (newValue.IsStandardTiming)
                    {
                        UpdateStandardTimeSiliently(newValue.StandardTime);
                        preset = StandalizeDelayTime(newValue, newValue.StandardTime);
                    }
                    UpdateMacroPanel(preset);
                    IsEnableRightPanel = true;
                    // Sent with false, while the edit handlers below and OnMacrosUpdated send
                    // true.
                    WeakReferenceMessenger.Default.Send<MacroAssignmentMessage, ulong>(new(preset, false), BaseId);
                }
                else
                {
                    IsEnableRightPanel = false;
                }
            }
            catch (Exception exp)
            {
                Log.Error("OnCurrentPresetChanged error: " + exp.Message);
            }
        }

        partial void OnIsExpandedViewChanged(bool value)
        {
            // A user toggle of the expanded view is copied into the other two flags and saved on
            // the preset. No assignment message is sent.
            try
            {
                if (_ignoreIsExpandedView)
                {
                    return;
                }

                IsExpanded = value;
                ShowTiming = value;
                if (CurrentPreset is not null)
                {
                    CurrentPreset.IsExpanded = value;
                    SavePrest(CurrentPreset);
                }
            }
            catch (Exception exp)
            {
                Log.Error("OnIsExpandedViewChanged error: " + exp.Message);
            }
        }

        partial void OnIsStandardTimingChanged(bool value)
        {
            // Turns uniform timing on or off for the current preset, records the current
            // StandardTime on it, refreshes the panel, announces it and saves it.
            try
            {
                if (_ignoreIsStandardTiming)
                {
                    return;
                }

                if (CurrentPreset is not null)
                {
                    var preset = CurrentPreset;
                    // Turning it off leaves preset as CurrentPreset, so the panel and the message
                    // go back to each action's own delay.
                    if (value)
                    {
                        preset = StandalizeDelayTime(CurrentPreset, StandardTime);
                    }

                    CurrentPreset.IsStandardTiming = value;
                    CurrentPreset.StandardTime = StandardTime;

                    UpdateMacroPanel(preset);
                    WeakReferenceMessenger.Default.Send<MacroAssignmentMessage, ulong>(new(preset, true), BaseId);
                    SavePrest(CurrentPreset);
                }
            }
            catch (Exception exp)
            {
                Log.Error("OnIsStandardTimingChanged error: " + exp.Message);
            }
        }

        partial void OnStandardTimeChanged(uint value)
        {
            // A new uniform delay is applied only while standard timing is on and a preset is
            // loaded. Otherwise the value just sits in StandardTime until standard timing is
            // enabled.
            try
            {
                if (_ignoreStandardTimeChanged)
                {
                    return;
                }

                if (IsStandardTiming && CurrentPreset is not null)
                {
                    // The copy is built before StandardTime is stored on CurrentPreset.
                    // StandalizeDelayTime does not read the preset's StandardTime, so this order
                    // does not change the result.
                    var preset = StandalizeDelayTime(CurrentPreset, value);
                    CurrentPreset.StandardTime = value;
                    UpdateMacroPanel(preset);

                    WeakReferenceMessenger.Default.Send<MacroAssignmentMessage, ulong>(new(preset, true), BaseId);
                    SavePrest(CurrentPreset);
                }
            }
            catch (Exception exp)
            {
                Log.Error("OnStandardTimeChanged error: " + exp.Message);
            }
        }

        partial void OnSelectedMacroPlayActionIdxChanged(int value)
        {
            // Maps a user pick in the play-mode picker onto the current preset, then announces it
            // and saves it.
            try
            {
                if (_ignoreSelectedMacroPlayActionIdxChanged)
                {
                    return;
                }

                if (CurrentPreset is not null)
                {
                    // An index outside 0 to 2 leaves MacroPlayAction as it was, but the preset is
                    // still announced and saved.
                    if (value == 0)
                    {
                        CurrentPreset.MacroPlayAction = CommunicationHub.MacroPlayAction.PlayOnce;
                    }
                    else if (value == 1)
                    {
                        CurrentPreset.MacroPlayAction = CommunicationHub.MacroPlayAction.ToggleContinuously;
                    }
                    else if (value == 2)
                    {
                        CurrentPreset.MacroPlayAction = CommunicationHub.MacroPlayAction.WhileKeyPressed;
                    }

                    var preset = CurrentPreset;
                    if (CurrentPreset.IsStandardTiming)
                    {
                        preset = StandalizeDelayTime(CurrentPreset, StandardTime);
                    }
                    WeakReferenceMessenger.Default.Send<MacroAssignmentMessage, ulong>(new(preset, true), BaseId);
                    SavePrest(CurrentPreset);
                }
            }
            catch (Exception exp)
            {
                Log.Error("OnSelectedMacroPlayActionIdxChanged error: " + exp.Message);
            }
        }

        /// <summary>
        /// Returns a new MacroConfig and never changes config. Every copied action takes its delay
        /// from the StandardTime property, while time only sets the copy's StandardTime. In
        /// OnStandardTimeChanged the two are equal, because the generated setter stores the value
        /// before the hook runs. For example, delays of 10, 80 and 200 with StandardTime 50 become
        /// 50, 50 and 50. Keys are shared with config, not copied.
        /// </summary>
        private MacroConfig StandalizeDelayTime(MacroConfig config, uint time)
        {
            List<MacroAction> actions = [];
            for (int i = 0; i < config.Actions.Count; i++)
            {
                var action = config.Actions[i];
                actions.Add(new()
                {
                    DelayTime = StandardTime,
                    Key = action.Key,
                    PressAction = action.PressAction,
                });
            }
            return new MacroConfig()
            {
                Id = config.Id,
                GroupId = config.GroupId,
                Name = config.Name,
                Actions = actions,
                MacroPlayAction = config.MacroPlayAction,
                RepeatTime = config.RepeatTime,
                IsExpanded = config.IsExpanded,
                IsStandardTiming = config.IsStandardTiming,
                StandardTime = time,
            };
        }

        /// <summary>
        /// Static factory that passes both arguments unchanged to the constructor.
        /// </summary>
        public static AssignMacroViewModel Create(ulong baseId, ObservableCollection<MacroStorageConfig> presets)
        {
            return new AssignMacroViewModel(baseId, presets);
        }
    }
}
