/*
 * Lists the states a driver check can report, from not installed to pending restart.
 */
namespace BELDATIX.Commons;

public enum DriverStatus
{
    NotInstalled,
    OutOfDate,
    Installed,
    AboutToRestartComputer,
}
