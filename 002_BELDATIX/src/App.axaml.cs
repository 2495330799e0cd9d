/*
 * Configures and runs the desktop application. Initialize applies the saved language and theme
 * around the XAML load. RegisterServices builds a DryIoc container and hands it to Splat, so
 * AppLocator can resolve the services. OnFrameworkInitializationCompleted starts those services
 * and creates the main window. Services start in the order drivers, launchers, managers, then the
 * two container services, and stop in roughly the reverse order when the desktop lifetime shuts
 * down or exits. The app ends only on an explicit shutdown, so the tray handlers reopen the window
 * or quit it, and a device update in progress blocks quitting.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using DryIoc;
using BELDATIX.Commons;
using BELDATIX.IPC.Managers;
using BELDATIX.Models.Storages.General;
using BELDATIX.Platform.Services.Audio;
using BELDATIX.Platform.Services.General;
using BELDATIX.Platform.Services.Gamepad;
using BELDATIX.Platform.Services.Mouse;
using BELDATIX.Services;
using BELDATIX.Services.AI.Impls;
using BELDATIX.Services.Containers;
using BELDATIX.Services.Drivers;
using BELDATIX.Services.Launchers;
using BELDATIX.ViewModels;
using BELDATIX.ViewModels.General;
using BELDATIX.Views;
using Serilog;
using Splat;
using Splat.DryIoc;
using Microsoft.Extensions.Configuration;

namespace BELDATIX;

public class App : Application
{
    /// <summary>
    /// Created in RegisterServices and disposed after the services stop on shutdown or exit. Splat
    /// resolves through this container, so every AppLocator lookup depends on it.
    /// </summary>
    private Container _serviceContainer;

    /// <summary>
    /// Time of a tray click that is still waiting for a second click; null means no click is
    /// pending.
    /// </summary>
    private DateTime? _lastTrayIconClickedTimeStamp = null;

    public override void Initialize()
    {
        var settingsStorage = StorageCenter.Instance.GetAppStorage().GetSettingsStorage();

        // The language is applied before the XAML is loaded. The handler subscribed here later
        // rewrites the tray menu text on each language change.
        ApplyLanguage(settingsStorage, LocalizationManager_LanguageChanged);
        AvaloniaXamlLoader.Load(this);
        // The theme is set after the load, so it takes precedence over any theme variant the
        // markup sets.
        ApplyTheme(settingsStorage);
        ApplySettings(settingsStorage);
    }

    public override void OnFrameworkInitializationCompleted()
    {
        // StartServices is asynchronous and is not awaited here, so the window is created while
        // the drivers are still being started.
        StartServices();

        // Handle only desktop
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            desktop.MainWindow = new MainWindow
            {
                DataContext = new MainWindowViewModel(),
            };

            // Keep the app alive until explicit Exit
            desktop.ShutdownMode = ShutdownMode.OnExplicitShutdown;

            // Both the shutdown request and the exit event stop the services and dispose the
            // container.
            desktop.ShutdownRequested += OnDesktopShutdownRequested;
            desktop.Exit += OnDesktopExit;
        }

        base.OnFrameworkInitializationCompleted();
    }

    private async void OnDesktopExit(object? sender, ControlledApplicationLifetimeExitEventArgs e)
    {
        Log.Information("App Exiting...");
        await StopServices();
        _serviceContainer?.Dispose();
    }

    private async void OnDesktopShutdownRequested(object? sender, ShutdownRequestedEventArgs e)
    {
        Log.Information($"Start App Shutdown...");
        await StopServices();
        _serviceContainer?.Dispose();
    }

    public override void RegisterServices()
    {
        // The two-type-argument Register overload keys each registration by the implementation's
        // class name. This lets several implementations share one interface and lets
        // GetRequiredService pick one by that name.
        _serviceContainer = new Container();

        // Register AppSetting configuration
        var configs = new ConfigurationBuilder()
            .AddJsonFile("AppConfigs.json", optional: true, reloadOnChange: true)
            .Build();
        // The JSON file is optional and reloads when it changes, so a missing AppConfigs.json
        // gives an empty configuration rather than an error.
        _serviceContainer.RegisterInstance(configs);

        // Register Platform services
        _serviceContainer.Register<IGIPService, GIPServiceImpl>(Reuse.Singleton);
        _serviceContainer.Register<IMousePropertiesService, MousePropertiesServiceImpl>(Reuse.Singleton);
        _serviceContainer.Register<IAutoLaunchService, AutoLaunchServiceImpl>(Reuse.Singleton);

        // Three launchers share ILauncherService, each keyed by its class name; GetServices
        // returns all of them for the start and stop loops. Managers and container services are
        // registered the same way.
        _serviceContainer.Register<ILauncherService, CommunicationHubLauncherService>(Reuse.Singleton);
        _serviceContainer.Register<ILauncherService, LightEngineLauncherService>(Reuse.Singleton);
        _serviceContainer.Register<ILauncherService, AudioEngineLauncherService>(Reuse.Singleton);

        _serviceContainer.Register<IServiceManager, CommunicationHubManager>(Reuse.Singleton);
        _serviceContainer.Register<IServiceManager, LightEngineManager>(Reuse.Singleton);
        _serviceContainer.Register<IServiceManager, AudioEngineManager>(Reuse.Singleton);

        _serviceContainer.Register<IAudioService, AudioService>(Reuse.Singleton);

        _serviceContainer.Register<IDriverService, AudioEngineDriverService>(Reuse.Singleton);

        _serviceContainer.Register<IAppState, AppState>(Reuse.Singleton);

        _serviceContainer.Register<IContainerService, AppUpdateService>(Reuse.Singleton);
        _serviceContainer.Register<IContainerService, NetworkCheckService>(Reuse.Singleton);

        _serviceContainer.Register<OpenAIImageServiceImpl>(Reuse.Singleton);

        // Register ViewModels
        _serviceContainer.Register<VirtualDemoViewModel>(Reuse.Singleton);

        // Register Splat DryIoc extensions
        _serviceContainer.UseDryIocDependencyResolver();
        
        // Splat's resolver now points at this container, so later AppLocator lookups resolve the
        // registrations above.
        base.RegisterServices();
    }

    internal async Task StopServices()
    {
        // The lists are taken before any stop call. The stop order (managers, launchers, drivers)
        // reverses the start order. Each failure is written to the console, so the remaining
        // services are still stopped.
        var serviceDrivers = AppLocator.Current.GetServices<IDriverService>().ToList();
        var serviceLaunchers = AppLocator.Current.GetServices<ILauncherService>().ToList();
        var serviceManagers = AppLocator.Current.GetServices<IServiceManager>().ToList();

        foreach (var manager in serviceManagers)
        {
            try
            {
                await manager.StopAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error occured when stopping manager service, ex: {ex}, msg: {ex.Message}");
            }
        }

        foreach (var launcher in serviceLaunchers)
        {
            try
            {
                await launcher.StopAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error occured when stopping launcher service {launcher.ServiceName}, ex: {ex}, msg: {ex.Message}");
            }

        }

        foreach (var driver in serviceDrivers)
        {
            try
            {
                await driver.StopAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error occured when stopping driver service, ex: {ex}, msg: {ex.Message}");
            }
        }

        // The GIP service and the two container services are stopped last, after everything taken
        // from the lists.
        AppLocator.Current.GetService<IGIPService>()?.Stop();

        AppLocator.Current.GetRequiredService<IContainerService, AppUpdateService>()?.StopService();
        AppLocator.Current.GetRequiredService<IContainerService, NetworkCheckService>()?.StopService();
    }

    internal async Task StartServices()
    {
        var serviceDrivers = AppLocator.Current.GetServices<IDriverService>().ToList();
        var serviceLaunchers = AppLocator.Current.GetServices<ILauncherService>().ToList();
        var serviceManagers = AppLocator.Current.GetServices<IServiceManager>().ToList();

        foreach (var driver in serviceDrivers)
            try
            {
                // Drivers are awaited one at a time, so each is fully started before the next
                // driver and before any launcher.
                await driver.StartAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error occured when start driver service {driver.GetType().Name}, ex: {ex}, msg: {ex.Message}");
            }

        foreach (var launcher in serviceLaunchers)
        {
            // Only launchers flagged for startup are started here.
            if (launcher.IsLaunchedOnAppStartup)
            {
                try
                {
                    // Launchers and managers are started without awaiting. The catch sees only
                    // exceptions thrown before the returned task's first await; later failures
                    // stay inside the discarded task.
                    _ = launcher.StartAsync();
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Error occured when start launcher service {launcher.ServiceName}, ex: {ex}, msg: {ex.Message}");
                }
            }
        }

        foreach (var manager in serviceManagers)
        {
            try
            {
                _ = manager.StartAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error occured when start manager service {(manager).GetType().Name}, ex: {ex}, msg: {ex.Message}");
            }
        }

        // These lookups throw InvalidOperationException if either service is not registered under
        // its class name.
        AppLocator.Current.GetRequiredService<IContainerService, NetworkCheckService>().StartService();
        AppLocator.Current.GetRequiredService<IContainerService, AppUpdateService>().StartService();
    }

    /// <summary>
    /// Shows and focuses the main window. The tray double-click handler below calls this method.
    /// </summary>
    private void OnSystemTrayShowClicked(object sender, EventArgs e)
    {
        if (Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            (desktop.MainWindow)?.Show();
            (desktop.MainWindow)?.Activate();
        }
    }

    private void OnSystemTrayCloseClicked(object sender, EventArgs e)
    {
        if (Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            // Quitting is refused while any device update is in progress; the click then does
            // nothing and the app keeps running.
            if (AppLocator.Current.GetService<IAppState>().UpdatingDevices.Count > 0)
                return;
            desktop.Shutdown();
        }
    }

    private void OnTrayIconClicked(object sender, EventArgs e)
    {
        // Two clicks less than 500 ms apart count as a double click. Clicks at 0 ms and 300 ms
        // show the window and clear the stamp. Clicks at 0 ms and 700 ms only make the second
        // click the new pending one.
        if (_lastTrayIconClickedTimeStamp.HasValue)
        {
            var ms = DateTime.Now.Subtract(_lastTrayIconClickedTimeStamp.Value).TotalMilliseconds;

            if (ms < 500)
            {
                // Clearing the stamp makes a third quick click start a new pair instead of
                // reopening the window again.
                _lastTrayIconClickedTimeStamp = null;
                OnSystemTrayShowClicked(sender, e);
                return;
            }
        }
        _lastTrayIconClickedTimeStamp = DateTime.Now;
    }

    /// <summary>
    /// Sets the saved language and subscribes the handler. Initialize calls this once, so the
    /// handler is added a single time.
    /// </summary>
    private static void ApplyLanguage(SettingsStorage settingsStorage, System.Action lananguageChanged)
    {
        LocalizationManager.ChangeLanguage(settingsStorage.SelectedLanguageIdx);
        LocalizationManager.LanguageChanged += lananguageChanged;
    }

    /// <summary>
    /// Rewrites the tray menu headers in the new language. It takes the first tray icon and treats
    /// item 0 as Show and item 1 as Close. It logs and stops at the first missing piece, so Close
    /// stays unchanged if Show cannot be found.
    /// </summary>
    private void LocalizationManager_LanguageChanged()
    {
        // update tray menu context
        var icons = TrayIcon.GetIcons(this);
        if (icons == null)
        {
            Log.Error($"TrayIcon.GetIcons(this) == null");
            return;
        }
        
        var menu = icons.First().Menu;
        if (menu == null)
        {
            Log.Error($"menu == null");
            return;
        }
        
        if (menu.Items[0] is not NativeMenuItem showMenuItem)
        {
            Log.Error($"show == null");
            return;            
        }
        showMenuItem.Header = Assets.Languages.Resources.Show;
        
        if (menu.Items[1] is not NativeMenuItem closeMenuItem)
        {
            Log.Error($"close == null");
            return;            
        }
        closeMenuItem.Header = Assets.Languages.Resources.Close;
    }

    private static void ApplyTheme(SettingsStorage settingsStorage)
    {
        // An index that matches none of the three themes leaves the current theme variant
        // unchanged.
        switch (settingsStorage.SelectedThemeIdx)
        {
            case Theme.Light: Current.RequestedThemeVariant = Avalonia.Styling.ThemeVariant.Light; break;
            case Theme.Dark: Current.RequestedThemeVariant = Avalonia.Styling.ThemeVariant.Dark; break;
            case Theme.SystemTheme: Current.RequestedThemeVariant = Avalonia.Styling.ThemeVariant.Default; break;
        }
    }

    private static void ApplySettings(SettingsStorage settingsStorage)
    {
    }
}
