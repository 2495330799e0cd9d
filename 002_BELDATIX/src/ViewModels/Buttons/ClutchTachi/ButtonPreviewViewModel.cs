/*
 * Drives an interactive button-layout preview for one gamepad device, identified by BaseId, and
 * keeps its key elements in step with the device's remap profile. On activation it reads the
 * current GIP device profile and shows a preset status in the shell. It registers message handlers
 * keyed by BaseId and paints the profile's remaps onto the layout; deactivation removes those
 * handlers. User presses arrive through the config's KeyPressed event. Selecting a key broadcasts
 * a KeySelectMessage, and the KeyAssignmentMessage that answers it writes the chosen key back to
 * that element. Each reset, disable, enable or assignment re-collects the whole layout, sends it
 * for saving and pushes a full button mapping to the GIP service.
 */
using Avalonia.Media.Imaging;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Configurations;
using BELDATIX.Configurations.Gamepads;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using BELDATIX.Messages;
using BELDATIX.Messages.Keys;
using BELDATIX.Models.Keys;
using BELDATIX.Models.Storages.Keys;
using Splat;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BELDATIX.Platform.Services.Gamepad;
using BELDATIX.ViewModels.DeviceSpecific.ClutchTachi;
using System.Collections.Generic;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Buttons.ClutchTachi;

public partial class ButtonPreviewViewModel : PreviewViewModelBase
{
    /// <summary>
    /// Width of the key element with the smallest area in the current layout, set in
    /// OnConfigChanged; IsShowShortName measures other keys against it.
    /// </summary>
    private double _minWidth;

    /// <summary>
    /// Device identifier used as the messenger token for every registration and send, so handlers
    /// only see messages for this device.
    /// </summary>
    [ObservableProperty] private ulong _baseId;
    [ObservableProperty] private KeysPreviewConfig? _config;
    [ObservableProperty] private PresetStatusViewModel? _presetStatus;
    /// <summary>
    /// The element currently marked selected and waiting for a key choice; cleared after reset,
    /// disable, enable, unselect or a profile refresh.
    /// </summary>
    private KeyElement? _previewKeyElement;
    /// <summary>
    /// Fetched from the GIP service on activation and on profile-update messages; null while
    /// deactivated or when no service is registered.
    /// </summary>
    private GIPDeviceProfile? _deviceProfile;

    public ButtonPreviewViewModel()
    {
        // In the designer only, fill in a sample US 104-key layout so the preview renders without
        // a device.
        if (Avalonia.Controls.Design.IsDesignMode)
        {
            BaseId = 7799076;
            var keyConfig = new ClutchTachiConfiguration();
            var keyLayouts = keyConfig.GetKeyLayout(CountryCode.KEY_104_US);

            Config = new KeysPreviewConfig
            {
                Image = keyConfig.GetKeyLayoutImage(CountryCode.KEY_104_US, SKUColor.WhiteWhite),
                KeyLayouts = keyLayouts
            };
        }
    }

