/*
 * For a key-assignment action type and a device model, returns the icon path, the display name or
 * the assignment view model. Only DeviceSpecific looks at deviceModel, through private switches
 * that cover CloudAlpha2Wireless, ClutchTachi and ClutchTalon. For any other device, the icon and
 * name lookups throw ArgumentOutOfRangeException while the view-model lookup returns null. Every
 * other action type maps to a fixed icon, a resource string and a factory Create call, whatever
 * the device.
 */
using BELDATIX.Assets.Languages;
using BELDATIX.Common.Keys;
using BELDATIX.Models.Keys;
using BELDATIX.ViewModels.Buttons;
using BELDATIX.ViewModels.Keys;
using System;
using System.Collections.ObjectModel;
using BELDATIX.ViewModels.Buttons.ClutchTachi;
using BELDATIX.ViewModels.Keys.Devices;

namespace BELDATIX.Extensions;

internal static class KeyActionTypeExtension
{
    /// <summary>
    /// Any action type not listed throws ArgumentOutOfRangeException. DeviceSpecific throws in the
    /// same way for an unlisted device.
    /// </summary>
    internal static string GetSvgPath(this KeyActionType actionType, CommunicationHub.Products deviceModel)
    {
        return actionType switch
        {
            KeyActionType.DeviceSpecific => GetDeviceSpecificSvgPath(deviceModel),
            KeyActionType.KeysAndButtons => "avares://BELDATIX/Assets/Icons/icon-key-keyboard.svg",
            KeyActionType.Macro => "avares://BELDATIX/Assets/Icons/icon-key-macro.svg",
            KeyActionType.Text => "avares://BELDATIX/Assets/Icons/icon-key-message.svg",
            KeyActionType.Launcher => "avares://BELDATIX/Assets/Icons/icon-key-launcher.svg",
            KeyActionType.GameMode => "avares://BELDATIX/Assets/Icons/icon-key-gamemode.svg",
            _ => throw new ArgumentOutOfRangeException(nameof(actionType), $"No SVG path defined for {actionType}")
        };
    }

    /// <summary>
    /// ClutchTachi and ClutchTalon share the gamepad icon. Only these three devices can be shown
    /// with DeviceSpecific without throwing.
    /// </summary>
    private static string GetDeviceSpecificSvgPath(CommunicationHub.Products deviceModel)
    {
        return deviceModel switch
        {
            CommunicationHub.Products.CloudAlpha2Wireless => "avares://BELDATIX/Assets/Icons/icon-key-dac.svg",
            CommunicationHub.Products.ClutchTachi => "avares://BELDATIX/Assets/Icons/icon-button-gamepad.svg",
            CommunicationHub.Products.ClutchTalon => "avares://BELDATIX/Assets/Icons/icon-button-gamepad.svg",
            _ => throw new ArgumentOutOfRangeException(nameof(deviceModel), $"No SVG path defined for {deviceModel}")
        };
    }

    /// <summary>
    /// Follows the same arms as GetSvgPath; every name except the device-specific ones comes from
    /// Resources.
    /// </summary>
    internal static string GetName(this KeyActionType actionType, CommunicationHub.Products deviceModel)
    {
        return actionType switch
        {
            KeyActionType.DeviceSpecific => GetDeviceSpecificName(deviceModel),
            KeyActionType.KeysAndButtons => Resources.KeysButtons,
            KeyActionType.Macro => Resources.Macro,
            KeyActionType.Text => Resources.Text,
            KeyActionType.Launcher => Resources.Launcher,
            KeyActionType.GameMode => Resources.GameMode,
            _ => throw new ArgumentOutOfRangeException(nameof(actionType), $"No name defined for {actionType}")
        };
    }

    /// <summary>
    /// CloudAlpha2Wireless uses a resource string, while Tachi and Talon get fixed English product
    /// names.
    /// </summary>
    private static string GetDeviceSpecificName(CommunicationHub.Products deviceModel)
    {
        return deviceModel switch
        {
            CommunicationHub.Products.CloudAlpha2Wireless => Resources.Alpha2Functions,
            CommunicationHub.Products.ClutchTachi => "Clutch Tachi",
            CommunicationHub.Products.ClutchTalon => "Clutch Talon",
            _ => throw new ArgumentOutOfRangeException(nameof(deviceModel), $"No name defined for {deviceModel}")
        };
    }

    /// <summary>
    /// presets is forwarded only to the Macro view model; the other action types ignore it, and an
    /// unlisted action type returns null instead of throwing.
    /// </summary>
    internal static object? GetViewModel(this KeyActionType actionType, ulong baseId, CommunicationHub.Products deviceModel,
        ObservableCollection<MacroStorageConfig>? presets = null)
    {
        return actionType switch
        {
            KeyActionType.DeviceSpecific => GetDeviceSpecificViewModel(baseId, deviceModel),
            KeyActionType.KeysAndButtons => AssignKeyboardViewModel.Create(baseId),
            KeyActionType.Macro => AssignMacroViewModel.Create(baseId, presets),
            KeyActionType.Text => AssignTextViewModel.Create(baseId),
            KeyActionType.Launcher => AssignLauncherViewModel.Create(baseId),
            KeyActionType.GameMode => AssignGameModeViewModel.Create(baseId),
            _ => null
        };
    }

    /// <summary>
    /// Tachi gets its own view model, while Talon uses the generic AssignGamePadViewModel. An
    /// unlisted device returns null here, whereas GetSvgPath and GetName throw for the same device.
    /// </summary>
    private static object? GetDeviceSpecificViewModel(ulong baseId, CommunicationHub.Products deviceModel)
    {
        return deviceModel switch
        {
            CommunicationHub.Products.CloudAlpha2Wireless => AssignCloudAlpha2WirelessViewModel.Create(baseId),
            CommunicationHub.Products.ClutchTachi => AssignClutchTachiViewModel.Create(baseId),
            CommunicationHub.Products.ClutchTalon => AssignGamePadViewModel.Create(baseId),
            _ => null
        };
    }
}
