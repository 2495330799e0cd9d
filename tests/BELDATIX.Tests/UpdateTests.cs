/*
 * Checks the About section's update flow and the pages reached from settings. Feed starts an
 * external update feed program on a fixed port, writes it one release feed file and records each
 * request line the program prints. The update tests switch automatic updates off in the shared
 * settings storage and back on in finally. The driver tests use the real installation page, once
 * with a found driver placed into its private field by reflection. Close empties the main window's
 * pages before closing it, so a closed shell does not keep answering navigation messages in later
 * tests.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Interactivity;
using Avalonia.Threading;
using Avalonia.VisualTree;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Messages;
using BELDATIX.Services;
using BELDATIX.Services.Containers;
using BELDATIX.Services.Drivers;
using BELDATIX.ViewModels;
using BELDATIX.ViewModels.General;
using BELDATIX.Views;
using BELDATIX.Views.General;
using Microsoft.Extensions.Configuration;
using Splat;
using Xunit;

namespace BELDATIX.Tests;

/// <summary>
/// The About section's update jobs against the update feed stand-in (serving a 1.0.1 on the
/// channel of the installed 1.0.0 that TestApp sets up), and the pages the settings lead to.
/// </summary>
public class UpdateTests
{
    /// <summary>The feed stand-in on a port, serving a folder whose feed holds 1.0.1; it logs each request.</summary>
    private sealed class Feed : IDisposable
    {
        /// <summary>
        /// The feed program; Dispose kills it.
        /// </summary>
        private readonly Process _process;
        /// <summary>
        /// Each line the feed program writes to standard output, queued from its output thread.
        /// </summary>
        public readonly ConcurrentQueue<string> Requests = new();

        public Feed(int port)
        {
            // A new temporary folder for each feed, holding a single release of version 1.0.1.
            var folder = Directory.CreateTempSubdirectory("beldatix-feed-").FullName;
            File.WriteAllText(Path.Combine(folder, "releases.linux-x64-stable.json"),
                """{"Assets":[{"PackageId":"BELDATIX","Version":"1.0.1","Type":"Full","FileName":"BELDATIX-1.0.1-linux-x64-stable-full.nupkg","SHA1":"00","Size":1}]}""");
            // The first UpdateFeed.dll found under the build output; First throws if it has not
            // been built.
            var standIn = Directory.GetFiles(Path.Combine(TestEnvironment.RepositoryRoot, "stubs", "UpdateFeed", "bin"), "UpdateFeed.dll", SearchOption.AllDirectories).First();
            // Paths are quoted so spaces in the dll or folder path survive as single arguments.
            _process = Process.Start(new ProcessStartInfo("dotnet", $"\"{standIn}\" \"{folder}\" {port}") { RedirectStandardOutput = true })!;
            // Null data marks the end of the stream and is not recorded.
            _process.OutputDataReceived += (_, e) => { if (e.Data != null) Requests.Enqueue(e.Data); };
            _process.BeginOutputReadLine();
        }

        /// <summary>
        /// Counts only requests for release feed files, leaving out other requests the program
        /// logs.
        /// </summary>
        public int FeedRequests => Requests.Count(r => r.StartsWith("GET /releases."));

        public void Dispose() => _process.Kill();
    }

    /// <summary>
    /// The headless Close leaves the window's pages loaded, so its shell would keep answering the
    /// navigation messages of later tests: the pages are taken out first.
    /// </summary>
    private static void Close(MainWindow window, MainWindowViewModel main)
    {
        // Clearing the overlay and content and then running queued jobs unloads the pages before
        // the window closes.
        main.OverlayViewModel = null;
        main.ContentViewModel = null;
        Dispatcher.UIThread.RunJobs();
        window.Close();
    }

    /// <summary>
    /// The driver service where the driver is found (a Windows registry read): its status is known
    /// only once its refresh has run to the end.
    /// </summary>
    private sealed class FoundDriver : IDriverService
    {
        /// <summary>
        /// Starts as NotInstalled and becomes Installed only when the refresh completes.
        /// </summary>
        public DriverStatus Status { get; private set; } = DriverStatus.NotInstalled;
        public ServiceStatus ServiceStatus => ServiceStatus.Started;

        public async Task<bool> RefreshStatusAsync()
        {
            // Yields first, so the refresh always finishes asynchronously and callers must await
            // it to see Installed.
            await Task.Yield();
            Status = DriverStatus.Installed;
            return true;
        }

        public Task<bool> StartAsync() => Task.FromResult(true);
        public Task<bool> StopAsync() => Task.FromResult(true);
        public void Dispose() { }
    }

    private static void SetAutomaticUpdate(bool on)
    {
        // Writes the shared app settings, so tests that change it set it back to true afterwards.
        StorageCenter.Instance.GetAppStorage().GetSettingsStorage().IsAutomaticUpdate = on;
    }

    [AvaloniaFact]
    public async Task CheckForUpdates_WithAutomaticUpdatesOff_AsksTheFeedAndOffersItsNewerRelease()
    {
        // With automatic updates off, the feed is only asked when the check command runs.
        SetAutomaticUpdate(false);
        var feed = new Feed(8780); // UPDATE_URL of AppConfigs.json
        // Any logged request shows the feed program is up and answering.
        Assert.True(await TestEnvironment.Until(() => feed.Requests.Any()), "the feed did not start");
        var settings = new SettingsViewModel();
        var window = new Window { Content = settings };
        window.Show();
        try
        {
            var general = Assert.IsType<GeneralSettingsViewModel>(settings.ContentViewModel);
            // The status is shared by all settings pages; an earlier page may have left another.
            general.UpdateStatus = AppUpdateStatus.Idle;
            Assert.True(general.IsUpdateButtonVisible);
            // The page takes the service's status messages once its view is loaded, as before a user clicks.
            Assert.True(await TestEnvironment.Until(() => general.IsActive), "the page is not active");

            general.CheckUpdateCommand.Execute(null);

            // On failure, the message shows the status reached and every request the feed saw.
            Assert.True(await TestEnvironment.Until(() => general.UpdateStatus == AppUpdateStatus.UpdatePending),
                $"status {general.UpdateStatus}; feed: {string.Join(" | ", feed.Requests)}");
            Assert.True(feed.FeedRequests > 0);
            // The details offered come from the feed file written by Feed, which holds 1.0.1.
            Assert.Contains("1.0.1", general.UpdateDetails);
        }
        finally
        {
            window.Close();
            SetAutomaticUpdate(true);
            feed.Dispose();
            // The App's own network check (NETWORK_CHECK_URL, the same stand-in) may have seen the
            // feed: its change back is awaited here, not sent into a later test.
            var network = AppLocator.Current.GetRequiredService<IContainerService, NetworkCheckService>();
            // Waits up to 10 seconds; the result is not asserted, since the wait only keeps the
            // change out of later tests.
            await TestEnvironment.Until(() => !network.IsConnected(), 10000);
        }
    }

    [AvaloniaFact]
    public async Task UpdateStatus_FromVelopacksProgressThread_ReachesTheSettingsPage()
    {
        var settings = new SettingsViewModel();
        var window = new Window { Content = settings };
        window.Show();
        try
        {
            var general = Assert.IsType<GeneralSettingsViewModel>(settings.ContentViewModel);
            Assert.True(await TestEnvironment.Until(() => general.IsActive)); // GeneralSettingsView activates it once loaded

            // Sent from a pool thread, so the page must pass the status to the UI thread itself.
            await Task.Run(() => WeakReferenceMessenger.Default.Send(
                new AppUpdateStatusChangedMessage((AppUpdateStatus.Updating, "Installing update — 50%", 50))));

            Assert.True(await TestEnvironment.Until(() => general.UpdateStatus == AppUpdateStatus.Updating));
            // 50 percent of a full turn: 50 × 360 / 100 = 180 degrees.
            Assert.Equal(180, general.UpdateProgressInAngle);
        }
        finally
        {
            // Resets the shared status so later pages start from Idle.
            WeakReferenceMessenger.Default.Send(new AppUpdateStatusChangedMessage((AppUpdateStatus.Idle, null, 0)));
            window.Close();
        }
    }

    [AvaloniaFact]
    public async Task AutomaticCheck_StartsOnceTheCheckAddressAnswers_AndLaterWaits()
    {
        SetAutomaticUpdate(false);
        // A port other than the first test's feed, so each test talks to its own feed program.
        using var feed = new Feed(8790);
        // Both the update feed and the network check point at this feed.
        var conf = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["UPDATE_URL"] = "http://127.0.0.1:8790/",
            ["NETWORK_CHECK_URL"] = "http://127.0.0.1:8790/generate_204",
        }).Build();
        var network = new NetworkCheckService(conf);
        var updates = new AppUpdateService(conf);
        // The update service's start is not awaited; the automatic check begins only once the
        // network check, started next, has reached its address.
        _ = updates.StartService();
        await network.StartService();
        try
        {
            // Allows up to 30 seconds for the first automatic check.
            Assert.True(await TestEnvironment.Until(() => feed.FeedRequests > 0, 30000), "no automatic check: " + string.Join(" | ", feed.Requests));
            Assert.True(await TestEnvironment.Until(() => updates.GetCurrentStatus() == AppUpdateStatus.UpdatePending));

            // The update dialog is answered without a confirmation, as "Later" answers it.
            await Task.Delay(5000);
            // After 5 more seconds the feed has still seen exactly one release request, so no
            // second check followed.
            Assert.Equal(1, feed.FeedRequests);
        }
        finally
        {
            // Stops both services and restores the setting even when an assertion fails.
            await updates.StopService();
            await network.StopService();
            SetAutomaticUpdate(true);
        }
    }

    [AvaloniaFact]
    public async Task DriverPage_OpensFromSettings_AndBackReturnsToTheProgram()
    {
        var main = TestEnvironment.NewMainWindowViewModel();
        var window = new MainWindow { DataContext = main };
        window.Show();
        try
        {
            var shell = Assert.IsType<NavigationShellViewModel>(main.ContentViewModel);
            shell.NavigationSettingsClickedCommand.Execute(null);
            var general = Assert.IsType<GeneralSettingsViewModel>(Assert.IsType<SettingsViewModel>(main.OverlayViewModel).ContentViewModel);

            // The command replaces the main content with the driver page and clears the settings
            // overlay.
            general.InstallOrUninstallDriverCommand.Execute(null);

            var driver = Assert.IsType<DriverInstallationViewModel>(main.ContentViewModel);
            Assert.Null(main.OverlayViewModel);
            Assert.True(await TestEnvironment.Until(() => window.GetVisualDescendants().OfType<DriverInstallationView>().Any()));
            // The installer is a Windows program: here the install fails and the page says so.
            Assert.True(await TestEnvironment.Until(() => driver.InstallationState == Controls.Composed.Audio.AudioDriverInstallationState.Failed && !driver.IsInstallationRunning));

            // The Back button is found by its localised text among enabled buttons inside the
            // driver view.
            var back = window.GetVisualDescendants().OfType<DriverInstallationView>().Single()
                .GetVisualDescendants().OfType<Button>().First(b => b.IsEffectivelyEnabled && (b.Content as string) == Assets.Languages.Resources.Back);
            // Raises the click event directly, which runs the button's handlers without pointer
            // input.
            back.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

            // Back restores the very shell instance that was shown before.
            Assert.Same(shell, main.ContentViewModel);
        }
        finally
        {
            Close(window, main);
        }
    }

    [AvaloniaFact]
    public async Task DriverPage_WithTheDriverFound_RemovesIt_AndRetryAfterAFailedRemovalRemovesAgain()
    {
        var driver = new DriverInstallationViewModel();
        // Places the found-driver service into the private field by name; the null-forgiving
        // operator throws if no such field exists.
        typeof(DriverInstallationViewModel).GetField("_audioEngineDriverService", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(driver, new FoundDriver());
        var window = new Window { Content = driver };
        window.Show();
        try
        {
            // The uninstaller is a Windows program: here the removal fails and the page says so.
            Assert.True(await TestEnvironment.Until(() => driver.InstallationState == Controls.Composed.Audio.AudioDriverInstallationState.Failed && !driver.IsInstallationRunning));
            // The uninstalling text shows the page took the removal path, because the service
            // reported the driver as installed.
            Assert.Equal(Assets.Languages.Resources.DriverInstallationUninstallingInfo, driver.InstallationInfoText);

            var infoTexts = new List<string>();
            // Records each change of the info text, so the order of the retry's steps can be
            // checked.
            driver.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(DriverInstallationViewModel.InstallationInfoText))
                    infoTexts.Add(driver.InstallationInfoText);
            };
            // Only the visible button bound to the retry command qualifies, and Single throws
            // unless there is exactly one.
            var retry = window.GetVisualDescendants().OfType<Button>().Single(b => b.Command == driver.RertyInstallationCommand && b.IsEffectivelyVisible);
            retry.Command!.Execute(null);

            Assert.True(await TestEnvironment.Until(() => !driver.RertyInstallationCommand.IsRunning));
            // A retry first shows the preparing text and then the uninstalling text, and it ends
            // in Failed again.
            Assert.Equal([Assets.Languages.Resources.DriverInstallationPreparingInfo, Assets.Languages.Resources.DriverInstallationUninstallingInfo], infoTexts);
            Assert.Equal(Controls.Composed.Audio.AudioDriverInstallationState.Failed, driver.InstallationState);
        }
        finally
        {
            window.Close();
        }
    }

    [AvaloniaFact]
    public async Task ReleaseNotes_OpenOverSettings_AndBackShowsSettingsAgain()
    {
        var main = TestEnvironment.NewMainWindowViewModel();
        var window = new MainWindow { DataContext = main };
        window.Show();
        try
        {
            ((NavigationShellViewModel)main.ContentViewModel).NavigationSettingsClickedCommand.Execute(null);
            var settings = Assert.IsType<SettingsViewModel>(main.OverlayViewModel);
            ((GeneralSettingsViewModel)settings.ContentViewModel).ShowReleaseNotesCommand.Execute(null);

            var notes = Assert.IsType<ReleaseNotesViewModel>(main.OverlayViewModel);
            // Waits until the release notes view has added entries to its panel.
            Assert.True(await TestEnvironment.Until(() => window.GetVisualDescendants().OfType<ReleaseNotesView>().Any(v => v.spReleaseNotes.Children.Count > 0)));
            // The first version in the list is selected when the page opens.
            Assert.Equal(notes.VersionItems[0], notes.SelectedVersion);

            notes.GoBackCommand.Execute(null);

            // Going back restores the same settings instance, and the wait checks that its views
            // become visible again.
            Assert.Same(settings, main.OverlayViewModel);
            Assert.True(await TestEnvironment.Until(() => window.GetVisualDescendants().OfType<SettingsView>().Any(v => v.IsEffectivelyVisible)
                && window.GetVisualDescendants().OfType<GeneralSettingsView>().Any(v => v.IsEffectivelyVisible)));
        }
        finally
        {
            Close(window, main);
        }
    }
}
