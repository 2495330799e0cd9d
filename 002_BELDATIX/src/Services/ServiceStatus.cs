/*
 * Service lifecycle states; Stopped is first and so the default value.
 */
namespace BELDATIX.Services;

public enum ServiceStatus
{
    Stopped,
    Started,
    ForceStopped,
    Restarted,
}
