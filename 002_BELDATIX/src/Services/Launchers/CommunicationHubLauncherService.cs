/*
 * Starts and supervises the communication hub as an external process, located by file name under
 * Assets/Services in the app's base directory. StartAsync kills running copies through StopAsync,
 * launches the executable with the single argument server and subscribes to its Exited event.
 * OnLauncherExited uses that event to relaunch the process unless the status is Stopped. A
 * one-slot semaphore orders status updates across these paths, and changes are broadcast as
 * ServiceStatusChangedMessage.
 */
using Avalonia.Controls;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Messages.Services;
using Serilog;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace BELDATIX.Services.Launchers;

public class CommunicationHubLauncherService : ILauncherService
{
    private readonly SemaphoreSlim _locker = new(1, 1);
    private ServiceStatus _serviceStatus;

    public string ServiceName => "beldatix-srv-communication-hub";

    /// <summary>
    /// Neither port pair reaches the launched process; StartAsync passes only the argument server.
    /// </summary>
    public (int, int) ServiceServerPorts => AppConstants.COMMUNICATION_HUB_SERVER_PORT;

    public (int, int) ServicePublisherPorts => AppConstants.COMMUNICATION_HUB_SUBSCRIBER_PORT;

    public bool IsLaunchedOnAppStartup => true;

    public bool IsLaunchedOnSystemStartup => false;

    public bool IsLaunchedInDesignMode { get; } = false;

    public ServiceStatus ServiceStatus 
    {
        get => _serviceStatus;
        private set => _serviceStatus = value;
    }

    public async Task<bool> StartAsync()
    {
        if (Design.IsDesignMode && !IsLaunchedInDesignMode)
        {
            return true;
        }

        try
        {
            // Runs before taking the semaphore because StopAsync takes it too and the semaphore is
            // not reentrant.
            await StopAsync().ConfigureAwait(false);

            // Released in the finally on every path, including the early return when no executable
            // is found.
            await _locker.WaitAsync();

            var assetsRoot = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "Assets", "Services");
            var executable = OperatingSystem.IsWindows() ? ServiceName + ".exe" : ServiceName;

            var executables = Directory.GetFiles(
                assetsRoot,
                executable,
                SearchOption.AllDirectories );

            if (executables.Length == 0)
            {
                Log.Error("Error: {ServiceName} executable does not exist. Unable to start {ServiceName}.", ServiceName, ServiceName);
                return false;
            }
            // If several subdirectories hold a match, the first path Directory.GetFiles returns is
            // launched.
            var app = executables[0];
            if (!OperatingSystem.IsWindows())
            {
                EnsureExecutablePermissions(app);
            }

            // APP_DATA_ROOT reaches the process through its environment, which is allowed only
            // with UseShellExecute false.
            var process = Process.Start( new ProcessStartInfo
            {
                FileName = app,
                Arguments = "server",
                CreateNoWindow = true,
                UseShellExecute = false,
                WorkingDirectory = Path.GetDirectoryName( app ),
                EnvironmentVariables =
                {
                    ["APP_DATA_ROOT"] = CommonUtils.GetAppDataRootPath()
                }
            } );

            process.EnableRaisingEvents = true;
            process.Exited += OnLauncherExited;

            Log.Information( ServiceName + " started successfully." );

            // No delay comes before this check. During a relaunch the status is still ForceStopped
            // unless StopAsync found another copy, so Started is not sent here and
            // OnLauncherExited sends Restarted instead.
            if (_serviceStatus != ServiceStatus.ForceStopped)
            {
                _serviceStatus = ServiceStatus.Started;
                WeakReferenceMessenger.Default.Send( new ServiceStatusChangedMessage( ( this, ServiceStatus.Started ) ) ); 
            }

            return true;
        }
        catch (Exception ex)
        {
            // The status is left as it was, so a later exit of an earlier launched process can
            // still trigger a relaunch.
            Log.Error( "Failed to start " + ServiceName + ": " + ex.Message );
            return false;
        }
        finally
        {
            _locker.Release();
        }
    }

    /// <summary>
    /// ORs the user, group and other execute bits into the current mode, writing only if one is
    /// missing. For example, 600 becomes 711.
    /// </summary>
    private static void EnsureExecutablePermissions(string executablePath)
    {
        var mode = File.GetUnixFileMode(executablePath);
        var requiredMode = 
            UnixFileMode.UserExecute | 
            UnixFileMode.GroupExecute | 
            UnixFileMode.OtherExecute;

        if ((mode & requiredMode) != requiredMode)
        {
            File.SetUnixFileMode(executablePath, mode | requiredMode);
        }
    }

    /// <summary>
    /// Handles the end of a launched process. A Stopped status, which StopAsync sets before
    /// killing, means the exit was intended. Any other status becomes ForceStopped, and the
    /// semaphore is released so StartAsync can acquire it. It is then retaken to store Started and
    /// send Restarted if the relaunch succeeded.
    /// </summary>
    private async void OnLauncherExited( object sender, EventArgs e )
    {
        await _locker.WaitAsync();

        if (_serviceStatus != ServiceStatus.Stopped)
        {
            _serviceStatus = ServiceStatus.ForceStopped;
            _locker.Release();

            var launchResult = await StartAsync();

            await _locker.WaitAsync();

            if (launchResult)
            {
                _serviceStatus = ServiceStatus.Started;
                WeakReferenceMessenger.Default.Send( new ServiceStatusChangedMessage( ( this, ServiceStatus.Restarted ) ) );
            }
        }

        _locker.Release();
    }

    public async Task<bool> StopAsync()
    {
        if (Design.IsDesignMode && !IsLaunchedInDesignMode)
        {
            return true;
        }
        var allProcessesKilled = true;
        try
        {
          
            await _locker.WaitAsync();

            // Matches by process name, so copies started elsewhere are killed too; Stopped is set
            // only when at least one is found.
            var processes = Process.GetProcessesByName( ServiceName );
            if (processes.Length != 0)
            {
                _serviceStatus = ServiceStatus.Stopped;
            }
            foreach (var process in processes)
            {
                try
                {
                    Log.Information( $"Killing process {process.ProcessName} with ID {process.Id}..." );
                    process.Kill();
                    await process.WaitForExitAsync().ConfigureAwait( false );
                    Log.Information( $"Process {process.Id} terminated." );
                    // Sent once for each process killed.
                    WeakReferenceMessenger.Default.Send( new ServiceStatusChangedMessage( ( this, ServiceStatus.Stopped ) ) );
                }
                catch (Exception ex)
                {
                    if (allProcessesKilled)
                    {
                        allProcessesKilled = false;
                    }
                    Log.Error( "Failed to terminate process {id}: {details}",process.Id,ex.Message );
                }
            }
        }
        catch (Exception)
        {
            Log.Error( "Failed to stop Communication Hub process." );
        }
        finally
        {
            _locker.Release();
        }

        // False if any kill threw; true when there was nothing to kill.
        return allProcessesKilled;
    }
}