    protected override void OnActivated()
    {
        base.OnActivated();

        var gipService = AppLocator.Current.GetService<IGIPService>();
        // When the service is missing this stays null, and UpdateRemappableButtons then returns
        // without touching the layout.
        _deviceProfile = gipService?.GetCurrentDeviceProfile(BaseId);

        // Created once and reused across activations; its text names the profile only when a
        // profile was found.
        if (PresetStatus == null)
        {
            PresetStatus = new PresetStatusViewModel { BaseId = BaseId };
        }
        if (_deviceProfile != null)
        {
            PresetStatus.Text = $"PRESET {_deviceProfile.ProfileId}";
        }

        // OnDeactivated clears this status again by sending a message with no view model.
        WeakReferenceMessenger.Default.Send(new NavigateShellStatusMessage { ViewModel = PresetStatus });

        // Only an enabled selected element whose context is a KeyAssignment takes the chosen key;
        // its label, icon and flags are refreshed, then the whole layout is saved and remapped.
        WeakReferenceMessenger.Default.Register<KeyAssignmentMessage, ulong>(this, BaseId, (_, keyAssignmentMessage) =>
        {
            var selectedUnifiedKey = keyAssignmentMessage.Assigned;
            if (_previewKeyElement is { Context: KeyAssignment keyAssignment, IsDisable: false })
            {
                keyAssignment.SetAssignedKey(SwitchLayer.Base, selectedUnifiedKey);
                _previewKeyElement.DisplayName = GetDisplayName(keyAssignment, IsShowShortName(_previewKeyElement));
                _previewKeyElement.IconPath = GetIconPath(keyAssignment);
                _previewKeyElement.IsSelected = false;
                _previewKeyElement.IsActive = true;

                ApplyAndSaveKeyAssignment(Config, true);
            }
        });

        // Every element with a Base-layer state goes back to its original key and enabled state;
        // elements without a state are left alone, and the layout is saved once at the end.
        WeakReferenceMessenger.Default.Register<ResetFunctionAssignmentMessage, ulong>(this, BaseId, (_, keyAssignmentMessage) =>
        {
            if (Config == null) return;

            foreach (var keyElement in Config.KeyLayouts)
            {
                if (keyElement.Context is KeyAssignment keyAssignment
                    && keyAssignment.KeyStatus.TryGetValue(SwitchLayer.Base, out var keyAssignmentState)
                    && keyAssignmentState is not null)
                {
                    ResetToOrigin(keyElement);
                    _previewKeyElement = null;
                }
            }

            ApplyAndSaveKeyAssignment(Config, true);
        });

        // Lets other components fetch the current config by BaseId; the reply is null when no
        // config is set.
        WeakReferenceMessenger.Default.Register<RequestMessage<KeysPreviewConfig>, ulong>(this, BaseId, (r, m) => m.Reply(Config));

        // GIP 设备配置更新回调
        WeakReferenceMessenger.Default.Register<ValueChangedMessage<GIPDeviceProfile>, ulong>(this, BaseId, (resp, msg) =>
        {
            // Only remappable-button updates trigger a refresh, run on the UI thread because it
            // changes bound key elements.
            if (msg.Value.IsRemappableButtonUpdated)
            {
                CommonUtils.RunOnUIThread(() =>
                {
                    var gipService = AppLocator.Current.GetService<IGIPService>();
                    _deviceProfile = gipService?.GetCurrentDeviceProfile(BaseId);
                    UpdateRemappableButtons();
                });
            }
        });

        // Initial paint of the device profile onto the layout.
        UpdateRemappableButtons();
    }

    /// <summary>
    /// Rebuilds each element from the device profile rather than from saved state. Each key is
    /// reset first; a mapping of Unknown disables it, any other mapping assigns it, and keys absent
    /// from the profile or mapped to null keep their original key. Example: A mapped to B shows B
    /// and is active; A mapped to Unknown is disabled.
    /// </summary>
    private void UpdateRemappableButtons()
    {
        if (_deviceProfile == null || Config == null) return;

        // Any pending selection is dropped because every element is reset below.
        _previewKeyElement = null;

        foreach (var keyElement in Config.KeyLayouts)
        {
            if (keyElement.Context is KeyAssignment assignmentInfo)
            {
                ResetKeyElementToOrigin(keyElement, assignmentInfo);

                // The original key's target is cast to a gamepad code; a target of another type
                // makes this cast throw.
                var originalKey = (GamePadDestinationKeyCode)assignmentInfo.OriginalKey.Target;

                if (_deviceProfile.RemappableButtonConfig.TryGetValue(originalKey, out var mappedKey) && mappedKey != null)
                {
                    if (mappedKey == GamePadDestinationKeyCode.Unknown)
                    {
                        SetKeyDisable(keyElement, true);
                        continue;
                    }

                    assignmentInfo.SetAssignedKey(SwitchLayer.Base, new UnifiedKey(mappedKey.Value));
                    keyElement.IsDisable = false;
                    keyElement.DisplayName = GetDisplayName(assignmentInfo, IsShowShortName(keyElement));
                    keyElement.IconPath = GetIconPath(assignmentInfo);
                    keyElement.IsActive = true;
                }
            }
        }

        // Replacing Config makes the preview control redraw.
        RefreshPreviewControl();
    }

    /// <summary>
    /// Clears the assignment and its disable flag directly and leaves the element unselected and
    /// inactive, without going through SetKeyDisable.
    /// </summary>
    private void ResetKeyElementToOrigin(KeyElement keyElement, KeyAssignment assignmentInfo)
    {
        assignmentInfo.SetAssignedKey(SwitchLayer.Base, null);
        assignmentInfo.SetKeyDisable(SwitchLayer.Base, false);

        keyElement.IsDisable = false;
        keyElement.IsSelected = false;
        keyElement.IsActive = false;
        keyElement.DisplayName = GetDisplayName(assignmentInfo, IsShowShortName(keyElement));
        keyElement.IconPath = GetIconPath(assignmentInfo);
    }

