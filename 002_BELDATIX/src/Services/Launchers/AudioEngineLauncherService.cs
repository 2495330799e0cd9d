/*
 * Starts and supervises the audio engine as an external process, found by file name under
 * Assets/Services in the app's base directory. StartAsync refuses to run while the driver service
 * reports NotInstalled. Otherwise it kills any running copies through StopAsync, launches the
 * executable with its port pairs and subscribes to its Exited event. OnLauncherExited relaunches
 * the process whenever it ends while the status is not Stopped. A one-slot semaphore orders status
 * changes across these paths, and each change is broadcast as a ServiceStatusChangedMessage.
 */
using Avalonia.Controls;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Messages.Services;
using BELDATIX.Services.Drivers;
using Serilog;
using Splat;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace BELDATIX.Services.Launchers;

public class AudioEngineLauncherService : ILauncherService
{
    /// <summary>
    /// The semaphore is not reentrant, so StartAsync calls StopAsync before acquiring it; calling
    /// StopAsync while holding it would wait forever.
    /// </summary>
    private readonly SemaphoreSlim _locker = new(1, 1);
    private ServiceStatus _serviceStatus;

    public string ServiceName => "beldatix-srv-audio-engine";

    public (int, int) ServiceServerPorts => AppConstants.AUDIO_ENGINE_SERVER_PORT;

    public (int, int) ServicePublisherPorts => AppConstants.AUDIO_ENGINE_PUB_PORT;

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

        // A missing driver returns false, which also makes OnLauncherExited skip its Restarted
        // message.
        if (AppLocator.Current.GetRequiredService<IDriverService, AudioEngineDriverService>().Status == DriverStatus.NotInstalled)
        {
            Log.Information( "Audio Engine driver not installed. Skip start audio engine launcher service." );
            return false;
        }

        try
        {
            await StopAsync()
                .ConfigureAwait( false );

            // Every exit below, the early return included, passes through the finally that
            // releases it.
            await _locker.WaitAsync()!;

            var assetsRoot = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "Assets", "Services" );
            var executable = OperatingSystem.IsWindows() ? ServiceName + ".exe" : ServiceName;

            var executables = Directory.GetFiles(
                assetsRoot,
                executable,
                SearchOption.AllDirectories );

            if (executables.Length == 0)
            {
                Log.Error( "{ServiceName} executable does not exist. Unable to start service.", ServiceName );
                return false;
            }
            var app = executables[0];
            if (!OperatingSystem.IsWindows())
            {
                EnsureExecutablePermissions(app);
            }

            // Arguments are the four ports, space separated: server Item1, server Item2, publisher
            // Item1, publisher Item2. Setting EnvironmentVariables requires UseShellExecute false.
            var process = Process.Start( new ProcessStartInfo
            {
                FileName = app,
                Arguments =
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

            Log.Information( "{ServiceName} started successfully.", ServiceName );

            await Task.Delay( 100 )
                .ConfigureAwait( false );

            // On a relaunch from OnLauncherExited the status is still ForceStopped unless
            // StopAsync found another copy. In that case Started is skipped here and
            // OnLauncherExited reports Restarted instead.
            if (_serviceStatus != ServiceStatus.ForceStopped)
            {
                _serviceStatus = ServiceStatus.Started;
                WeakReferenceMessenger.Default.Send( new ServiceStatusChangedMessage( ( this, _serviceStatus ) ) );
            }

            return true;
        }
        catch (Exception ex)
        {
            Log.Error( ex, "Failed to start {ServiceName}:", ServiceName );
            // Setting Stopped here also keeps OnLauncherExited from relaunching when an earlier
            // process exits.
            _serviceStatus = ServiceStatus.Stopped;
            return false;
        }
        finally
        {
            _locker.Release();
        }
    }

    /// <summary>
    /// Adds any missing execute bits for user, group and others and keeps the rest. For example,
    /// mode 644 becomes 755, while 755 is left untouched.
    /// </summary>
    private static void EnsureExecutablePermissions( string executablePath )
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
    /// Fires when a launched process ends, including after a kill in StopAsync; a Stopped status
    /// marks an intended exit, and then nothing happens. Otherwise the status becomes ForceStopped
    /// and the semaphore is released so StartAsync can take it. The semaphore is then retaken to
    /// record Started and send Restarted if the relaunch succeeded.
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

            // Finds every process with this name, not only those this instance launched; Stopped
            // is set only when at least one exists.
            var processes = Process.GetProcessesByName( ServiceName );
            if (processes.Length != 0)
            {
                _serviceStatus = ServiceStatus.Stopped;
            }
            foreach (var process in processes)
            {
                try
                {
                    Log.Information( "Killing process {ProcessName} with ID {Id}...",process.ProcessName,process.Id );
                    process.Kill();
                    await process.WaitForExitAsync().ConfigureAwait( false );
                    Log.Information( "Process {Id} terminated.", process.Id );
                    WeakReferenceMessenger.Default.Send( new ServiceStatusChangedMessage( ( this, _serviceStatus ) ) );
                }
                catch (Exception ex)
                {
                    if (allProcessesKilled)
                    {
                        allProcessesKilled = false;
                    }
                    Log.Error( ex, "Failed to terminate process {Id}:", process.Id );
                }
            }
        }
        catch (Exception)
        {
            Log.Error( "Failed to stop Audio Engine process." );
        }
        finally
        {
            _locker.Release();
        }

        // True when none were found or every kill succeeded.
        return allProcessesKilled;
    }
}
