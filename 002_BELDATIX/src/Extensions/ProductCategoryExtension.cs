/*
 * Supplies the device-type icon URI and the localized device-type name for each product category.
 * Both lookups throw ArgumentOutOfRangeException for a category they do not list instead of
 * returning a placeholder.
 */
using System;
using CommunicationHub;
using BELDATIX.Assets.Languages;

namespace BELDATIX.Extensions;

internal static class ProductCategoryExtension
{
    /// <summary>
    /// Dock and Headset share the headset icon. Dongle3in1 has an icon here but no arm in
    /// GetDisplayName, so the two methods do not accept the same set of categories.
    /// </summary>
    internal static string GetSvgPath(this ProductCategory category)
    {
        return category switch
        {
            ProductCategory.Keyboard => "avares://BELDATIX/Assets/Icons/icon-device-keyboard.svg",
            ProductCategory.Mouse => "avares://BELDATIX/Assets/Icons/icon-device-mouse.svg",
            ProductCategory.Microphone => "avares://BELDATIX/Assets/Icons/icon-device-microphone.svg",
            ProductCategory.Dock => "avares://BELDATIX/Assets/Icons/icon-device-headset.svg",
            ProductCategory.Headset => "avares://BELDATIX/Assets/Icons/icon-device-headset.svg",
            ProductCategory.Gamepad => "avares://BELDATIX/Assets/Icons/icon-device-gamepad.svg",
            ProductCategory.Dongle3in1 => "avares://BELDATIX/Assets/Icons/icon-device-instant-pair.svg",
            _ => throw new ArgumentOutOfRangeException(nameof(category), $"No SVG path defined for {category}")
        };
    }
    
    /// <summary>
    /// Dock is shown with the Headset resource string. Gamepad is a literal, so its text stays the
    /// same in every language.
    /// </summary>
    internal static string GetDisplayName(this ProductCategory category)
    {
        return category switch
        {
            ProductCategory.Keyboard => Resources.Keyboard,
            ProductCategory.Mouse => Resources.Mouse,
            ProductCategory.Microphone => Resources.Microphone,
            ProductCategory.Dock => Resources.Headset,
            ProductCategory.Headset => Resources.Headset,
            ProductCategory.Gamepad => "Gamepad",
            _ => throw new ArgumentOutOfRangeException(nameof(category), $"No Category Name defined for {category}")
        };
    }
}
