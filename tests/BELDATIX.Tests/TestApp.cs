using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using Avalonia;
using Avalonia.Headless;
using BELDATIX.Commons;
using BELDATIX.IPC.Managers;
using BELDATIX.Models.Storages;
using BELDATIX.Services.Launchers;
using BELDATIX.ViewModels;
using BELDATIX.Views;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Splat;
using Velopack;
using Velopack.Locators;
using Xunit;

[assembly: AvaloniaTestApplication(typeof(BELDATIX.Tests.TestAppBuilder))]
// One App for the whole run, as in the program: its RegisterServices and StartServices run once.
[assembly: AvaloniaTestIsolation(AvaloniaTestIsolationLevel.PerAssembly)]
// The IPC tests and the App share the service stand-ins, which a launcher start kills and restarts.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: AssemblyFixture(typeof(BELDATIX.Tests.ServicesStopper))]

namespace BELDATIX.Tests;

public static class TestAppBuilder
{
    /// <summary>
    /// Program.Main's start: Velopack, then Program.BuildAvaloniaApp with the headless platform in
    /// place of the desktop one. Velopack sees an installed 1.0.0 on the channel a packed AppImage
    /// has (see README), so that the update jobs run.
    /// </summary>
    public static AppBuilder BuildAvaloniaApp()
    {
        // MainWindow.OnClosing only hides the window (the program stays in the tray); a test's window
        // is not shown again, so once hidden it lets go of its view model and its pages.
        Visual.IsVisibleProperty.Changed.AddClassHandler<MainWindow>((window, e) =>
        {
            if (e.NewValue is false)
                window.DataContext = null;
        });
        VelopackApp.Build().SetLocator(new TestVelopackLocator("BELDATIX", "1.0.0", Directory.CreateDirectory(Path.Combine(Environment.GetEnvironmentVariable("HOME")!, "packages")).FullName,
            null, null, null, "linux-x64-stable")).Run();
        return AppBuilder.Configure<App>()
            .UseSkia()
            .UseHeadless(new AvaloniaHeadlessPlatformOptions { UseHeadlessDrawing = false })
            .WithInterFont();
    }
}

internal static class TestEnvironment
{
    /// <summary>
    /// Settings and profiles go to a folder of this run, set before StorageCenter is first touched
    /// (App.Initialize touches it).
    /// </summary>
    [ModuleInitializer]
    internal static void UseTemporaryHome()
    {
        // The folders must exist: GetFolderPath gives an empty path for a missing one.
        var home = Directory.CreateTempSubdirectory("beldatix-tests-").FullName;
        AppDomain.CurrentDomain.ProcessExit += (_, _) =>
        {
            try { Directory.Delete(home, recursive: true); } catch (Exception) { }
        };
        Environment.SetEnvironmentVariable("HOME", home);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(home, ".config")).FullName);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(home, ".local", "share")).FullName);
    }

    /// <summary>
    /// The errors with an exception that the program logs (Program.InitLogger sends them to a file),
    /// to tell why a page stayed empty.
    /// </summary>
    private static readonly ConcurrentQueue<string> LoggedErrors = new();

    [ModuleInitializer]
    internal static void CollectLoggedErrors() =>
        Log.Logger = new LoggerConfiguration().WriteTo.Sink(new DelegatingSink(e =>
        {
            if (e.Level >= LogEventLevel.Error && e.Exception != null)
                LoggedErrors.Enqueue($"{e.RenderMessage()} {e.Exception.GetBaseException().GetType().Name}: {e.Exception.GetBaseException().Message}");
        })).CreateLogger();

    public static string ErrorsLogged => string.Join("\n", LoggedErrors.Distinct());

    private sealed class DelegatingSink(Action<LogEvent> emit) : ILogEventSink
    {
        public void Emit(LogEvent logEvent) => emit(logEvent);
    }

    private static MainWindowViewModel? _mainWindowViewModel;

    /// <summary>
    /// The program makes one MainWindowViewModel, which follows each profile switch (a device reload)
    /// and polls for linked programs. Each test makes its own; the one of the test before stops
    /// following, so that a switch reloads the devices once, as in the program, and not once for
    /// every earlier test (which drove the test host to many GB).
    /// </summary>
    public static MainWindowViewModel NewMainWindowViewModel()
    {
        if (_mainWindowViewModel is { } previous)
        {
            const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
            StorageCenter.Instance.GetAppStorage().CurrentProfileChanged -= typeof(MainWindowViewModel)
                .GetMethod("CurrentStorage_CurrentProfileChanged", Private)!.CreateDelegate<Action<ProfileStorage?, ProfileStorage?>>(previous);
            ((System.Timers.Timer)typeof(MainWindowViewModel).GetField("_gameLinkMonitorTimer", Private)!.GetValue(previous)!).Stop();
            // Its shell's hub handlers go too, so a hub notification opens one overlay, not one per earlier test.
            var shell = typeof(MainWindowViewModel).GetField("_navigationShellViewModel", Private)!.GetValue(previous);
            var hub = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
            var handlers = (Delegate?)typeof(CommunicationHubManager).GetField(nameof(hub.OnReceivedNotificationMessage), Private)!.GetValue(hub);
            foreach (var handler in handlers?.GetInvocationList().Where(h => h.Target == shell) ?? [])
                hub.OnReceivedNotificationMessage -= (Action<CommunicationHub.Notification, byte[]>)handler;
        }
        return _mainWindowViewModel = new MainWindowViewModel();
    }

    public static string RepositoryRoot
    {
        get
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "BELDATIX.sln")))
                dir = dir.Parent;
            return dir?.FullName ?? throw new DirectoryNotFoundException("BELDATIX.sln not found above the test output");
        }
    }

    /// <summary>Waits, letting the UI thread run, until the condition holds or the time is up.</summary>
    public static async Task<bool> Until(Func<bool> condition, int timeoutMs = 20000)
    {
        var clock = Stopwatch.StartNew();
        while (!condition())
        {
            if (clock.ElapsedMilliseconds > timeoutMs)
                return false;
            await Task.Delay(50);
        }
        return true;
    }
}

/// <summary>
/// The App's launchers start the service stand-ins as child processes that outlive the test run;
/// this stops them once all tests are done.
/// </summary>
public sealed class ServicesStopper : IAsyncDisposable
{
    public async ValueTask DisposeAsync()
    {
        if (Application.Current is not App)
            return;
        foreach (var launcher in AppLocator.Current.GetServices<ILauncherService>())
            await launcher.StopAsync();
    }
}
