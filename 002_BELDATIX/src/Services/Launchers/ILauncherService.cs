/*
 * A named service with two pairs of server and publisher ports and flags for launching on app
 * startup, system startup or in design mode; both port tuples use identical element names.
 */
namespace BELDATIX.Services.Launchers;

public interface ILauncherService : IService
{
    public string ServiceName { get; }
    public (int ServiceServerPort, int ServicePublisherPort) ServiceServerPorts { get; }
    public (int ServiceServerPort, int ServicePublisherPort) ServicePublisherPorts { get; }
    public bool IsLaunchedOnAppStartup { get; }
    public bool IsLaunchedOnSystemStartup { get; }
    public bool IsLaunchedInDesignMode { get; }
}
