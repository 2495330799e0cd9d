using System;
using CommunicationHub;
using BELDATIX.Assets.Languages;

namespace BELDATIX.Extensions;

/// <summary>
/// Icon and name lookups for device categories. Both throw for categories without an entry, so a
/// new category must be added here before it is shown.
/// </summary>
internal static class ProductCategoryExtension
{
    /// <summary>
    /// HeadsetDock shares the headset icon and RemoteControl uses the gamepad icon.
    /// </summary>
    internal static string GetSvgPath(this ProductCategory category)
    {
        return category switch
        {
            ProductCategory.Category_Keyboard => "avares://BELDATIX/Assets/Icons/icon-device-keyboard.svg",
            ProductCategory.Category_Mouse => "avares://BELDATIX/Assets/Icons/icon-device-mouse.svg",
            ProductCategory.Category_Microphone => "avares://BELDATIX/Assets/Icons/icon-device-microphone.svg",
            ProductCategory.Category_HeadsetDock => "avares://BELDATIX/Assets/Icons/icon-device-headset.svg",
            ProductCategory.Category_Headset => "avares://BELDATIX/Assets/Icons/icon-device-headset.svg",
            ProductCategory.Category_RemoteControl => "avares://BELDATIX/Assets/Icons/icon-device-gamepad.svg",
            ProductCategory.Category_InstantPair => "avares://BELDATIX/Assets/Icons/icon-device-instant-pair.svg",
            _ => throw new ArgumentOutOfRangeException(nameof(category), $"No SVG path defined for {category}")
        };
    }
    
    /// <summary>
    /// InstantPair has an icon but no display name, so it throws here even though GetSvgPath
    /// accepts it.
    /// </summary>
    internal static string GetDisplayName(this ProductCategory category)
    {
        return category switch
        {
            ProductCategory.Category_Keyboard => Resources.Keyboard,
            ProductCategory.Category_Mouse => Resources.Mouse,
            ProductCategory.Category_Microphone => Resources.Microphone,
            ProductCategory.Category_HeadsetDock => Resources.Headset,
            ProductCategory.Category_Headset => Resources.Headset,
            ProductCategory.Category_RemoteControl => "Gamepad",
            _ => throw new ArgumentOutOfRangeException(nameof(category), $"No Category Name defined for {category}")
        };
    }
}
