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
/// The device manager's rename, and the receiver's pairing notification, as the program shows them.
/// </summary>
public class DeviceManagerTests
{
    [AvaloniaFact]
    public async Task Rename_EndsOnEnter_AndIsStored()
    {
        Assert.True(await TestEnvironment.Until(() => DorvoNor.Instance.GetAllDevices().Any(d => d.DeviceInfo.Category == ProductCategory.Mouse)));
        var device = DorvoNor.Instance.GetAllDevices().First(d => d.DeviceInfo.Category == ProductCategory.Mouse).DeviceInfo;
        var entry = new DeviceInformationViewModel { DeviceInformation = device };
        var window = new Window { Content = new DeviceInformationView { DataContext = entry } };
        try
        {
            window.Show();
            entry.MenuItemClickedCommand.Execute("Rename");
            Dispatcher.UIThread.RunJobs();
            var editor = window.GetVisualDescendants().OfType<TextBox>().Single(t => t.IsEffectivelyVisible);
            editor.Text = "Desk mouse";
            window.KeyReleaseQwerty(PhysicalKey.Enter, RawInputModifiers.None);
            Dispatcher.UIThread.RunJobs();

            Assert.False(entry.IsRenaming);
            Assert.Equal("Desk mouse", entry.Title);
            Assert.Equal("Desk mouse", StorageCenter.Instance.GetDeviceStorage(device).DeviceDisplayName);
        }
        finally
        {
            window.Close();
        }
    }

    [AvaloniaFact]
    public async Task ReceiverPairsAfterAClearAll_TheNotificationShows_AndOkClosesIt()
    {
        var hub = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
        Assert.True(await TestEnvironment.Until(() => hub.IsConnected && DorvoNor.Instance.GetAllDevices().Any(d => d.DeviceInfo.Category == ProductCategory.Dongle3in1)));
        var receiver = DorvoNor.Instance.GetAllDevices().First(d => d.DeviceInfo.Category == ProductCategory.Dongle3in1).DeviceInfo;
        var main = TestEnvironment.NewMainWindowViewModel();
        var window = new MainWindow { DataContext = main, Width = 1400, Height = 900 };
        try
        {
            window.Show();
            Assert.True(await TestEnvironment.Until(() => main.ContentViewModel is NavigationShellViewModel { IsActive: true }));
            hub.SetThreeInOneDongleClearParingInfo(receiver.BaseId, 0);

            Assert.True(await TestEnvironment.Until(() => window.GetVisualDescendants().OfType<InstantPairNotificationView>().Any()), "no pairing notification");
            Assert.IsType<InstantPairNotificationViewModel>(main.OverlayViewModel).OKCommand.Execute(null);
            Assert.Null(main.OverlayViewModel);
            // Learn more opens no browser here, and the program goes on.
            await new InstantPairDeviceManagerViewModel().ShowLearnMoreCommand.ExecuteAsync(null);
        }
        finally
        {
            window.Close();
        }
    }
}
