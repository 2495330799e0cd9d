/*
 * A disposable service that reports driver status and can refresh it asynchronously.
 */
using BELDATIX.Commons;
using System;
using System.Threading.Tasks;

namespace BELDATIX.Services.Drivers;

public interface IDriverService : IService, IDisposable
{
    public Task<bool> RefreshStatusAsync();
    public DriverStatus Status { get; }
}
