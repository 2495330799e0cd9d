/*
 * Tracks the audio engine driver's status by asking AudioEngineDriverHelper and broadcasting
 * changes. StartAsync starts a background loop that checks every 30 seconds until its token is
 * cancelled. RefreshStatusAsync does one check on demand. Both send a DriverStatusChangedMessage
 * through WeakReferenceMessenger only when the result differs from the cached _status. StopAsync
 * and Dispose cancel and release the loop's token source.
 */
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Messages.Services;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BELDATIX.Services.Drivers;

public class AudioEngineDriverService : IDriverService, IDisposable
{
    private CancellationTokenSource? _cts;
    private DriverStatus _status;
    private ServiceStatus _serviceStatus;

    public DriverStatus Status
    {
        get => _status;
        private set => _status = value;
    }

    public ServiceStatus ServiceStatus
    {
        get => _serviceStatus;
        private set => _serviceStatus = value;
    }

    public AudioEngineDriverService()
    {
        _status = DriverStatus.NotInstalled;
    }

    public async Task<bool> StartAsync()
    {
        _cts = new CancellationTokenSource();
        var t = _cts.Token;
        
        _ = Task.Run( async () =>
        {
            // The first poll passes false and every later poll passes true, so the helper's flag
            // differs only on the initial check.
            var isIgnoreWarning = false;

            while (!t.IsCancellationRequested)
            {
                var status = AudioEngineDriverHelper.GetDriverStatus(
                    isIgnoreWarning );

                if (!isIgnoreWarning)
                {
                    isIgnoreWarning = true;
                }

                if (_status != status)
                {
                    _status = status;
                    WeakReferenceMessenger.Default.Send( new DriverStatusChangedMessage( _status ) );
                }

                // Cancelling during this delay throws inside the discarded task, so a cancelled
                // loop normally ends here rather than at the while check.
                await Task.Delay(TimeSpan.FromSeconds(30), t);
            }
        }, t );

        _serviceStatus = ServiceStatus.Started;

        return true;
    }

    public async Task<bool> RefreshStatusAsync()
    {
        var status = AudioEngineDriverHelper.GetDriverStatus( false );
        if (_status != status)
        {
            _status = status;
            WeakReferenceMessenger.Default.Send( new DriverStatusChangedMessage( _status ) );
        }
        return true;
    }

    public async Task<bool> StopAsync()
    {
        if (_cts != null)
        {
            await _cts.CancelAsync();
            _cts.Dispose();
            _cts = null;
        }

        _serviceStatus = ServiceStatus.Stopped;
        return true;
    }

    public void Dispose()
    {
        if (_cts != null)
        {
            _cts.Cancel();
            _cts.Dispose();
            _cts = null;
        }
    }
}