    /// <summary>
    /// Builds a new config that shares the same key layout list and drawing settings. Assigning it
    /// raises the property change and runs OnConfigChanged, which moves the KeyPressed handler,
    /// recomputes _minWidth and calls ApplyAndSaveKeyAssignment without saving.
    /// </summary>
    private void RefreshPreviewControl()
    {
        var oldConfig = Config;
        if (oldConfig == null) return;

        Config = new KeysPreviewConfig
        {
            Image = oldConfig.Image,
            KeyLayouts = oldConfig.KeyLayouts,
            DefaultFontSize = oldConfig.DefaultFontSize,
            ColorResource = oldConfig.ColorResource,
            IsDrawWithColor = oldConfig.IsDrawWithColor,
        };
    }

    /// <summary>
    /// Mirrors OnActivated by removing the four BaseId handlers, so a later activation registers
    /// them exactly once.
    /// </summary>
    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        WeakReferenceMessenger.Default.Send(new NavigateShellStatusMessage());

        WeakReferenceMessenger.Default.Unregister<KeyAssignmentMessage, ulong>(this, BaseId);
        WeakReferenceMessenger.Default.Unregister<ResetFunctionAssignmentMessage, ulong>(this, BaseId);
        WeakReferenceMessenger.Default.Unregister<RequestMessage<KeysPreviewConfig>, ulong>(this, BaseId);
        WeakReferenceMessenger.Default.Unregister<ValueChangedMessage<GIPDeviceProfile>, ulong>(this, BaseId);

