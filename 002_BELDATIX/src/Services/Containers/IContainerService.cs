/*
 * Starts and stops a service asynchronously, reporting success as a boolean; also disposable.
 */
using System.Threading.Tasks;

namespace BELDATIX.Services.Containers;

public interface IContainerService : System.IDisposable
{
    Task<bool> StartService();
    Task<bool> StopService();
    void Dispose();
}
