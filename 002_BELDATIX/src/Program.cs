/*
 * Starts the desktop application as a single instance. A named mutex detects a copy that is
 * already running; the new process then asks it over a named pipe to bring its window forward and
 * exits. The first instance sets up logging, runs the Velopack hooks, starts a background pipe
 * listener and registers handlers for unhandled and unobserved task exceptions before handing
 * control to Avalonia. When Avalonia returns or Main fails, the finally block cancels the
 * listener, flushes the log and releases the mutex.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Threading;
using BELDATIX.Commons;
using Serilog;
using Velopack;

namespace BELDATIX;

internal sealed class Program
{
    /// <summary>
    /// Name of the mutex the running instance holds for its whole lifetime.
    /// </summary>
    private const string PROCESS_MUTEX = "HadoukenMainProcessMutex";

    /// <summary>
    /// Pipe name shared by the listener and SendActivationSignal; both sides must use the same
    /// value.
    /// </summary>
    private const string PIPE_NAME = "HyperXBELDATIX.Activate";

    private static bool _isRunning = true;

    private static Mutex _mutex = null;

    /// <summary>
    /// Created by StartActivationListener and cancelled in Main's finally block to end the listener
    /// loop. It is still null if Main fails before the listener starts, which is why the cancel is
    /// null-conditional.
    /// </summary>
    private static CancellationTokenSource _cts = null!;

    [STAThread]
    public static void Main(string[] args)
    {
        // Passing true requests initial ownership. createNew is false when the mutex already
        // exists, which means another instance holds it.
        _mutex = new Mutex(true, PROCESS_MUTEX, out bool createNew);

        // Mutex is locked, another instance of BELDATIX is running
        if (!createNew)
        {
            SendActivationSignal();
            return;
        }

        try
        {
            InitLogger();

            Log.Information("SelviTec BELDATIX Start");

            // Velopack
            VelopackApp
                .Build()
                .OnBeforeUninstallFastCallback(v =>
                {
                    // Before the application is uninstalled, the audio driver is removed if it is
                    // installed.
                    if (AudioEngineDriverHelper.IsInstalled())
                        AudioEngineDriverHelper.Uninstall();
                 })
                .Run();

            StartActivationListener();

            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
            {
                var ex = e.ExceptionObject as Exception;
                // The exception object need not be an Exception, so both cases are logged. The log
                // is flushed because the process may end right after.
                if (ex != null)
                    Log.Fatal(ex, "AppDomain unhandled exception");
                else
                    Log.Fatal("AppDomain unhandled non-exception: {ExceptionObject}", e.ExceptionObject);
                Log.CloseAndFlush();
            };

            TaskScheduler.UnobservedTaskException += (s, e) =>
            {
                Log.Fatal(e.Exception, "Unobserved task exception");
                // Marking the exception as observed keeps the runtime from escalating it after it
                // is logged.
                e.SetObserved();
            };

            // Start Avalonia desktop application with classic desktop lifetime
            BuildAvaloniaApp()
                .StartWithClassicDesktopLifetime(args);
        }
        catch (Exception ex)
        {
            Log.Fatal(ex, "Fatal error occurred in Main()");
        }
        finally 
        {
            _isRunning = false;
            _cts?.Cancel();
            Log.Information("SelviTec BELDATIX ended");
            Log.CloseAndFlush();
            // ReleaseMutex must run on the thread that acquired the mutex, and Main is that
            // thread.
            _mutex.ReleaseMutex();
        }
    }

    public static AppBuilder BuildAvaloniaApp()
            => AppBuilder.Configure<App>()
            .UsePlatformDetect()
            .WithInterFont()
            .LogToTrace();

    private static void InitLogger()
    {
        // Serilog's own internal errors, and any failure to build the logger, go to this temp
        // file, since the normal log may not exist.
        string fallbackSelfLogPath = Path.Combine(Path.GetTempPath(), "hx-serilog-selflog.tmp");

        var config = new LoggerConfiguration();

        /* self logging */
        Serilog.Debugging.SelfLog.Enable(
           msg =>
           {
               try { System.IO.File.AppendAllText(fallbackSelfLogPath, msg); } catch { }
           }
        );

        config = config.MinimumLevel.Information();

        try
        {
            string logDirRootPath = CommonUtils.GetAppDataRootPath();
            string fullLogPath = Path.Combine(logDirRootPath, "Logs", "BELDATIX-log-.txt");

            // Logs roll daily under the app data Logs folder, each file capped at 1024*1024*1024
            // bytes (1 GiB). Writes are buffered on a background thread and flushed every second.
            // At most 31 files are kept, none older than 7 days.
            Log.Logger = config
                .Enrich.WithThreadId()
                .Enrich.FromLogContext()
                .WriteTo.Async(s => s.File(
                    path: fullLogPath,
                    rollingInterval: RollingInterval.Day,
                    outputTemplate: "[{Timestamp:yyyy-MM-dd HH:mm:ss.fff} {Level:u3} Thread:{ThreadId} {SourceContext}] {Message:lj}{NewLine}{Exception}",
                    fileSizeLimitBytes: 1024 * 1024 * 1024,
                    flushToDiskInterval: TimeSpan.FromSeconds(1),
                    buffered: true,
                    retainedFileCountLimit: 31,
                    retainedFileTimeLimit: TimeSpan.FromDays(7)
                ))
                .CreateLogger();
        }
        catch (Exception ex)
        {
            // When this path is taken, Log.Logger stays Serilog's default silent logger, and later
            // Log calls write nothing.
            System.IO.File.AppendAllText(fallbackSelfLogPath, $"[InitLogger failed] {ex}\n");
        }
    }

    private static void StartActivationListener()
    {
        _isRunning = true;
        _cts = new CancellationTokenSource();
        Log.Information("Start Activation Listener");
        // The listener runs on a thread-pool thread and its task is not kept; only the token stops
        // it.
        Task.Run(() => RunActivationServerAsync(_cts.Token));
    }

    async static Task RunActivationServerAsync(CancellationToken token)
    {
        while (!token.IsCancellationRequested)
        {
            try
            {
                // One receive-only server instance is allowed, and a new pipe is created for each
                // connection. The connection itself is the activation signal; no data is read.
                using (var server = new NamedPipeServerStream(
                             PIPE_NAME,
                             PipeDirection.In,
                             1,
                             PipeTransmissionMode.Byte,
                             PipeOptions.Asynchronous))
                {
                    await server.WaitForConnectionAsync(token);

                    // Window changes must happen on the UI thread, so they are posted there. The
                    // pipe is disconnected without waiting for them to run.
                    Dispatcher.UIThread.Post(() =>
                    {
                        if(Avalonia.Application.Current.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
                        {
                            if (desktop.MainWindow is not { } window)
                                return;

                            Log.Information("SelviTec BELDATIX is requested to be active by another instance.");

                            if (window.IsVisible)
                            {
                                // A minimized window is restored to normal before it is activated.
                                if (window.WindowState == WindowState.Minimized)
                                    window.WindowState = WindowState.Normal;
                                window.Activate();
                                window.Topmost = true;  // workaround to bring window to front
                                window.Topmost = false;
                            }
                            else
                            {
                                window.Show();
                            }
                        }
                        
                    });

                    server.Disconnect();
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation from Main's finally block ends the loop.
                break;
            }
            catch (IOException ex)
            {
                // After a pipe error the loop waits one second, then creates a fresh server. A
                // cancellation during the wait also ends the loop.
                Log.Warning(ex, "Activation pipe error, restarting listener.");
                try
                {
                    await Task.Delay(TimeSpan.FromSeconds(1), token);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
            }
        }
    }

    private static void SendActivationSignal()
    {
        try
        {
            using (var client = new NamedPipeClientStream(
                           ".",    // local machine
                           PIPE_NAME,
                           PipeDirection.Out))    // one-way: Client → Server
            {
                // Only the connection matters; no bytes are sent. If no listener answers within
                // 500 ms, the exception is swallowed and this process simply exits.
                client.Connect(500); // timeout 500ms
            }
        }
        catch (Exception)
        {
            // No running instance is listening or the connection failed
        }
    }
}
