/*
 * Base service contract: async start and stop returning success, plus the current status.
 */
using System.Threading.Tasks;

namespace BELDATIX.Services;

public interface IService
{
    public Task<bool> StartAsync();
    public Task<bool> StopAsync();

    public ServiceStatus ServiceStatus { get; }
}
