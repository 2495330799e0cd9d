/*
 * Exercises the real App, MainWindow and view models through a headless window, moving between
 * pages the way a user would by executing commands or setting the shell's selected item. After
 * each move it looks for the placeholder text that appears where a view model has no view. The
 * first test also records dispatcher exceptions, and it opens every device page kind at least once
 * across the demo's products. The second sends a device-added toast message and checks that only
 * the matching navigation item is marked.
 */
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using Avalonia.VisualTree;
using BELDATIX.Common;
using BELDATIX.Common.Device.Enums;
using BELDATIX.Common.Items;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.ViewModels;
using BELDATIX.ViewModels.General;
using BELDATIX.Views;
using CommunityToolkit.Mvvm.Messaging;
using Splat;
using Xunit;

namespace BELDATIX.Tests;

/// <summary>
/// The real App, MainWindow and view models, walked as a user does: home, settings, the virtual
/// demo products and one device page of each kind from a virtual product; a device marked in the
/// pane by a toast.
/// </summary>
public class NavigationTests
{
    /// <summary>
    /// The page kinds the demo walk must open; the final assertion requires each of these five to
    /// be opened exactly once.
    /// </summary>
    private static readonly ConfigFeature[] DevicePages =
        [ConfigFeature.Lights, ConfigFeature.Keys, ConfigFeature.Sensor, ConfigFeature.Audios, ConfigFeature.Calibration];

    /// <summary>ViewLocator shows this text where a view model has no view.</summary>
    private static IEnumerable<string> MissingViews(Window window) =>
        window.GetVisualDescendants().OfType<TextBlock>().Select(t => t.Text ?? "").Where(t => t.StartsWith("Not Found: "));

    [AvaloniaFact]
    public async Task MainWindow_GoesHomeToSettingsToTheVirtualDemo_AndOpensEachKindOfDevicePage()
    {
        var errors = new List<string>();
        // Records each unhandled dispatcher exception and marks it handled, so the walk continues
        // and all of them are reported together at the end.
        void OnError(object? s, DispatcherUnhandledExceptionEventArgs e)
        {
            errors.Add(e.Exception.ToString());
            e.Handled = true;
        }
        // Removed again in finally, so this handler does not see exceptions raised by later tests.
        Dispatcher.UIThread.UnhandledException += OnError;
        var main = TestEnvironment.NewMainWindowViewModel();
        var window = new MainWindow { DataContext = main };
        try
        {
            window.Show();
            var shell = Assert.IsType<NavigationShellViewModel>(main.ContentViewModel);
            Assert.True(await TestEnvironment.Until(() => window.GetVisualDescendants().OfType<NavigationShellView>().Any()));
            Assert.IsType<HomeViewModel>(shell.ContentViewModel);

            shell.NavigationSettingsClickedCommand.Execute(null);
            Assert.IsType<SettingsViewModel>(main.OverlayViewModel);
            // Gives the overlay's view time to be created before the visual tree is searched for
            // placeholders.
            await Task.Delay(300);
            Assert.Empty(MissingViews(window));
            // Clears the overlay so the demo page opens with nothing on top of it.
            main.OverlayViewModel = null;

            // The demo lists the products the hub knows, so it is opened once the hub is reached.
            Assert.True(await TestEnvironment.Until(() => AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>().IsConnected));
            // Setting the selected navigation item is what navigates; Single throws unless exactly
            // one app item targets VirtualDemoViewModel.
            shell.SelectedItem = shell.NavigationApps.OfType<AppNavigationItem>().Single(i => i.ViewModelType == typeof(VirtualDemoViewModel));
            var demo = Assert.IsType<VirtualDemoViewModel>(shell.ContentViewModel);
            Assert.True(await TestEnvironment.Until(() => demo.IsInitialized), "the virtual demo did not load");
            // The failure message carries what the environment logged, since an empty list
            // otherwise gives no cause.
            Assert.True(demo.CategoriesProducts.Count > 0, "the virtual demo lists no product; logged:\n" + TestEnvironment.ErrorsLogged);

            var opened = new List<ConfigFeature>();
            var seen = new List<string>();
            // Only the first product of each non-empty category is opened.
            foreach (var group in demo.CategoriesProducts.Where(g => g.Products.Count > 0))
            {
                group.SelectProductCommand.Execute(group.Products[0]);
                var product = Assert.IsType<VirtualProductViewModel>(shell.ContentViewModel);
                Assert.True(await TestEnvironment.Until(() => product.ContentViewModel is DeviceContentViewModel),
                    $"{group.Products[0].Name}: no device content; logged:\n" + TestEnvironment.ErrorsLogged);
                var content = (DeviceContentViewModel)product.ContentViewModel;
                // Notes which tabs each product offered, for the failure message of the final
                // assertion.
                seen.Add($"{group.Products[0].Name}: {string.Join(" ", content.TabItems.Select(t => t.FeatureType))}");
                // ToList takes the tabs before switching; features opened for an earlier product
                // are skipped, so each page kind is opened once.
                foreach (var tab in content.TabItems.Where(t => t.FeatureType is { } f && DevicePages.Contains(f) && !opened.Contains(f)).ToList())
                {
                    content.CurrentTab = tab;
                    // The delay and RunJobs give the tab's view time to load before placeholders
                    // are checked.
                    await Task.Delay(300);
                    Dispatcher.UIThread.RunJobs();
                    Assert.Empty(MissingViews(window));
                    opened.Add(tab.FeatureType!.Value);
                }
            }

            // Sorting both sides compares them as sets of features, so this passes only if every
            // listed page was opened and no other.
            Assert.True(DevicePages.Order().SequenceEqual(opened.Order()), "pages per product: " + string.Join("; ", seen));
            Assert.True(errors.Count == 0, string.Join("\n\n", errors));
        }
        finally
        {
            Dispatcher.UIThread.UnhandledException -= OnError;
            window.Close();
        }
    }

    [AvaloniaFact]
    public async Task ADeviceAddedToast_MarksItsDeviceInThePane_AndNoOther()
    {
        var main = TestEnvironment.NewMainWindowViewModel();
        var window = new MainWindow { DataContext = main };
        try
        {
            window.Show();
            var shell = Assert.IsType<NavigationShellViewModel>(main.ContentViewModel);
            // Waits for at least two device items, since the check compares the first two.
            Assert.True(await TestEnvironment.Until(() => shell.NavigationDevices.OfType<DeviceNavigationItem>().Count() > 1), "fewer than two devices in the pane");
            var devices = shell.NavigationDevices.OfType<DeviceNavigationItem>().ToList();

            // The toast names the second device's BaseId, so only that device should be marked.
            WeakReferenceMessenger.Default.Send(new AddDeviceToastMessage
            {
                Toast = new ToastMessage(ToastPriority.DeviceAdded, "Added"),
                BaseId = devices[1].BaseId
            });
            // Read immediately after Send, without waiting.
            Assert.Equal([false, true], devices.Take(2).Select(d => d.IsAttentionNeeded));
        }
        finally
        {
            window.Close();
        }
    }
}
