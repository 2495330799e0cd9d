/*
 * Starts and supervises the light engine as an external process, found by file name under
 * Assets/Services in the app's base directory. StartAsync kills running copies via StopAsync, then
 * launches the executable with server followed by its four port numbers and subscribes to Exited.
 * OnLauncherExited relaunches the process when it ends unless the status is Stopped. A one-slot
 * semaphore orders status changes between these paths, and each change goes out as a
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

public class LightEngineLauncherService : ILauncherService
{
    /// <summary>
    /// Guards _serviceStatus and the kill and launch steps. It is not reentrant, so StartAsync
    /// calls StopAsync before acquiring it.
    /// </summary>
    private readonly SemaphoreSlim _locker = new(1, 1);
    private ServiceStatus _serviceStatus;

    public string ServiceName => "beldatix-srv-light-engine";

    public (int, int) ServiceServerPorts => AppConstants.LIGHT_SERVER_PORT;

    public (int, int) ServicePublisherPorts => AppConstants.LIGHT_SUBSCRIBER_PORT;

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
            await StopAsync()
                .ConfigureAwait( false );

            // The finally below releases it on every path, including the early return.
            await _locker.WaitAsync();

            var basePath = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "Assets", "Services" );
            var executable = OperatingSystem.IsWindows() ? ServiceName + ".exe" : ServiceName;            

            var executables = Directory.GetFiles(
                basePath,
                executable,
                SearchOption.AllDirectories );

            if (executables.Length == 0)
            {
                Log.Error("Error: {ServiceName} executable does not exist. Unable to start {ServiceName}.", ServiceName, ServiceName);
                return false;
            }
            // With several matches, the first path returned by Directory.GetFiles is used.
            var app = executables[0];
            if (!OperatingSystem.IsWindows())
            {
                EnsureExecutablePermissions(app);
            }

            // With server ports (a, b) and publisher ports (c, d), the arguments are "server a b c
            // d". APP_DATA_ROOT is passed in the environment, which needs UseShellExecute false.
            var process = Process.Start( new ProcessStartInfo
            {
                FileName = app,
                Arguments =
                    "server " +
                    $"{ServiceServerPorts.Item1} " +
                    $"{ServiceServerPorts.Item2} " +
                    $"{ServicePublisherPorts.Item1} " +
                    $"{ServicePublisherPorts.Item2}",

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

            // In a relaunch from OnLauncherExited the status stays ForceStopped unless StopAsync
            // found another copy. Started is then skipped here, and Restarted is sent there.
            if (_serviceStatus != ServiceStatus.ForceStopped)
            {
                _serviceStatus = ServiceStatus.Started;
                WeakReferenceMessenger.Default.Send( new ServiceStatusChangedMessage( ( this, ServiceStatus.Started ) ) ); 
            }

            return true;
        }
        catch (Exception ex)
        {
            // The status is not changed on failure.
            Log.Error( "Failed to start {ServiceName}: {details}", ServiceName, ex.Message );
            return false;
        }
        finally
        {
            _locker.Release();
        }
    }

    /// <summary>
    /// Adds only the missing user, group and other execute bits and keeps all others. For example,
    /// 640 becomes 751.
    /// </summary>
    private static void EnsureExecutablePermissions(string executablePath)
    {
        var mode = File.GetUnixFileMode( executablePath );
        var requiredMode =
            UnixFileMode.UserExecute |
            UnixFileMode.GroupExecute |
            UnixFileMode.OtherExecute;

        if ((mode & requiredMode) != requiredMode)
        {
            File.SetUnixFileMode( executablePath, mode | requiredMode );
        }
    }

    /// <summary>
    /// Reacts to the end of a launched process. Stopped, which StopAsync sets before killing, marks
    /// an intended exit and is left alone. Otherwise the status becomes ForceStopped, and the
    /// semaphore is released for StartAsync, then retaken to record Started and send Restarted on
    /// success.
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
        // Acquired before the try here, so the finally releases only a semaphore this call holds.
        await _locker.WaitAsync();
        try
        {
            // Every process with this name is killed, whether launched here or not. Stopped is set
            // only when one exists, so their Exited events cause no relaunch.
            var processes = Process.GetProcessesByName( ServiceName );
            if (processes.Length != 0)
            {
                _serviceStatus = ServiceStatus.Stopped;
            }
            foreach (var process in processes)
            {
                try
                {
                    Log.Information( "Killing process {name} with ID {id}...",process.ProcessName,process.Id );
                    process.Kill();
                    await process.WaitForExitAsync().ConfigureAwait( false );
                    Log.Information( $"Process {process.Id} terminated." );
                    WeakReferenceMessenger.Default.Send( new ServiceStatusChangedMessage( ( this, ServiceStatus.Stopped ) ) );
                }
                catch (Exception ex)
                {
                    if (allProcessesKilled)
                    {
                        allProcessesKilled = false;
                    }
                    Log.Error( "Failed to terminate process {id}: {details}", process.Id, ex.Message );
                }
            }
        }
        catch (Exception)
        {
            Log.Error( "Failed to stop Light Engine process." );
        }
        finally
        {
            _locker.Release();
        }

        // True when none were found or all kills succeeded.
        return allProcessesKilled;
    }
}
