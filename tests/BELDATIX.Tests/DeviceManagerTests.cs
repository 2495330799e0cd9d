/*
 * Drives the device manager's views headlessly against the devices that the test environment's hub
 * reports. Each test waits with TestEnvironment.Until for the devices it needs, shows a window,
 * and acts through commands or simulated keys. It then pumps the dispatcher and checks the view
 * model, the visual tree and the stored settings. Windows are closed in finally blocks, so a
 * failed assertion leaves none open for later tests.
 */
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Input;
using Avalonia.Threading;
using Avalonia.VisualTree;
using BELDATIX.Commons;
using BELDATIX.IPC.Managers;
using BELDATIX.Models.Storages;
using BELDATIX.ViewModels;
using BELDATIX.ViewModels.General.DeviceManager;
using BELDATIX.ViewModels.InstantPair;
using BELDATIX.Views;
using BELDATIX.Views.General.DeviceManager;
using BELDATIX.Views.InstantPair;
using CommunicationHub;
using Avalonia.Headless.XUnit;
using Splat;
using Xunit;

namespace BELDATIX.Tests;

/// <summary>
/// The device manager's rename, and the receiver's forget and pairing notification, as the program
/// shows them.
/// </summary>
public class DeviceManagerTests
{
    [AvaloniaFact]
    public async Task Rename_EndsOnEnter_AndIsStored()
    {
        // Until's result is asserted, so the test fails rather than hangs if no mouse is ever
        // listed.
        Assert.True(await TestEnvironment.Until(() => DeviceCenter.Instance.GetAllDevices().Any(d => d.DeviceInfo.Category == ProductCategory.Mouse)));
        var device = DeviceCenter.Instance.GetAllDevices().First(d => d.DeviceInfo.Category == ProductCategory.Mouse).DeviceInfo;
        var entry = new DeviceInformationViewModel { DeviceInformation = device };
        var window = new Window { Content = new DeviceInformationView { DataContext = entry } };
        try
        {
            window.Show();
            entry.MenuItemClickedCommand.Execute("Rename");
            // Running the dispatcher's queued jobs lets the rename state reach the view, so the
            // editor is visible before it is searched for.
            Dispatcher.UIThread.RunJobs();
            // Single fails if the view shows no editable text box or more than one.
            var editor = window.GetVisualDescendants().OfType<TextBox>().Single(t => t.IsEffectivelyVisible);
            editor.Text = "Desk mouse";
            // The rename ends on the release of Enter; the RunJobs that follows lets that take
            // effect before the checks.
            window.KeyReleaseQwerty(PhysicalKey.Enter, RawInputModifiers.None);
            Dispatcher.UIThread.RunJobs();

            Assert.False(entry.IsRenaming);
            Assert.Equal("Desk mouse", entry.Title);
            // The new name must also reach the device's stored display name, not only the view
            // model.
            Assert.Equal("Desk mouse", StorageCenter.Instance.GetDeviceStorage(device).DeviceDisplayName);
        }
        finally
        {
            window.Close();
        }
    }

    [AvaloniaFact]
    public async Task ForgetRemovesThePairedDevice_AfterAClearAllItPairsAgain_TheNotificationShows_AndOkClosesIt()
    {
        var hub = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
        // Needs a connected hub, a 3-in-1 receiver and a device paired to it before the pairing
        // cards can be checked.
        Assert.True(await TestEnvironment.Until(() => hub.IsConnected && DeviceCenter.Instance.GetAllDevices().Any(d => d.DeviceInfo.Category == ProductCategory.Dongle3in1)
                                                      && DeviceCenter.Instance.GetAllDevices().Any(d => d.DeviceInfo.IsThreeInOneChild)));
        var receiver = DeviceCenter.Instance.GetAllDevices().First(d => d.DeviceInfo.Category == ProductCategory.Dongle3in1).DeviceInfo;
        var main = TestEnvironment.NewMainWindowViewModel();
        var window = new MainWindow { DataContext = main, Width = 1400, Height = 900 };
        // IsActive is set here and cleared in finally, so the view model is active only for this
        // test.
        var pairs = new InstantPairDeviceManagerViewModel { IsActive = true };
        try
        {
            window.Show();
            Assert.True(await TestEnvironment.Until(() => main.ContentViewModel is NavigationShellViewModel { IsActive: true }));
            var shell = (NavigationShellViewModel)main.ContentViewModel!;
            Assert.True(await TestEnvironment.Until(() => shell.InstantPairDevices.Count == 1));

            // Forget device: the receiver reports the device gone, and its card and pane entry go.
            Assert.Single(pairs.Cards).ForgetDeviceCommand.Execute(null);
            // The message reports both counts when the wait runs out.
            Assert.True(await TestEnvironment.Until(() => pairs.Cards.Count == 0 && shell.InstantPairDevices.Count == 0),
                $"{pairs.Cards.Count} cards, {shell.InstantPairDevices.Count} pane entries");

            // Clearing the receiver's pairing info leads it to pair the device again, which raises
            // the pairing notification overlay.
            hub.SetThreeInOneDongleClearParingInfo(receiver.BaseId, 0);

            Assert.True(await TestEnvironment.Until(() => window.GetVisualDescendants().OfType<InstantPairNotificationView>().Any()), "no pairing notification");
            // OK must clear the overlay, and the card list holds the re-paired device once more.
            Assert.IsType<InstantPairNotificationViewModel>(main.OverlayViewModel).OKCommand.Execute(null);
            Assert.Null(main.OverlayViewModel);
            Assert.Single(pairs.Cards);
            // Learn more opens no browser here, and the program goes on.
            await pairs.ShowLearnMoreCommand.ExecuteAsync(null);
        }
        finally
        {
            pairs.IsActive = false;
            window.Close();
        }
    }
}
