/*
 * Declares a click handler signature that pairs a GameLinkItem with one of five menu actions in
 * MenuItemType.
 */
namespace BELDATIX.Controls.Composed.GameProfile;

internal delegate void MenuItemClickedHandler(GameLinkItem item, MenuItemType type);

internal enum MenuItemType
{
    SetThumbnail,
    RemoveThumbnail,
    Unlink,
    LocateExecutable,
    RemoveGame,
}
