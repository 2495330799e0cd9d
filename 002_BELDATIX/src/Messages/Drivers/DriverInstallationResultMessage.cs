/*
 * Holds one settable Success flag, which is false until it is set.
 */
namespace BELDATIX.Messages.Drivers;

public class DriverInstallationResultMessage
{
    public bool Success { get; set; }
}
