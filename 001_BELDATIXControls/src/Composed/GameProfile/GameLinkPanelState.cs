/*
 * Declares four link panel states. Idle comes first, so it is the default value.
 */
namespace BELDATIX.Controls.Composed.GameProfile;

public enum GameLinkPanelState
{
    Idle,
    Scanning,
    NoGamesFound,
    ViewGames,
}
