/*
 * Drives a clickable keyboard-layout preview in which each key's KeyAssignment holds a separate
 * status for each SwitchLayer (Base and Fn). Create builds the preview from the device key
 * configuration and stored key data. Key presses and messenger messages, keyed by BaseId, then
 * change the status of one key or of every matching key. After each change the whole layout is
 * packed per layer and pushed through CommunicationHubManager, and it can also be sent as a
 * FunctionAssignmentSaveMessage. OnActivated registers the message handlers and a lighting frame
 * handler, and OnDeactivated removes them. Previews drawn with colour also send each media key's
 * fill colour as custom LED frame data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Common;
using BELDATIX.Common;
using BELDATIX.Common.Device;
using BELDATIX.Commons;
using BELDATIX.Configurations;
using BELDATIX.Configurations.Keyboards;
using BELDATIX.Controls.Previews;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages.Keys;
using BELDATIX.Models.Keys;
using BELDATIX.Models.Storages.Keys;
using MediaDACSourceKeyCode = CommunicationHub.MediaDACSourceKeyCode;
using CommunicationHub;
using Splat;
using System.Collections.Frozen;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Keys;

/// <summary>
/// Key preview view model
/// </summary>
public partial class KeyPreviewViewModel : PreviewViewModelBase
{

    /// <summary>
    /// Profile index and reset flag are copied from the device key configuration in Create and
    /// passed to every hub call made by the ApplyAndSave methods.
    /// </summary>
    private uint _currentProfileIndex;
    private bool _resetMcu;
    /// <summary>
    /// Set from deviceInfo.DeviceModel in Create and read only by ApplyAndSaveColor, to choose the
    /// black-fill substitution.
    /// </summary>
    private Products _product;
    
    /// <summary>
    /// Device identifier used both as the messenger token for every Register, Unregister and Send
    /// here and as the target of every hub call.
    /// </summary>
    [ObservableProperty]
    private ulong _baseId;

    [ObservableProperty]
    private KeysPreviewConfig _previewConfig;

    [ObservableProperty]
    private ObservableCollection<string> _availableLayers;
    
    /// <summary>
    /// The key currently picked for assignment, or null when none is picked. KeyAssignmentMessage
    /// and MacroAssignmentMessage apply their change only to this key.
    /// </summary>
    private KeyElement _previewKeyElement;
    /// <summary>
    /// Width of the key with the smallest area, set when PreviewConfig changes. IsShowShortName
    /// compares every key against it.
    /// </summary>
    private double _minWidth;
    private readonly CommunicationHubManager _communicationHubManager;
    private readonly LightEngineManager _lightEngineManager;
    /// <summary>
    /// Set when a key is selected, so that the next ReleaseKeyAssignment call only clears this flag
    /// and returns instead of releasing the new selection.
    /// </summary>
    private bool ignoreClick;
    /// <summary>
    /// True while a key selected through the Select action is waiting to be released by
    /// ReleaseKeyAssignment.
    /// </summary>
    private bool isKeySelected;

    /// <summary>
    /// Starts at -1, which LAYER_INDEX_MAP does not contain, so every path that looks up the layer
    /// needs this to be 0 or 1 first. Create sets it to 0.
    /// </summary>
    [ObservableProperty]
    private int _selectedLayerIndex = -1;

    [ObservableProperty]
    private ObservableCollection<string> _displayLayers = new ObservableCollection<string>();

    /// <summary>
    /// Recomputed from the key sizes whenever PreviewConfig changes. When it is false,
    /// IsShowShortName always returns false.
    /// </summary>
    private bool _hasMultipleKeySizes = true;

    /// <summary>
    /// In design mode the constructor fills sample data. In every mode it resolves both managers
    /// from AppLocator, and later code reaches them only through null-conditional calls.
    /// </summary>
    public KeyPreviewViewModel()
    {
        if (Avalonia.Controls.Design.IsDesignMode)
        {
            // Design-time sample values only, so that the previewer has a layout, an image and two
            // layer names to draw.
            BaseId = 7799076;
            var configuration = new AlloyRiseConfiguration();
            var countryCode = CommunicationHub.CountryCode.KEY_105_UK;
            var keyLayouts = configuration.GetKeyLayout(countryCode);
            PreviewConfig = new KeysPreviewConfig
            {
                Image = configuration.GetKeyLayoutImage(countryCode, CommunicationHub.SKUColor.BlackBlack),
                KeyLayouts = keyLayouts
            };

            DisplayLayers =
            [
                "Base Layer",
                "FN Layer"
            ];
        }
        
        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
        _lightEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, LightEngineManager>();
    }

    // Mapping from UI combo-box index → SwitchLayer enum
    // Order must match DisplayLayers population order
    private static readonly ReadOnlyDictionary<int, SwitchLayer> LAYER_INDEX_MAP =
        new(new Dictionary<int, SwitchLayer>
        {
            [0] = SwitchLayer.Base,   // index 0 → "Base Layer"
            [1] = SwitchLayer.Fn      // index 1 → "FN Layer"
        });

    /// <summary>
    /// RelayCommand generates ReleaseKeyAssignmentCommand from this method. It releases the key
    /// picked by Select: the blank "assigning" look is first replaced by the key's real name and
    /// icon, and then the key is deselected and forgotten.
    /// </summary>
    [RelayCommand]
    private void ReleaseKeyAssignment()
    {
        if (ignoreClick)
        {
            ignoreClick = false;
            return;
        }

        if (isKeySelected)
        {
            // Restores the picked key's name, icon and active state before it is deselected, so
            // that a key left without a new assignment does not stay blank.
            var currentLayer = LAYER_INDEX_MAP[SelectedLayerIndex];
            CheckPreviewKeyAssigning(currentLayer);
            isKeySelected = false;
            ClearPreviewKeyElement();
            _previewKeyElement = null;
        }
    }

    /// <summary>
    /// Moves the KeyPressed subscription from the old config to the new one. It then derives the
    /// sizing data used for name display and pushes key, macro and colour data to the device with
    /// isSave false, so nothing is re-saved at load.
    /// </summary>
    partial void OnPreviewConfigChanged(KeysPreviewConfig oldValue, KeysPreviewConfig newValue)
    {
        if (oldValue != null)
        {
            oldValue.KeyPressed -= OnKeysPreviewConfigKeyPressed;
        }

        if (newValue != null)
        {
            newValue.KeyPressed += OnKeysPreviewConfigKeyPressed;

            // Orders keys by area. For example, keys of 40x40 and 80x40 give _minWidth 40. If
            // KeyLayouts is empty, FirstOrDefault returns null and the previous _minWidth is kept.
            var smallestKey = newValue.KeyLayouts
                .OrderBy(k => k.Size.Width * k.Size.Height)
                .FirstOrDefault();
            if (smallestKey != null)
            {
                _minWidth = smallestKey.Size.Width;
            }

            _hasMultipleKeySizes = HasMultipleKeySizes(newValue.KeyLayouts);
            ApplyAndSaveKeyAssignment(newValue, false);
            ApplyAndSaveMacroAssignment(newValue, false);
            ApplyAndSaveColor(newValue, false);
        }
    }

    /// <summary>
    /// The first change away from -1, made by Create, is ignored because OnActivated calls
    /// UpdateKeyAssignment itself. Later layer switches redraw every key and drop the current
    /// selection.
    /// </summary>
    partial void OnSelectedLayerIndexChanged(int oldValue, int newValue)
    {
        if (oldValue == -1)
        {
            return;
        }

        UpdateKeyAssignment(newValue);
        ClearPreviewKeyElement();
        _previewKeyElement = null;
    }
    
    protected override void OnActivated()
    {
        base.OnActivated();
        
        // Redraws all keys for the current layer. This needs SelectedLayerIndex to be 0 or 1
        // already.
        UpdateKeyAssignment(SelectedLayerIndex);
            
        // Register for messages
        WeakReferenceMessenger.Default.Register<KeyAssignmentMessage, ulong>(this,
            BaseId,
            (recipient, keyAssignmentMessage) =>
            {
                // Applies an assigned key to the picked key on the current layer and clears that
                // layer's macro, so a layer holds either a key or a macro. The key stays picked
                // afterwards.
                var unifiedKey = keyAssignmentMessage.Assigned;
                if (_previewKeyElement == null) return;
                
                // Disabled keys and keys whose Context is not a KeyAssignment are left unchanged.
                var keyAssignment = _previewKeyElement.Context as KeyAssignment;
                if (keyAssignment != null && !_previewKeyElement.IsDisable)
                {
                    var currentLayer = LAYER_INDEX_MAP[SelectedLayerIndex];
                    keyAssignment.SetAssignedKey(currentLayer, unifiedKey);
                    keyAssignment.SetMacro(currentLayer, null);

                    _previewKeyElement.DisplayName = GetDisplayName(currentLayer,
                        keyAssignment, IsShowShortName(_previewKeyElement));
                    _previewKeyElement.IconPath = GetIconPath(currentLayer, keyAssignment);

                    ApplyAndSaveKeyAssignment(PreviewConfig);
                }
            });

        WeakReferenceMessenger.Default.Register<MacroAssignmentMessage, ulong>(this,
            BaseId,
            (recipient, macroassignmentMessage) =>
            {
                try
                {
                    // When a macro definition itself changed, every key on every layer that holds
                    // a macro with the same Id gets a fresh MacroConfig built from the message.
                    // Only the macro part is then pushed and saved, and the picked key is not
                    // touched.
                    if (PreviewConfig != null && macroassignmentMessage.IsMacroConfigChanged)
                    {
                        foreach (SwitchLayer layer in Enum.GetValues(typeof(SwitchLayer)))
                        {
                            var previewKeyElements = PreviewConfig.KeyLayouts;
                            foreach (var keyElement in previewKeyElements)
                            {
                                if (keyElement.Context is not KeyAssignment keyAssignment)
                                {
                                    continue;
                                }

                                if (!keyAssignment.KeyStatus.TryGetValue(layer, out var status) 
                                    || status == null || status.AssignedMacro == null)
                                {
                                    continue;
                                }

                                var macroConfig = macroassignmentMessage.AssignedMacro;
                                if (status.AssignedMacro.Id == macroConfig.Id)
                                {
                                    // A new MacroConfig is built for each matching key, while
                                    // Actions still refers to the message's collection.
                                    keyAssignment.SetMacro(layer, new MacroConfig
                                    {
                                        Id = macroConfig.Id,
                                        Name = macroConfig.Name,
                                        GroupId = macroConfig.GroupId,
                                        Actions = macroConfig.Actions,
                                        MacroPlayAction = macroConfig.MacroPlayAction,
                                        RepeatTime = macroConfig.RepeatTime,
                                        IsExpanded = macroConfig.IsExpanded,
                                        IsStandardTiming = macroConfig.IsStandardTiming,
                                        StandardTime = macroConfig.StandardTime,
                                    });
                                }
                            }
                        }

                        ApplyAndSaveMacroAssignment(PreviewConfig);
                        return;
                    }

                    // Otherwise the message assigns a macro to the picked key on the current layer
                    // and clears that layer's key assignment, which is the mirror of the
                    // KeyAssignmentMessage handler.
                    if (_previewKeyElement == null) return;
                
                    var keyAssignmentInfo = _previewKeyElement.Context as KeyAssignment;
                    if (keyAssignmentInfo != null && !_previewKeyElement.IsDisable)
                    {
                        var currentLayer = LAYER_INDEX_MAP[SelectedLayerIndex];
                        keyAssignmentInfo.SetMacro(currentLayer, macroassignmentMessage.AssignedMacro);
                        keyAssignmentInfo.SetAssignedKey(currentLayer, null);

                        _previewKeyElement.DisplayName = GetDisplayName(currentLayer,
                            keyAssignmentInfo, IsShowShortName(_previewKeyElement));
                        _previewKeyElement.IconPath = GetIconPath(currentLayer, keyAssignmentInfo);

                        ApplyAndSaveMacroAssignment(PreviewConfig);
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error($"MacroAssignmentMessage MSG error: {ex.Message}");
                }
            });
        
        WeakReferenceMessenger.Default.Register<RemoveMacroAssignment, ulong>(this, 
            BaseId,
            (recipient, removeMacroAssignmentMessage) =>
            {
                try
                {
                    if (PreviewConfig != null)
                    {
                        // Clears the removed macro from every key and every layer that references
                        // its Id, redraws those keys as inactive, and then pushes and saves the
                        // macro data once.
                        foreach (SwitchLayer switchLayer in Enum.GetValues(typeof(SwitchLayer)))
                        {
                            foreach (var keyElement in PreviewConfig.KeyLayouts)
                            {
                                if (keyElement.Context is not KeyAssignment keyAssignment)
                                {
                                    continue;
                                }
                                
                                if (!keyAssignment.KeyStatus.TryGetValue(switchLayer, out var status) 
                                    || status == null || status.AssignedMacro == null)
                                {
                                    continue;
                                }

                                var macroConfig = removeMacroAssignmentMessage.RemovedMacro;
                                if (status.AssignedMacro.Id == macroConfig.Id)
                                {
                                    keyAssignment.SetMacro(switchLayer, null);

                                    keyElement.DisplayName = GetDisplayName(switchLayer,
                                        keyAssignment, IsShowShortName(keyElement));
                                    keyElement.IconPath = GetIconPath(switchLayer, keyAssignment);
                                    keyElement.IsActive = false;
                                }
                            }

                            // This runs once per layer, and it drops any pending selection because
                            // the picked key may have held the removed macro.
                            _previewKeyElement = null;
                        }
                        
                        ApplyAndSaveMacroAssignment(PreviewConfig);
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error($"RemoveMacroAssignment MSG error: {ex.Message}");
                }
            });

        WeakReferenceMessenger.Default.Register<ChangeMacroName, ulong>(this, BaseId,
            (recipient, changeMacroNameMessage) =>
            {
                try
                {
                    if (PreviewConfig != null)
                    {
                        // Renames the stored macro in place on every matching key and shows the
                        // new name. No hub call or save message is sent here.
                        foreach (SwitchLayer switchLayer in Enum.GetValues(typeof(SwitchLayer)))
                        {
                            foreach (var keyElement in PreviewConfig.KeyLayouts)
                            {
                                if (keyElement.Context is not KeyAssignment keyAssignment)
                                {
                                    continue;
                                }

                                if (!keyAssignment.KeyStatus.TryGetValue(switchLayer, out var status)
                                    || status == null || status.AssignedMacro == null)
                                {
                                    continue;
                                }

                                var macroConfig = changeMacroNameMessage.TargetMacro;
                                if (status.AssignedMacro.Id == macroConfig.Id)
                                {
                                    status.AssignedMacro.Name = macroConfig.Name;
                                    keyElement.DisplayName = macroConfig.Name;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error($"ChangeMacroName MSG error: {ex.Message}");
                }
            });

        WeakReferenceMessenger.Default.Register<ResetFunctionAssignmentMessage, ulong>(this, BaseId,
            (recipient, keyAssignmentMessage) =>
            {
                if (PreviewConfig is null)
                {
                    return;
                }

                // Resets only the current layer. Keys without a status on that layer are skipped,
                // and each remaining key goes through ResetToOrigin before both kinds of data are
                // pushed and saved once.
                var currentLayer = LAYER_INDEX_MAP[SelectedLayerIndex];
                foreach (var keyElement in PreviewConfig.KeyLayouts)
                {
                    if (keyElement.Context is not KeyAssignment keyAssignment)
                    {
                        continue;
                    }
                    
                    if (!keyAssignment.KeyStatus.TryGetValue(currentLayer, out var status) || status == null)
                    {
                        continue;
                    }

                    ResetToOrigin(currentLayer, keyElement);
                    _previewKeyElement = null;
                }

                ApplyAndSaveKeyAssignment(PreviewConfig);
                ApplyAndSaveMacroAssignment(PreviewConfig);
            });

        // Incoming lighting frames for this device are painted onto the preview by RefreshLayouts.
        _lightEngineManager?.RegisterFrameHandler(BaseId, RefreshLayouts);

        // Only previews drawn with colour watch FillColor, so that a colour edit on a key is sent
        // as LED data at once.
        if (PreviewConfig != null && PreviewConfig.IsDrawWithColor)
        {
            foreach (var keyElement in PreviewConfig.KeyLayouts)
            {
                keyElement.PropertyChanged += Key_PropertyChanged;
            }
        }
    }

    /// <summary>
    /// Undoes the registrations made in OnActivated, removes the FillColor subscriptions and
    /// deselects the picked key.
    /// </summary>
    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        
        WeakReferenceMessenger.Default.Unregister<KeyAssignmentMessage, ulong>(this, BaseId);
        WeakReferenceMessenger.Default.Unregister<MacroAssignmentMessage, ulong>(this, BaseId);
        WeakReferenceMessenger.Default.Unregister<ResetFunctionAssignmentMessage, ulong>(this, BaseId);
        _lightEngineManager?.UnregisterFrameHandler(BaseId, RefreshLayouts);

        if (PreviewConfig != null)
        {
            foreach (var keyElement in PreviewConfig.KeyLayouts)
            {
                keyElement.PropertyChanged -=  Key_PropertyChanged;
            }
        }
        
        ClearPreviewKeyElement();
        _previewKeyElement = null;
    }
    
    /// <summary>
    /// A FillColor change on any watched key resends the colours of all media keys, not just the
    /// changed one, and saves them.
    /// </summary>
    private void Key_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(KeyElement.FillColor))
        {
            ApplyAndSaveColor(PreviewConfig);
        }
    }


    /// <summary>
    /// Builds one LED code and colour pair per media key, in KeyLayouts order, and sends them
    /// together. For example, a Custom2 key filled red becomes (CustomLed2, red). Non-media keys
    /// and previews not drawn with colour contribute nothing, and with no pairs nothing is sent or
    /// saved.
    /// </summary>
    private void ApplyAndSaveColor(KeysPreviewConfig? previewConfig, bool isSave = true)
    {
        if (previewConfig == null)
        {
            return;
        }

        if (!previewConfig.IsDrawWithColor)
        {
            return;
        }

        var colors = new List<(LedKeyCode ColorCode, Avalonia.Media.Color ColorValue)>(); 
        foreach (var keyElement in previewConfig.KeyLayouts)
        {
            if (keyElement.Context is not KeyAssignment keyAssignment)
            {
                continue;
            }

            var original = keyAssignment.OriginalKey.Target;
            if (original is not MediaDACSourceKeyCode mediaKey)
            {
                continue;
            }

            // Only media keys carry a colour; any media code not listed falls back to CustomLed1.
            var ledKey = mediaKey switch
            {
                MediaDACSourceKeyCode.Custom1 => LedKeyCode.CustomLed1, 
                MediaDACSourceKeyCode.Custom2 => LedKeyCode.CustomLed2, 
                MediaDACSourceKeyCode.Custom3 => LedKeyCode.CustomLed3, 
                MediaDACSourceKeyCode.Custom4 => LedKeyCode.CustomLed4, 
                MediaDACSourceKeyCode.Custom5 => LedKeyCode.CustomLed5, 
                MediaDACSourceKeyCode.Custom6 => LedKeyCode.CustomLed6, 
                _ => LedKeyCode.CustomLed1 // Default case
            };

            // Only when the product is Unknown, a black fill is replaced by the colour with alpha
            // 255, red 0, green 0 and blue 1. Every other fill is sent unchanged.
            var fillColor = _product == Products.Unknown && keyElement.FillColor == Colors.Black 
                ? new Avalonia.Media.Color(255, 0, 0, 1) 
                : keyElement.FillColor;
            colors.Add((ledKey, fillColor));
        }
            
        if (colors.Count > 0)
        {
            // The pair list is wrapped as the only element of the outer collection and sent with a
            // count of 1 for the custom frame target.
            _communicationHubManager?.SetFrameLightData(BaseId,
                [colors],
                1U,
                LightingStoringScenarios.ApplicationLighting,
                0,
                CommunicationHub.FrameLightTarget.Custom);

            if (isSave)
            {
                // Only the colour values are saved, in the same order as the pairs. The LED codes
                // are not part of the save message.
                var saveColors = new ObservableCollection<Avalonia.Media.Color>(colors.Select(item => item.ColorValue).ToList());

                WeakReferenceMessenger.Default.Send(new FunctionAssignmentSaveMessage
                {
                    Colors = saveColors
                }, BaseId);
            }
        }
    }
    
    /// <summary>
    /// Handles actions from the preview control. Each action first restores any key still shown as
    /// "assigning" and then acts on the pressed key in the current layer.
    /// </summary>
    private void OnKeysPreviewConfigKeyPressed(KeyPressAction action, KeyElement keyElement)
    {
        var currentLayer = LAYER_INDEX_MAP[SelectedLayerIndex];
        CheckPreviewKeyAssigning(currentLayer);
        
        switch (action)
        {
            case KeyPressAction.Select:
            {
                ClearPreviewKeyElement();

                // A disabled key is not picked or blanked, but KeySelectMessage is still sent for
                // it.
                if (!keyElement.IsDisable)
                {
                    // An empty DisplayName together with IsActive true is the "assigning" look
                    // that IsKeyAssigning detects later to restore the key.
                    keyElement.DisplayName = string.Empty;
                    keyElement.IsActive = true;
                    keyElement.IconPath = null;
                    keyElement.IsSelected = true;

                    _previewKeyElement = keyElement;

                    ignoreClick = true;
                    isKeySelected = true;
                }
                
                WeakReferenceMessenger.Default.Send(new KeySelectMessage(keyElement, currentLayer), BaseId);
                break;
            }

            // Reset, Enable and Disable each drop the pending selection and push and save both the
            // key and the macro data.
            case KeyPressAction.Reset:
            {
                ResetToOrigin(currentLayer, keyElement);
                _previewKeyElement = null;
                ApplyAndSaveKeyAssignment(PreviewConfig);
                ApplyAndSaveMacroAssignment(PreviewConfig);
                break;
            }

            case KeyPressAction.Enable:
            {
                SetKeyDisable(keyElement, currentLayer, false);
                _previewKeyElement = null;
                ApplyAndSaveKeyAssignment(PreviewConfig);
                ApplyAndSaveMacroAssignment(PreviewConfig);
                break;
            }

            case KeyPressAction.Disable:
            {
                SetKeyDisable(keyElement, currentLayer, true);
                _previewKeyElement = null;
                ApplyAndSaveKeyAssignment(PreviewConfig);
                ApplyAndSaveMacroAssignment(PreviewConfig);
                break;
            }
        }
    }
    
    /// <summary>
    /// If the previously picked key is still blank and active, it is redrawn from its status on the
    /// given layer. It becomes active only if a key or a macro is assigned there.
    /// </summary>
    private void CheckPreviewKeyAssigning(SwitchLayer currentLayer)
    {
        if (_previewKeyElement is { } keyElement && IsKeyAssigning(keyElement))
        {
            if (keyElement.Context is KeyAssignment keyAssignmentInfo
                && keyAssignmentInfo.KeyStatus.TryGetValue(currentLayer, out var status)
                && status != null)
            {
                _previewKeyElement.DisplayName = GetDisplayName(currentLayer,
                    keyAssignmentInfo, IsShowShortName(_previewKeyElement));
                _previewKeyElement.IconPath = GetIconPath(currentLayer, keyAssignmentInfo);
                _previewKeyElement.IsActive = status.AssignedKey != null || status.AssignedMacro != null;
            }
        }
    }

    /// <summary>
    /// Keys at most 10% wider than the smallest key use short names. For example, with _minWidth
    /// 50, a width of 55 passes (55 &gt;= 55) and a width of 56 does not. The equality test is
    /// already covered by the second comparison.
    /// </summary>
    private bool IsShowShortName(KeyElement keyElement)
    {
        if (!_hasMultipleKeySizes)
        {
            return false;
        }
        return _minWidth == keyElement.Size.Width || _minWidth * 1.1 >= keyElement.Size.Width;
    }
    
    /// <summary>
    /// Groups keys by width and height rounded to 2 decimals, so widths of 1.004 and 1.001 count as
    /// one size. Take(2) stops once a second size appears. An empty layout returns false.
    /// </summary>
    private static bool HasMultipleKeySizes(IEnumerable<KeyElement> keyLayouts)
    {
        var uniqueSizes = keyLayouts
            .GroupBy(key => new 
            { 
                Width = Math.Round(key.Size.Width, 2), 
                Height = Math.Round(key.Size.Height, 2) 
            })
            .Take(2);

        return uniqueSizes.Count() > 1;
    }

    /// <summary>
    /// Pushes the reset flag, then for each layer sends the keys that have an assigned key or are
    /// disabled as general assignments and the macro keys as macro assignments. All statuses from
    /// all layers are collected for one save message.
    /// </summary>
    private void ApplyAndSaveKeyAssignment(KeysPreviewConfig? previewConfig, bool isSave = true)
    {
        if (previewConfig == null)
        {
            return;
        }
        
        // Step 1 - Setting Resetmcu 
        _communicationHubManager?.SetResetGeneralKeyAssignmentSetting(BaseId, _currentProfileIndex, _resetMcu);

        var simpleKeyStorage = new ObservableCollection<FunctionAssignmentStorage>();
        // This counter runs across all layers in one call. For example, two macro keys on Base and
        // one on Fn get GroupId 0, 1 and 2. The byte wraps to 0 after 255 in the default unchecked
        // context.
        byte groupId = 0;
        
        // Step 2 - Packing normal and macro keys per SwitchLayer
        foreach (SwitchLayer layer in Enum.GetValues(typeof(SwitchLayer)))
        {
            var simpleKeyStatusList = new ObservableCollection<FunctionAssignmentStorage>();
            var macroKeyStorage = new ObservableCollection<FunctionAssignmentStorage>();
            foreach (var keyElement in previewConfig.KeyLayouts)
            {
                if (keyElement.Context is not KeyAssignment keyAssignmentInfo)
                {
                    continue;
                }
                
                if (!keyAssignmentInfo.KeyStatus.TryGetValue(layer, out var status) || status == null)
                {
                    continue;
                }
                
                // Set current key state
                var keyAssignmentState = new FunctionAssignmentStorage();
                // A disabled key goes to the general list even if it holds a macro. A status with
                // neither a key nor a macro is still added to the saved list without Init being
                // called.
                if (status.AssignedKey != null || status.IsDisable)
                {
                    keyAssignmentState.Init(status.IsDisable, layer,
                        keyAssignmentInfo.OriginalKey, status.AssignedKey);
                    simpleKeyStatusList.Add(keyAssignmentState);
                }
                else if (status.AssignedMacro != null)
                {
                    // Set a unique GroupId for this macro's keys, and record for later use
                    status.AssignedMacro.GroupId = groupId++;
                    keyAssignmentState.Init(status.IsDisable, layer,
                        keyAssignmentInfo.OriginalKey, status.AssignedMacro);
                    macroKeyStorage.Add(keyAssignmentState);
                }

                simpleKeyStorage.Add(keyAssignmentState);
            }

            if (simpleKeyStatusList.Count > 0)
            {
                _communicationHubManager?.SetGeneralKeyAssignment(BaseId, _currentProfileIndex, layer, simpleKeyStatusList);
            }
                
            // macroKeyStorage is built per layer, so each layer's call carries only its own macros.
            if (macroKeyStorage.Count > 0)
            {
                _communicationHubManager?.SetMacroAssignment(BaseId, _currentProfileIndex, layer, macroKeyStorage);
            }
        }

        if (isSave)
        {
            WeakReferenceMessenger.Default.Send(new FunctionAssignmentSaveMessage
            {
                StorageAssignments = simpleKeyStorage
            }, BaseId);
        }
    }
    
    /// <summary>
    /// Pushes only macro assignments, after the macro reset flag. Here GroupId restarts at 0 for
    /// each layer. The save message carries every status from every layer. Exceptions are logged
    /// rather than thrown, so callers never see a failure.
    /// </summary>
    private void ApplyAndSaveMacroAssignment(KeysPreviewConfig? previewConfig, bool isSave = true)
    {
        try
        {
            if (previewConfig == null)
            {
                return;
            }

            _communicationHubManager?.SetResetResetMacroAssignmentSettings(BaseId, _currentProfileIndex, _resetMcu);

            var macroKeyStorage = new ObservableCollection<FunctionAssignmentStorage>();
            foreach (SwitchLayer layer in Enum.GetValues(typeof(SwitchLayer)))
            {
                var subsetMacroKeyStatus = new ObservableCollection<FunctionAssignmentStorage>();
                byte groupId = 0;
                foreach (var keyElement in previewConfig.KeyLayouts)
                {
                    if (keyElement.Context is not KeyAssignment keyAssignmentInfo)
                    {
                        continue;
                    }
                    
                    if (!keyAssignmentInfo.KeyStatus.TryGetValue(layer, out var status) || status == null)
                    {
                        continue;
                    }
                    
                    // Set current key state
                    var keyAssignmentState = new FunctionAssignmentStorage();
                    if (status.AssignedKey != null || status.IsDisable)
                    {
                        keyAssignmentState.Init(status.IsDisable, layer,
                            keyAssignmentInfo.OriginalKey, status.AssignedKey);
                    }
                    else if (status.AssignedMacro != null)
                    {
                        // Set a unique GroupId for this macro's keys, and record for later use
                        status.AssignedMacro.GroupId = groupId++;
                        keyAssignmentState.Init(status.IsDisable, layer,
                            keyAssignmentInfo.OriginalKey, status.AssignedMacro);

                        subsetMacroKeyStatus.Add(keyAssignmentState);
                    }

                    macroKeyStorage.Add(keyAssignmentState);
                }

                if (subsetMacroKeyStatus.Count > 0)
                {
                    _communicationHubManager?.SetMacroAssignment(BaseId, _currentProfileIndex, layer, subsetMacroKeyStatus);
                }
            }

            if (isSave)
            {
                WeakReferenceMessenger.Default.Send(new FunctionAssignmentSaveMessage
                {
                    StorageAssignments = macroKeyStorage
                }, BaseId);
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error($"ApplyAndSaveMacroAssignment error: {ex.Message}");
        }
    }

    /// <summary>
    /// Converts the frame buffer into a map from points to colours and paints keys drawn under the
    /// image whose Context is an Avalonia.Point. Alpha is forced to 255, and points missing from
    /// the frame keep their previous colour.
    /// </summary>
    private void RefreshLayouts(byte[] frameBuffer)
    {
        if (frameBuffer.Length == 0 || PreviewConfig == null)
        {
            return;
        }

        var frames = CommonUtils.ConvertFrames(frameBuffer);
        foreach (var keyElement in PreviewConfig.KeyLayouts)
        {
            if (!keyElement.IsUnderImage)
            {
                continue;
            }

            if (keyElement.Context is not Avalonia.Point point)
            {
                continue;
            }
            
            if (!frames.TryGetValue(point, out var color))
            {
                continue;
            }

            keyElement.FillColor = new Avalonia.Media.Color(255, color.R, color.G, color.B);
        }
    }

    /// <summary>
    /// The new image is resolved before the null check, but it is applied only when a config
    /// exists.
    /// </summary>
    public override void UpdatePreviewImage(CommunicationHub.SKUColor skuColor, DeviceInformation deviceInfo)
    {
        var image = deviceInfo.DeviceModel.GetDeviceKeyConfiguration().GetKeyLayoutImage(deviceInfo.CountryCode, skuColor);
        var config = PreviewConfig;
        if (config == null)
        {
            return;
        }

        config.Image = image;
    }
    
    /// <summary>
    /// Matches the blank and active state set by the Select action.
    /// </summary>
    private static bool IsKeyAssigning(KeyElement keyElement)
    {
        return string.IsNullOrEmpty(keyElement.DisplayName) && keyElement.IsActive;
    }

    /// <summary>
    /// A macro name takes priority. The Fn layer then uses the status's custom name, and Base uses
    /// the assigned key, falling back to the original key, in short or normal form. A layer without
    /// a status gives an empty name.
    /// </summary>
    private static string GetDisplayName(SwitchLayer currentLayer, KeyAssignment assignmentInfo,
        bool isShowShortName)
    {
        if (assignmentInfo.KeyStatus.TryGetValue(currentLayer, out var statusInfo))
        {
            if (statusInfo.AssignedMacro != null)
            {
                return statusInfo.AssignedMacro.Name;
            }

            var unifiedKey = statusInfo.AssignedKey ?? assignmentInfo.OriginalKey;
            if (currentLayer == SwitchLayer.Fn)
            {
                return statusInfo.GetCustomName(isShowShortName);
            }

            return isShowShortName ? unifiedKey.GetShortName() : unifiedKey.GetNormalName();
        }

        return string.Empty;
    }
    
    /// <summary>
    /// Uses the same priority as GetDisplayName: the macro icon first, then the Fn custom icon,
    /// then the icon of the assigned or original key. A missing layer gives null.
    /// </summary>
    private static string? GetIconPath(SwitchLayer currentLayer, KeyAssignment assignmentInfo)
    {
        if (assignmentInfo.KeyStatus.TryGetValue(currentLayer, out var statusInfo))
        {
            if (statusInfo.AssignedMacro != null)
            {
                return "avares://BELDATIX/Assets/Icons/icon-key-macro.svg";
            }

            var unifiedKey = statusInfo.AssignedKey ?? assignmentInfo.OriginalKey;
            if (currentLayer == SwitchLayer.Fn)
            {
                return statusInfo.GetCustomIconPath();
            }

            return unifiedKey.GetIconPath();
        }
        
        return null;
    }

    /// <summary>
    /// Clears both the assigned key and the macro for the layer and redraws the key as inactive. On
    /// colour previews it restores a media key's original fill, which also triggers
    /// Key_PropertyChanged, and it always re-enables the key. ClearPreviewKeyElement deselects
    /// whichever key is picked, not necessarily this one.
    /// </summary>
    private void ResetToOrigin(SwitchLayer currentLayer, KeyElement keyElement)
    {
        ClearPreviewKeyElement();
        if (keyElement.Context is KeyAssignment keyAssignmentInfo)
        {
            keyAssignmentInfo.SetAssignedKey(currentLayer, null);
            keyAssignmentInfo.SetMacro(currentLayer, null);
                                
            keyElement.DisplayName = GetDisplayName(currentLayer,
                keyAssignmentInfo, IsShowShortName(keyElement));
            keyElement.IconPath = GetIconPath(currentLayer, keyAssignmentInfo);
            keyElement.IsActive = false;

            if (PreviewConfig != null && PreviewConfig.IsDrawWithColor)
            {
                var original = keyAssignmentInfo.OriginalKey.Target;
                if (original is MediaDACSourceKeyCode mediaKey)
                {
                    keyElement.FillColor = mediaKey.GetOriginColor();
                }
            }
            
            SetKeyDisable(keyElement, currentLayer, false);
        }
    }

    /// <summary>
    /// The stored flag is updated only when the layer has a status, but the visible IsDisable flag
    /// is always set.
    /// </summary>
    private static void SetKeyDisable(KeyElement keyElement, SwitchLayer layer, bool disable)
    {
        if (keyElement.Context is KeyAssignment keyAssignmentInfo
            && keyAssignmentInfo.KeyStatus.ContainsKey(layer))
        {
            keyAssignmentInfo.SetKeyDisable(layer, disable);
        }

        keyElement.IsDisable = disable;
    }

    /// <summary>
    /// Create the keyboard preview view model
    /// </summary>
    /// <param name="deviceInfo">The device of keyboard</param>
    /// <param name="keyStorage">The key storage data</param>
    public static KeyPreviewViewModel Create(DeviceInformation deviceInfo,
        KeyStorageData keyStorage)
    {
        // Builds the config from the device's key configuration and stored key states. Colour
        // drawing is turned on only for the AudioDAC category.
        var configuration = deviceInfo.DeviceModel.GetDeviceKeyConfiguration();
        var isDrawWithColor = deviceInfo.Category == CommunicationHub.ProductCategory.AudioDAC;
        var profileIndex = configuration.ProfileIndex;
        var image = configuration.GetKeyLayoutImage(deviceInfo.CountryCode, deviceInfo.SKUColor);
        var keyLayouts = configuration.GetKeyLayout(deviceInfo.CountryCode);
        var context = new KeysPreviewConfig
        {
            Image = image,
            KeyLayouts = keyStorage.UpdateKeyElementsFromStorage(keyLayouts, isDrawWithColor),
            ColorResource = GetColorResource(deviceInfo.Category),
            IsDrawWithColor = isDrawWithColor
        };

        var layers = Array.Empty<string>();
        // The layer list is decided from the first key alone, so KeyLayouts must not be empty. A
        // non-null Fn status gives two layer names, and otherwise the list is empty.
        var context0 = context.KeyLayouts.First().Context as KeyAssignment;

        if (context0 != null && context0.KeyStatus.TryGetValue(SwitchLayer.Fn, out var status))
        {
            if (status != null)
            {
                layers = [
                        "Base Layer",
                        "FN Layer"];
            }
        }
        
        // Initializers run in written order. BaseId, the profile index and the reset flag are set
        // before PreviewConfig triggers its device push, while _product is set last and is still
        // at its default during that push.
        return new KeyPreviewViewModel
        {
            BaseId = deviceInfo.BaseId,
            _currentProfileIndex = profileIndex,
            _resetMcu = configuration.ResetMcu,
            PreviewConfig = context,
            DisplayLayers = new ObservableCollection<string>(layers),
            SelectedLayerIndex = 0,
            _product = deviceInfo.DeviceModel
        };
    }

    /// <summary>
    /// Categories not listed fall back to the keyboard colours.
    /// </summary>
    public static KeyPreviewColors GetColorResource(CommunicationHub.ProductCategory category)
    {
        return category switch
        {
            ProductCategory.Keyboard => ResourceCache.KeyboardResource,
            ProductCategory.AudioDAC => ResourceCache.DacResource,
            ProductCategory.Mouse => ResourceCache.MouseResource,
            _ => ResourceCache.KeyboardResource
        };
    }
    
    /// <summary>
    /// Only clears the selection highlight. Callers set _previewKeyElement to null themselves when
    /// needed.
    /// </summary>
    private void ClearPreviewKeyElement()
    {
        if (_previewKeyElement != null)
        {
            _previewKeyElement.IsSelected = false;
        }
    }

    /// <summary>
    /// Update key assignment key state as layer index for key.
    /// </summary>
    /// <param name="layerIndex">The index of layer</param>
    internal void UpdateKeyAssignment(int layerIndex)
    {
        // Redraws every key for the given layer index, which must be 0 or 1. Keys without a
        // KeyAssignment or a status on that layer keep their current look.
        if (PreviewConfig == null) return;
        
        var currentLayer = LAYER_INDEX_MAP[layerIndex];

        // Update key state
        foreach (var keyElement in PreviewConfig.KeyLayouts)
        {
            if (keyElement.Context is not KeyAssignment keyAssignmentInfo
                || !keyAssignmentInfo.KeyStatus.TryGetValue(currentLayer, out var status)
                || status == null)
            {
                continue;
            }
            
            // Copies the layer's stored flags onto the visible key. The key is shown as active
            // only when it holds a key or a macro on this layer.
            keyElement.IsInaccessible = status.IsInaccessible;
            keyElement.IsDisable = status.IsDisable;
            keyElement.DisplayName = GetDisplayName(currentLayer,
                keyAssignmentInfo, IsShowShortName(keyElement));
            keyElement.IconPath = GetIconPath(currentLayer, keyAssignmentInfo);
            keyElement.IsActive = status.AssignedKey != null || status.AssignedMacro != null;
        }
    }
}
