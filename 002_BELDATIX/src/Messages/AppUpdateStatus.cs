/*
 * Enumerates app-update phases; Idle, the first member, is the default value.
 */
namespace BELDATIX.Messages;

public enum AppUpdateStatus
{
    Idle,
    Checking,
    UpdatePending,
    Updating,
    RestartPending,
    Restarting,
    UpToDate,
    Error,
}