        _deviceProfile = null;
    }

    private bool ignoreClick;
    private bool isKeySelected;

    /// <summary>
    /// Handles the config's KeyPressed event. It first restores any other key left selected, then
    /// acts on the press kind; reset, disable and enable each save and remap the whole layout.
    /// </summary>
    private void OnKeysPreviewConfigKeyPressed(KeyPressAction action, KeyElement keyElement)
    {
        RevertPreviousKey(_previewKeyElement, keyElement);

        switch (action)
        {
            case KeyPressAction.Select:

                var assignmentInfo = (keyElement.Context as KeyAssignment)?.OriginalKey?.Target;
                if (assignmentInfo is GamePadDestinationKeyCode key)
                {
                    // Movement buttons cannot be selected: the method returns before the
                    // KeySelectMessage is sent.
                    if (CommonUtils.IsMovementGamepadButton(key))
                    {
                        return;
                    }
                }

                // A disabled key still sends KeySelectMessage but is not marked selected, so a
                // following KeyAssignmentMessage leaves it untouched.
                if (!keyElement.IsDisable)
                {
                    // The label and icon are blanked while the key awaits a choice; SetKeyDisable
                    // treats an empty label as this selected state.
                    keyElement.DisplayName = string.Empty;
                    keyElement.IconPath = null;
                    keyElement.IsSelected = true;
                    _previewKeyElement = keyElement;
                    ignoreClick = true;
                    isKeySelected = true;
                }
                WeakReferenceMessenger.Default.Send(new KeySelectMessage(keyElement, SwitchLayer.Base), BaseId);
                break;

            case KeyPressAction.Reset:
                ResetToOrigin(keyElement);
                _previewKeyElement = null;
                ApplyAndSaveKeyAssignment(Config, true);
                break;

            case KeyPressAction.Disable:
                SetKeyDisable(keyElement, true);
                _previewKeyElement = null;
                ApplyAndSaveKeyAssignment(Config, true);
                break;

            case KeyPressAction.Enable:
                SetKeyDisable(keyElement, false);
                _previewKeyElement = null;
                ApplyAndSaveKeyAssignment(Config, true);
                break;

            case KeyPressAction.Unselect:
                _previewKeyElement = null;
                break;
        }
    }

    /// <summary>
    /// When selection moves to a different key, the previous one gets its label, icon and active
    /// flag back from its Base-layer state; pressing the same key again leaves it blank.
    /// </summary>
    private void RevertPreviousKey(KeyElement? previousKey, KeyElement currentKey)
    {
        if (previousKey != null && previousKey != currentKey)
        {
            if (previousKey.IsSelected && previousKey != null)
            {
                if (previousKey.Context is KeyAssignment previousKeyAssignment &&
                    previousKeyAssignment.KeyStatus.TryGetValue(SwitchLayer.Base, out var previousKeyAssignmentState)
                    && previousKeyAssignmentState is not null)
                {
                    previousKey.DisplayName = GetDisplayName(previousKeyAssignment, IsShowShortName(previousKey));
                    previousKey.IconPath = GetIconPath(previousKeyAssignment);
                    previousKey.IsActive = previousKeyAssignmentState.AssignedKey != null;
                    previousKey.IsSelected = false;
                }
            }
        }
    }

    // Returns true if a key element should use the shortened key name (i.e., "A" instead of "KEY_A")
    private bool IsShowShortName(KeyElement keyElement)
    {
        // A key no more than 10% wider than the smallest-area key's width uses the short name, and
        // a key of exactly that width always does. Example: with _minWidth 40, a 44-wide key is
        // short and a 45-wide key uses the normal name.
        if (_minWidth != keyElement.Size.Width)
        {
            return _minWidth * 1.1 >= keyElement.Size.Width;
        }
        return true;
    }

    /// <summary>
    /// Collects a storage item for each element whose Base-layer state has an assigned key or is
    /// disabled; untouched keys are skipped. Only when isSave is true are the items sent for saving
    /// and turned into a device mapping.
    /// </summary>
    private void ApplyAndSaveKeyAssignment(KeysPreviewConfig? previewConfig, bool isSave = true)
    {
        if (previewConfig is not null)
        {
            var walkingAssignments = new ObservableCollection<FunctionAssignmentStorage>();
            var keyAssignments = new ObservableCollection<FunctionAssignmentStorage>();

            foreach (var element in previewConfig.KeyLayouts)
            {
                if (element.Context is KeyAssignment assignmentInfo
                    && assignmentInfo.KeyStatus.TryGetValue(SwitchLayer.Base, out var keyAssignmentState)
                    && keyAssignmentState is not null)
                {
                    if (keyAssignmentState.AssignedKey is null && !keyAssignmentState.IsDisable)
                    {
                        continue;
                    }

                    var storageItem = new FunctionAssignmentStorage();
                    storageItem.Init(keyAssignmentState.IsDisable, SwitchLayer.Base, assignmentInfo.OriginalKey, keyAssignmentState.AssignedKey);
                    keyAssignments.Add(storageItem);
                    walkingAssignments.Add(storageItem);
                }
            }

            if (isSave)
            {
                WeakReferenceMessenger.Default.Send(new FunctionAssignmentSaveMessage { StorageAssignments = walkingAssignments }, BaseId);

                // Every layout element gets an entry, so keys back at their origin are sent as
                // null rather than omitted. Example: A assigned to B, C disabled, D untouched
                // gives {A: B, C: Unknown, D: null}.
                var mappings = new Dictionary<GamePadDestinationKeyCode, GamePadDestinationKeyCode?>();
                foreach (var keyElement in Config.KeyLayouts)
                {
                    var assignment = keyElement.Context as KeyAssignment;
                    var originalKey = (GamePadDestinationKeyCode)assignment.OriginalKey.Target;
                    // Items are matched by original key code; if two share a code, the first one
                    // wins.
                    var storageItem = walkingAssignments.FirstOrDefault(o => (GamePadDestinationKeyCode)o.OriginUnifiedKey.Target == originalKey);
                    if (storageItem == null)
                    {
                        mappings[originalKey] = null;
                    }
                    else if (storageItem.IsDisable)
                    {
                        mappings[originalKey] = GamePadDestinationKeyCode.Unknown;
                    }
                    else
                    {
                        mappings[originalKey] = (GamePadDestinationKeyCode)storageItem.AssignUnifiedKey.Target;
                    }
                }
                var gipService = AppLocator.Current.GetService<IGIPService>();
                gipService?.RemapButtons(BaseId, mappings);
            }
        }
    }

    private static string? GetDisplayName(KeyAssignment assignmentInfo, bool isShowShortName)
    {
        // Prefers the key assigned on the Base layer and falls back to the original key when there
        // is no state or no assignment.
        var unifiedKey = (assignmentInfo.KeyStatus.TryGetValue(SwitchLayer.Base, out var keyAssignmentState)
            && keyAssignmentState is not null) && keyAssignmentState.AssignedKey is not null ? keyAssignmentState.AssignedKey : assignmentInfo.OriginalKey;

        return isShowShortName ? unifiedKey.GetShortName() : unifiedKey.GetNormalName();
    }

    // Returns the path to the key's icon
    private static string? GetIconPath(KeyAssignment assignmentInfo)
    {
        var unifiedKey = (assignmentInfo.KeyStatus.TryGetValue(SwitchLayer.Base, out var keyAssignmentState)
            && keyAssignmentState is not null) && keyAssignmentState.AssignedKey is not null ? keyAssignmentState.AssignedKey : assignmentInfo.OriginalKey;

        return unifiedKey.GetIconPath();
    }

    /// <summary>
    /// Clears the assignment and re-enables the key. The label is always the normal name here,
    /// since false is passed. SetKeyDisable runs after the label is set, so its blank-label branch
    /// does not fire.
    /// </summary>
    private void ResetToOrigin(KeyElement keyElement)
    {
        if (keyElement.Context is KeyAssignment assignmentInfo)
        {
            assignmentInfo.SetAssignedKey(SwitchLayer.Base, null);
            keyElement.DisplayName = GetDisplayName(assignmentInfo, false);
            keyElement.IconPath = GetIconPath(assignmentInfo);
            keyElement.IsActive = false;
            keyElement.IsSelected = false;
            SetKeyDisable(keyElement, false);
        }
    }

    /// <summary>
    /// Sets the disable flag on both the assignment and the element. If the label is blank, the key
    /// was selected, so its label, icon and active flag are rebuilt and the selection is cleared.
    /// This keeps a disabled selected key from staying blank.
    /// </summary>
    private void SetKeyDisable(KeyElement keyElement, bool disable)
    {
        if (keyElement.Context is KeyAssignment assignmentInfo)
        {
            assignmentInfo.SetKeyDisable(SwitchLayer.Base, disable);

            if (string.IsNullOrEmpty(keyElement.DisplayName)
                && assignmentInfo.KeyStatus.TryGetValue(SwitchLayer.Base, out var keyAssignmentState)
                && keyAssignmentState is not null)
            {
                keyElement.DisplayName = GetDisplayName(assignmentInfo, IsShowShortName(keyElement));
                keyElement.IconPath = GetIconPath(assignmentInfo);
                keyElement.IsActive = keyAssignmentState.AssignedKey != null;
                keyElement.IsSelected = false;
            }
        }
        keyElement.IsDisable = disable;
    }

    /// <summary>
    /// Swaps the background image in place for a new SKU color; the config object is not replaced.
    /// </summary>
    public override void UpdatePreviewImage(SKUColor skuColor, DeviceInformation deviceInfo)
    {
        var keyConfig = deviceInfo.DeviceModel.GetDeviceKeyConfiguration();
        var image = keyConfig.GetKeyLayoutImage(deviceInfo.CountryCode, skuColor);

        var config = Config;
        if (config == null) return;

        config.Image = image;
    }

    /// <summary>
    /// Builds the layout and image from the device's model, country code and color. Setting Config
    /// in the initializer runs OnConfigChanged, which hooks KeyPressed.
    /// </summary>
    public static ButtonPreviewViewModel Create(DeviceInformation deviceInfo)
    {
        var keyConfig = deviceInfo.DeviceModel.GetDeviceKeyConfiguration();
        var image = keyConfig.GetKeyLayoutImage(deviceInfo.CountryCode, deviceInfo.SKUColor);
        var keyLayouts = keyConfig.GetKeyLayout(deviceInfo.CountryCode);

        var config = new KeysPreviewConfig
        {
            Image = image,
            KeyLayouts = keyLayouts
        };

        return new ButtonPreviewViewModel
        {
            BaseId = deviceInfo.BaseId,
            Config = config
        };
    }

    /// <summary>
    /// Moves the KeyPressed subscription from the old config to the new one, so only the current
    /// config feeds the handler.
    /// </summary>
    partial void OnConfigChanged(KeysPreviewConfig? oldValue, KeysPreviewConfig? newValue)
    {
        if (oldValue is not null)
        {
            oldValue.KeyPressed -= OnKeysPreviewConfigKeyPressed;
        }
        if (newValue is not null)
        {
            newValue.KeyPressed += OnKeysPreviewConfigKeyPressed;

            // Takes the width of the element with the smallest area, not the element with the
            // smallest width.
            var minWidthKeyElement = newValue.KeyLayouts
                .OrderBy(k => k.Size.Width * k.Size.Height)
                .FirstOrDefault();

            if (minWidthKeyElement != null)
            {
                _minWidth = minWidthKeyElement.Size.Width;
            }

            // With isSave false, nothing is sent for saving and no remap reaches the device when
            // the config changes.
            ApplyAndSaveKeyAssignment(newValue, false);
        }
    }
}
